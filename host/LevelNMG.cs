using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>NMG (city 2): what its tasks and pop-ups find in the level's scene beyond their fields.</summary>
public static partial class Builders
{
    /// <summary>XiaoMengGuBao: each fire pit's done mark (child 0) and its smoke, an image sprite player (child 1).</summary>
    static void XiaoMengGuBao_NMG(Component c)
    {
        foreach (Button b in ((TC_Game3_XiaoMengGuBao_NMG)c).firePits)
        {
            Kids(b.transform, 2);
            Have(b.transform.GetChild(1), typeof(Image), typeof(HCUvPlay_Image));
            b.transform.GetChild(1).GetComponent<HCUvPlay_Image>().uvs = Sprites("yan", 3);
        }
    }

    /// <summary>TaoTieTuHai: each potion's button in a holder of its own (hidden while it is picked), the pour marks below tips.</summary>
    static void TaoTieTuHai_NMG(Component c)
    {
        var tc = (TC_Game2_TaoTieTuHai_NMG)c;
        for (int i = 0; i < tc.buttons.Count; i++)
            tc.buttons[i].transform.SetParent(Ui("potion" + i, tc.main.transform).transform, false);
        Kids(tc.tips, 4, typeof(Image));
    }

    /// <summary>XMGB: the door opens the pop-up, it does not talk (its click is the task's, not a chat).</summary>
    static void XMGB_NMG(Component c) => ((AT_IssueTask_XMGB_NMG)c).door.isAutoInitChat = false;

    /// <summary>BYH: a finished piece shows for each find.</summary>
    static void BYH_NMG(Component c) => ((AT_IssueTask_BYH_NMG)c).completeItems = Holder(c, "completeItems", ((AT_TaskBase)c).ATelements.Count);

    /// <summary>MGWW: a piece shows for each find.</summary>
    static void MGWW_NMG(Component c) => ((AT_IssueTask_MGWW_NMG)c).items = Holder(c, "items", ((AT_TaskBase)c).ATelements.Count);

    /// <summary>MGW: its four sleds (it counts four crossings), each sliding off by its own clip, which crosses the end line at its end (CheckResult).</summary>
    static void MGW_NMG(Component c)
    {
        var task = (AT_TaskBase)c;
        while (task.ATelements.Count < 4) task.ATelements.Add(Element<AT_TaskItem>("item" + task.ATelements.Count, c.transform, new Vector3(0, 3 * (task.ATelements.Count + 1), 0)));
        foreach (AT_TaskItem item in task.ATelements) Clip(item, "slide", (1, "CheckResult"));
    }

    /// <summary>
    /// The object's Animation with its clip (of that name), whose events call the object's methods at their times, as the
    /// clip asset holds them (NMG's sleds, HGSPB's fish, LS's train).
    /// </summary>
    static Animation Clip(Component c, string name, params (float time, string method)[] events)
    {
        Have(c, typeof(Animation));
        var clip = new AnimationClip { name = name };
        foreach ((float time, string method) in events) clip.AddEvent(new AnimationEvent { time = time, functionName = method });
        Animation animation = c.GetComponent<Animation>();
        animation.clip = clip;
        return animation;
    }

    /// <summary>BTJZ: the eagle, the frog and the other animals talk when tapped.</summary>
    static void BTJZ_NMG(Component c)
    {
        var task = (AT_IssueTask_BTJZ_NMG)c;
        foreach (AT_TaskItem item in task.ATelements.Concat(task.taskItems)) item.chatStr = NpcLine;
    }

    /// <summary>MengGuDao: the 6 × 6 knives (a button each, two sides in two looks) and the twelve row and column marks.</summary>
    static void MengGuDao_NMG(Component c)
    {
        var tc = (TC_Game1_MengGuDao_NMG)c;
        for (int i = 0; i < 36; i++)
        {
            MengGuDao_Item knife = Btn("knife" + i, tc.game_Object).gameObject.AddComponent<MengGuDao_Item>();
            knife.sprites = Sprites("knife", 2).ToList();
            knife.seleteSps = Sprites("knife_selected", 2).ToList();
        }
        Kids(tc.points, 12, typeof(Image));
    }

    /// <summary>KongLongDan: the blue and the yellow ring of five egg pieces (a button each, at its own place).</summary>
    static void KongLongDan_NMG(Component c)
    {
        var tc = (TC_Game0_KongLongDan_NMG)c;
        foreach (Transform ring in new[] { tc.blueGroups, tc.yellowGroups })
            for (int i = 0; i < 5; i++) Btn("piece" + i, ring).transform.localPosition = new Vector3(100 * i, 0, 0);
    }
}
