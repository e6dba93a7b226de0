using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>LS (city 17): what its pop-ups find in the level's scene beyond their fields.</summary>
public static partial class Builders
{
    /// <summary>FXSB: the lock's digit buttons start at 0.</summary>
    static void FXSB_LS(Component c)
    {
        foreach (Button b in ((TC_Game0_FXSB_LS)c).pwd_btns) b.transform.GetChild(0).GetComponent<Text>().text = "0";
    }

    /// <summary>YST: the eight things to weigh (an id each, at the weight it needs) and one too heavy; the scale's plate (beside its readout).</summary>
    static void YST_LS(Component c)
    {
        var tc = (TC_Game2_YST_LS)c;
        int[] weights = { 20, 5, 5, 10, 10, 10, 15, 25, 30 };
        for (int i = 0; i < weights.Length; i++)
        {
            Game2_Item_YST_LS item = Btn("thing" + i, tc.content).gameObject.AddComponent<Game2_Item_YST_LS>();
            item.item_id = i % 8;
            item.weight = weights[i];
        }
        Ui("plate", tc.electronicScale.transform);
    }

    /// <summary>WZJQ: the two question pop-ups (four and three answers), the hint marks (child 1) of the thief and the robber.</summary>
    static void WZJQ_LS(Component c)
    {
        var tc = (TC_Game3_WZJQ_LS)c;
        Game3_TC1_LS first = Ui<Game3_TC1_LS>("question1", tc.main.transform);
        first.select_btns = Enumerable.Range(0, 4).Select(i => Btn("answer" + i, first.transform)).ToList();
        Game3_TC2_LS second = Ui<Game3_TC2_LS>("question2", tc.main.transform);
        second.select_btns = Enumerable.Range(0, 3).Select(i => Btn("answer" + i, second.transform)).ToList();
        first.gameObject.SetActive(false);
        second.gameObject.SetActive(false);
        tc.tcs = new[] { first.transform, second.transform };
        Kids(tc.nishu.transform, 2);
        Kids(tc.jiefei2.transform, 2);
        tc.nishu.transform.GetChild(1).gameObject.SetActive(false);
        tc.jiefei2.transform.GetChild(1).gameObject.SetActive(false);
    }

    /// <summary>GaWuHe: each word's picture (child 0).</summary>
    static void GaWuHe_LS(Component c)
    {
        foreach (ElementContent word in ((AT_Issue_GaWuHe)c).words) Kids(word.transform, 1, typeof(SpriteRenderer));
    }

    /// <summary>TianZhu: the lights are out until the task shows one.</summary>
    static void TianZhu_LS(Component c)
    {
        foreach (ElementContent light in ((AT_Issue_TianZhu)c).lights) light.gameObject.SetActive(false);
    }
}
