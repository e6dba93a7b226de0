using UnityEngine;

/// <summary>The BJ scene's parts that its pop-ups and tasks use beyond their fields.</summary>
public static partial class Builders
{
    /// <summary>The diving pool: its skip button and each slot's high and low jump buttons, wired as in the scene.</summary>
    static void WireTST(TC_Game0_TST_BJ tst)
    {
        OnClick(tst.skipButton.gameObject, tst.OnClickSkipButton, hidden: true);
        for (int i = 0; i < tst.paopaoBtn_high.Length; i++)
        {
            int index = i;
            tst.paopaoBtn_high[i].onClick.AddListener(() => tst.Z_OnClickPaoPaoHigh(index));
            tst.paopaoBtn_low[i].onClick.AddListener(() => tst.Z_OnClickPaoPaoLow(index));
        }
    }
}
