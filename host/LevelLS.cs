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

    /// <summary>
    /// ZX: the target (next_obj) on a dial of its own, which the pop-up turns, as far out as the pointer's tip, where the
    /// trigger that judges a stop (collider_comp) rides on a kinematic body: a stop counts while the two boxes overlap.
    /// </summary>
    static void ZX_LS(Component c)
    {
        var tc = (TC_Game1_ZX_LS)c;
        Transform dial = Ui("dial", tc.pointer.parent).transform;
        dial.localPosition = tc.pointer.localPosition;
        tc.next_obj.SetParent(dial, false);
        tc.next_obj.localPosition = new Vector3(0, 2, 0);
        tc.next_obj.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 1);
        tc.collider_comp.transform.SetParent(tc.pointer, false);
        tc.collider_comp.transform.localPosition = new Vector3(0, 2, 0);
        BoxCollider tip = tc.collider_comp.gameObject.AddComponent<BoxCollider>();
        tip.size = new Vector3(0.4f, 0.4f, 1);
        tip.isTrigger = true;
        tc.collider_comp.gameObject.AddComponent<Rigidbody>().isKinematic = true;
    }

    /// <summary>
    /// WZJQ: the train (train_anim), whose clip stops it at the entry (ShowContent, its box on) and takes it away five
    /// seconds later (HideContent); the entry takes no tap until the train is there.
    /// </summary>
    static void WZJQTrain_LS(Component c)
    {
        var task = (AT_Issue_WuZeiJinQi)c;
        GameObject train = Child("train", c.transform, new Vector3(-1.5f, 0, 0));
        task.train_anim = Clip(train.transform, "train", (1, "ShowContent"), (6, "HideContent"));
        train.AddComponent<Trian_AnimationCtrol_LS>().click_content = task.entry;
        task.entry.GetComponent<BoxCollider2D>().enabled = false;
    }
}
