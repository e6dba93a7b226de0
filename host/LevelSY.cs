using UnityEngine;
using UnityEngine.UI;

/// <summary>SY: its task of slot 12, the disc puzzle's board and ad button, the jump buttons of the pillar run.</summary>
public static partial class Builders
{
    /// <summary>Slot 12, which no SY class takes and whose souvenir brings out tasks 4 and 14: a plain task, its items found for its reward.</summary>
    static void SYTask12(Transform world) =>
        UnityEngine.Object.FindObjectOfType<ATBaseMananger>().baseItems[12] = Task(typeof(AT_TaskBase), 12, "SY", world, new Vector3(20, 0, 0));

    /// <summary>
    /// The disc puzzle: five rings in a row (ids 1 to 5, the first four holding the discs) and two plates, each turning its
    /// own ring ("di") between id 10, beside ring 1, and id 20, beside ring 5; with two plates any order of the discs can
    /// be put right. Its ad button (btn_Adv) presses Z_Btnclick_Pass.
    /// </summary>
    static void PlpBoard(TC_Game_14PLP_SY panel)
    {
        for (int i = 0; i < 5; i++) panel.yuanhuan[i].yuanhuanID = i + 1;
        for (int k = 0; k < 2; k++)
        {
            GameObject plate = Ui("plate" + k, panel.main.transform, typeof(TC_Game_14PLP_LunPan_SY));
            Btn("btn", plate.transform);
            panel.yuanhuan[5 + k].name = "di";
            panel.yuanhuan[5 + k].transform.SetParent(plate.transform, false);
        }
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
