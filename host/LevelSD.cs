using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>SD: the data asset the YYHS maze pop-up references, the openers of its pop-ups and the JDJZ puzzle's tiles.</summary>
public static partial class Builders
{
    /// <summary>A data asset a scene references, read from Data/&lt;name&gt;.json as the build ships it.</summary>
    static T DataAsset<T>(string name) where T : ScriptableObject
    {
        var asset = (T)JsonUtility.FromJson(File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Data", name + ".json")), typeof(T));
        asset.name = name;
        return asset;
    }

    /// <summary>
    /// A world object whose click opens the level's mini-game pop-up of that id (OpenTC_SD.Z_Open in its click event);
    /// its box is off until the task turns it on.
    /// </summary>
    static void OpensPanel(ElementContent opener, int gameId)
    {
        opener.GetComponent<BoxCollider2D>().enabled = false;
        OpenTC_SD open = opener.gameObject.AddComponent<OpenTC_SD>();
        opener.clickEvent = opener.clickEvent ?? new UnityEngine.Events.UnityEvent();
        opener.clickEvent.AddListener(() => open.Z_Open(gameId));
    }

    /// <summary>
    /// Slot 12, which no SD class takes: a plain task whose reward is the dial pop-up's prize (shown while souvenir 12 is
    /// not got). And the car cover of task 14, which fades when tapped (Z_ClickChePeng in its click event).
    /// </summary>
    static void SDParts(Transform world)
    {
        AT_CollectElement prize = UnityEngine.Object.FindObjectOfType<TC_Game1_CHDHL_SD>().prop;
        AT_TaskBase task = Add("AT_TaskBase", world, typeof(AT_TaskBase)).GetComponent<AT_TaskBase>();
        task.transform.localPosition = new Vector3(20, 0, 0);
        task.achievementID = 12;
        task.taskName = "AT_TaskBase";
        task.ATelements = new List<AT_TaskItem>();
        task.finishElement = prize;
        Set(task, "ele_Trigger", prize.ElementContent);
        UnityEngine.Object.FindObjectOfType<ATBaseMananger>().baseItems[12] = task;

        ElementContent cover = Content("chepeng", world, new Vector3(28, 0, 0));
        AT_Task_14_ShadePeng shade = cover.gameObject.AddComponent<AT_Task_14_ShadePeng>();
        shade.elemnt_chepeng = cover;
        Clicked(cover, shade.Z_ClickChePeng);
    }

    /// <summary>The JDJZ puzzle's four tiles, clickable, in a row.</summary>
    static void JdjzTiles(TC_Game0_JDJZ_SD panel) =>
        panel.box = Enumerable.Range(0, 4).Select(i =>
        {
            GameObject go = Add("box" + i, panel.main.transform, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(AT_TaskBox_JDJZ_SD));
            go.transform.localPosition = new Vector3(2 * i, 40, 0);
            return go.GetComponent<AT_TaskBox_JDJZ_SD>();
        }).ToArray();

    /// <summary>The maze pop-up: its data asset and its four arrow buttons.</summary>
    static void YyhsMaze(TC_Game2_YYHS_SD panel)
    {
        panel.level_SD_Data = DataAsset<Level_SD_Data>("Level_SD_Data");
        Btn("btn_Up", panel.main.transform).onClick.AddListener(panel.Z_UP);
        Btn("btn_Down", panel.main.transform).onClick.AddListener(panel.Z_DOWN);
        Btn("btn_Left", panel.main.transform).onClick.AddListener(panel.Z_LEFT);
        Btn("btn_Right", panel.main.transform).onClick.AddListener(panel.Z_RIGHT);
    }

    /// <summary>The JDJZ task: its pop-up's opener, and the pop-up's (hidden in the inspector) link back to it.</summary>
    static void JdjzTask(AT_IssueTask_JDJZ_SD task)
    {
        OpensPanel(task.elementContent, 0);
        UnityEngine.Object.FindObjectOfType<TC_Game0_JDJZ_SD>().aT_IssueTask_JDJZ_SD = task;
    }

    /// <summary>A task's win trigger: the collider of a world object beside it that opens its pop-up, off until the task turns it on.</summary>
    static BoxCollider2D WinTrigger(AT_IssueTask task, int gameId)
    {
        ElementContent opener = Content("winTrigger", task.transform, new Vector3(1.5f, -6, 0));
        OpensPanel(opener, gameId);
        return opener.GetComponent<BoxCollider2D>();
    }

    /// <summary>The pouring task's win trigger, shared with its pop-up (which turns it off when won).</summary>
    static void FlttTask(AT_IssueTask_FLTT_SD task) =>
        UnityEngine.Object.FindObjectOfType<TC_Game5_FLTT_SD>().winTrigger = task.winTrigger = WinTrigger(task, 5);

    /// <summary>The three pails, named tong1 to tong3 as the pop-up reads them, each passing itself to ClickTong when clicked.</summary>
    static void FlttPails(TC_Game5_FLTT_SD panel)
    {
        for (int i = 0; i < panel.tong.Length; i++)
        {
            ElementContent pail = panel.tong[i];
            pail.name = "tong" + (i + 1);
            pail.transform.position = new Vector3(40 + 3 * i, 40, 0);
            pail.clickEvent = pail.clickEvent ?? new UnityEngine.Events.UnityEvent();
            pail.clickEvent.AddListener(() => panel.ClickTong(pail.transform));
        }
    }

    /// <summary>The donkey of the SGAJG task walks off (Z_LvMove) when tapped; its box is off until the task turns it on.</summary>
    static void SgajgDonkey(AT_IssueTask_SGAJG_SD task)
    {
        ElementContent donkey = task.lv.ElementContent;
        donkey.GetComponent<BoxCollider2D>().enabled = false;
        donkey.clickEvent = donkey.clickEvent ?? new UnityEngine.Events.UnityEvent();
        donkey.clickEvent.AddListener(task.Z_LvMove);
    }

    /// <summary>
    /// The PD couples: the task's items are its four men and four women; men stand in order 0-3, women as pairs
    /// swapped (1, 0, 3, 2).
    /// </summary>
    static void PdCouples(AT_IssueTask_PD_SD task)
    {
        foreach (AT_TaskItem placeholder in task.ATelements) UnityEngine.Object.Destroy(placeholder.gameObject);
        for (int i = 0; i < task.man.Length; i++)
        {
            task.man[i].isMan = true;
            task.man[i].index = i;
            task.woMan[i].index = i ^ 1;
        }
        task.ATelements = task.man.Concat(task.woMan).Cast<AT_TaskItem>().ToList();
    }

    /// <summary>The dial pop-up: its lights and prize hidden, its left and right buttons away from the level's objects, and the object in the level that opens it.</summary>
    static void ChdhlDial(TC_Game1_CHDHL_SD panel)
    {
        foreach (GameObject light in panel.lights) light.SetActive(false);
        panel.prop.gameObject.SetActive(false);
        int n = 0;
        foreach (var (button, press) in new (ElementContent, UnityEngine.Events.UnityAction)[] { (panel.leftBtn, panel.LeftBtn), (panel.rightBtn, panel.RightBtn) })
        {
            button.transform.position = new Vector3(50 + 3 * n++, 40, 0);
            button.clickEvent = button.clickEvent ?? new UnityEngine.Events.UnityEvent();
            button.clickEvent.AddListener(press);
        }
        ElementContent opener = Content("CHDHL", null, new Vector3(50, -20, 0));
        OpenTC_SD open = opener.gameObject.AddComponent<OpenTC_SD>();
        opener.clickEvent = new UnityEngine.Events.UnityEvent();
        opener.clickEvent.AddListener(() => open.Z_Open(1));
    }

    /// <summary>
    /// The SHLCB task: items 0-2 are the three askers, items 3-6 the props they want (the child for asker 0, the
    /// true and a false sceptre for asker 1, the peach for asker 2), each prop's box shut until its asker asks.
    /// </summary>
    static void ShlcbProps(AT_IssueTask_SHLCB_SD task)
    {
        int[] asker = { 0, 1, 1, 2 };
        bool[] right = { true, true, false, true };
        for (int k = 0; k < 4; k++)
        {
            AT_TaskItem item = task.ATelements[3 + k];
            AT_TaskProp_SHLCB_SD prop = task.aT_TaskProp_SHLCB_SD[k];
            task.propBox[k] = item.ElementContent.Box2D;
            prop.id = asker[k];
            prop.isTrue = right[k];
            prop.item = item;
            prop.thisTrans = item.transform;
            prop.boxCollider2D = task.propBox[k];
            prop.aT_IssueTask_SHLCB_SD = task;
        }
        task.aT_TaskProp_SHLCB_SD[1].otherBox = task.propBox[2];
        task.aT_TaskProp_SHLCB_SD[2].otherBox = task.propBox[1];
    }
}
