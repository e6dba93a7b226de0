using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>HGSPB's scene parts beyond what LevelBuilders gives every level.</summary>
public static partial class Builders
{
    /// <summary>The incense merge pop-up: 16 tiles (a 4×4 board) with their image, button and item, all of the first kind.</summary>
    static void XiangShui_HGSPB(Component c)
    {
        var panel = (TC_Game0_XiangShui_HGSPB)c;
        Kids(panel.content, 16, typeof(Image), typeof(Button), typeof(Game0_XiangShui_Item));
        for (int i = 0; i < 16; i++)
        {
            Game0_XiangShui_Item item = panel.content.GetChild(i).GetComponent<Game0_XiangShui_Item>();
            item.sprites = Sprites("xiangshui", 4).ToList();
            item.PicType = 0;
        }
    }

    /// <summary>
    /// The sorting pop-up: six pieces and their six holes, two for each target; the phone, hidden, whose button
    /// completes the task.
    /// </summary>
    static void AnShunLaRan_HGSPB(Component c)
    {
        var panel = (TC_Game2_AnShunLaRan_HGSPB)c;
        Kids(panel.content, 6, typeof(Image));
        Kids(panel.content1, 6, typeof(Image));
        panel.targets1 = new List<int> { 0, 1 };
        panel.targets2 = new List<int> { 2, 3 };
        panel.targets3 = new List<int> { 4, 5 };
        Have(panel.phone, typeof(Image), typeof(Button));
        panel.phone.GetComponent<Button>().onClick.AddListener(() => Object.FindObjectOfType<AT_IssueTask_ASLR_HGSPB>().CompleteTask());
        panel.phone.gameObject.SetActive(false);
    }

    /// <summary>The frog task: the call bubbles of its six frogs, hidden.</summary>
    static void JC_HGSPB(Component c)
    {
        foreach (Transform chat in ((AT_IssueTask_JC_HGSPB)c).chats) chat.gameObject.SetActive(false);
    }

    /// <summary>The peanut task: its seventh item is the one that talks until the peanut is grown; the three stages hidden.</summary>
    static void YPXD_HGSPB(Component c)
    {
        var task = (AT_IssueTask_YPXD_HGSPB)c;
        task.itemComp = (AT_TaskItem_HGSPB)task.ATelements[6];
        task.itemComp.chatStr = NpcLine;
        foreach (Transform stage in task.peanut6) stage.gameObject.SetActive(false);
    }

    /// <summary>The feather task: its eighth item is the hidden feather.</summary>
    static void KLNL_HGSPB(Component c)
    {
        var task = (AT_IssueTask_KLNL_HGSPB)c;
        task.at_taskItem = task.ATelements[7];
    }

    /// <summary>
    /// The fish task: its nine items are the eight fish, hidden until one jumps, and the fishing gear. A fish's jump clip
    /// ends in the splash (AnimationEvent); the gear's armature is the first child of its content. A catch shows the
    /// item's name, by its text id as the level's localization has it (914 a fish, 915 the gear).
    /// </summary>
    static void MZJZ_HGSPB(Component c)
    {
        var task = (AT_IssueTask_MZJZ_HGSPB)c;
        foreach (AT_TaskItem item in task.ATelements) Object.DestroyImmediate(item.gameObject);
        while (task.fishs.Count < 8) task.fishs.Add(Element<AT_TaskItem_HGSPB>("fishs" + task.fishs.Count, c.transform, new Vector3(0, 18 + 3 * task.fishs.Count, 0)));
        foreach (AT_TaskItem_HGSPB fish in task.fishs)
        {
            Clip(fish, "jump", (1, "AnimationEvent"));
            fish.taskNameLocalizationID = 914;
            fish.gameObject.SetActive(false);
        }
        task.clickYuFu.taskNameLocalizationID = 915;
        Kids(task.clickYuFu.ElementContent.transform, 1, typeof(DragonBones.UnityArmatureComponent));
        task.ATelements = task.fishs.Append<AT_TaskItem>(task.clickYuFu).ToList();
    }

    /// <summary>JMJZ: p66 is wired by the task itself (its first click reveals the two chats), not by the chat manager.</summary>
    static void JMJZ_HGSPB(Component c) => ((AT_IssueTask_JMJZ_HGSPB)c).p66.isAutoInitChat = false;
}
