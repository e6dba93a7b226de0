using UnityEngine;
using UnityEngine.UI;

/// <summary>SY: the ad button of the disc puzzle pop-up, the jump buttons of the pillar run.</summary>
public static partial class Builders
{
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
