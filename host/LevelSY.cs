using UnityEngine;
using UnityEngine.UI;

/// <summary>SY: its task of slot 12, the ad button of the disc puzzle pop-up, the jump buttons of the pillar run.</summary>
public static partial class Builders
{
    /// <summary>Slot 12, which no SY class takes and whose souvenir brings out tasks 4 and 14: a plain task, its items found for its reward.</summary>
    static void SYTask12(Transform world) =>
        UnityEngine.Object.FindObjectOfType<ATBaseMananger>().baseItems[12] = Task(typeof(AT_TaskBase), 12, "SY", world, new Vector3(20, 0, 0));

    /// <summary>The disc puzzle's ad button (btn_Adv) presses Z_Btnclick_Pass.</summary>
    static void PlpAdButton(TC_Game_14PLP_SY panel)
    {
        Have(panel.btn_Adv.transform, typeof(Image), typeof(Button));
        panel.btn_Adv.GetComponent<Button>().onClick.AddListener(panel.Z_Btnclick_Pass);
    }

    /// <summary>The pillar run's buttons: jump left and jump right (MoveLeft / MoveRight of its runner).</summary>
    static void PillarRunButtons(TC_Game_4LJ_SY panel)
    {
        Btn("btn_Left", panel.main.transform).onClick.AddListener(panel.zhugan.player.MoveLeft);
        Btn("btn_Right", panel.main.transform).onClick.AddListener(panel.zhugan.player.MoveRight);
    }
}
