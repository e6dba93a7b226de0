using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>LN's scene parts beyond what LevelBuilders gives every level.</summary>
public static partial class Builders
{
    /// <summary>
    /// The ordering pop-up: each piece a button that picks it (the scene's click), the pieces shifted one place
    /// from their order, and the sure button that judges the order.
    /// </summary>
    static void ZSH_LN(Component c)
    {
        var panel = (TC_Game2_ZSH_LN)c;
        for (int i = 0; i < panel.aT_TaskItem_ZSH_LN.Length; i++)
        {
            AT_TaskItem_ZSH_LN piece = panel.aT_TaskItem_ZSH_LN[i];
            piece.index = (i + 1) % panel.aT_TaskItem_ZSH_LN.Length;
            Have(piece, typeof(Image), typeof(Button));
            piece.GetComponent<Button>().onClick.AddListener(() => panel.Z_ClickBtn(piece));
        }
        Btn("btn_Sure", panel.main.transform).onClick.AddListener(panel.IsGameOver);
    }

    /// <summary>
    /// The shooting pop-up: three birds, each hovering about its own spot on the crosshair's path (from the first
    /// spot to the third, 10 units apart), the four shot icons, and the fire button.
    /// </summary>
    static void JCB_LN(Component c)
    {
        var panel = (TC_Game3_JCB_LN)c;
        Transform main = panel.main.transform;
        panel.paths = Enumerable.Range(0, 3).Select(i => Child("path" + i, main, new Vector3(10 * i, 0, 0)).transform).ToArray();
        panel.bird = new List<BirdMove_LN>();
        for (int i = 0; i < 3; i++)
        {
            BirdMove_LN bird = Ui<BirdMove_LN>("bird" + i, main);
            bird.index = i;
            bird.tC_Game3_JCB_LN = panel;
            bird.crosshair = panel.crosshair.transform;
            bird.bird = bird.gameObject.AddComponent<Image>();
            bird.paths = new[] { -0.2f, 0.2f }.Select(dx => Child("birdPath" + i, main, new Vector3(10 * i + dx, 0, 0)).transform).ToArray();
            bird.birdHit = Resources.Load<Sprite>("birdHit");
            bird.birdstart = Resources.Load<Sprite>("birdstart");
            panel.bird.Add(bird);
        }
        Btn("btn_Fire", main).onClick.AddListener(panel.ClickFrie);
    }

    /// <summary>
    /// The balance pop-up: six props, each on its own start place and weighing its rank (the third and fifth
    /// start swapped), picked by their button; six slots, each a button that takes or gives back a prop; the
    /// two pans as buttons.
    /// </summary>
    static void ZCFM_LN(Component c)
    {
        var panel = (TC_Game5_ZCFM_LN)c;
        Transform main = panel.main.transform;
        int[] ranks = { 1, 2, 5, 4, 3, 6 };
        AT_TaskItem_ZCFM_LN Piece(string name, Transform parent, int index)
        {
            AT_TaskItem_ZCFM_LN piece = Ui("", parent, typeof(Image), typeof(Button), typeof(AT_TaskItem_ZCFM_LN)).GetComponent<AT_TaskItem_ZCFM_LN>();
            piece.name = name;
            piece.index = index;
            piece.weight = index;
            piece.parent = parent;
            piece.ima = piece.GetComponent<Image>();
            piece.kuang = Ui("kuang", piece.transform);
            piece.kuang.SetActive(false);
            return piece;
        }
        panel.againPropStartPaent = Enumerable.Range(0, 6).Select(i => Ui("start" + i, main).transform).ToArray();
        panel.againProp = Enumerable.Range(0, 6).Select(i => Piece("prop" + i, panel.againPropStartPaent[i], ranks[i])).ToArray();
        foreach (AT_TaskItem_ZCFM_LN prop in panel.againProp)
            prop.GetComponent<Button>().onClick.AddListener(() => panel.Z_SelectObj(prop));
        panel.btnPos = Enumerable.Range(0, 6).Select(i => Piece("slot" + i, main, 0)).ToArray();
        for (int i = 0; i < 6; i++)
        {
            int slot = i;
            panel.btnPos[i].GetComponent<Button>().onClick.AddListener(() => panel.Z_ClickBtn(slot));
        }
        for (int i = 0; i < 2; i++)
        {
            int pan = i;
            Btn("pan" + i, main).onClick.AddListener(() => panel.ClickTianPin(pan));
        }
    }

    /// <summary>The water task: its people have a line; beside it, the tree, a clickable that shakes it (the scene's click event).</summary>
    static void SMGS_LN(Component c)
    {
        var task = (AT_IssueTask_SMGS_LN)c;
        foreach (ChatElement person in task.ren) person.chatStr = NpcLine;
        task.shu = Add("shu", task.transform, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(ElementContent)).GetComponent<BoxCollider2D>();
        task.shu.transform.localPosition = new Vector3(1.5f, -6, 0);
        ElementContent tree = task.shu.GetComponent<ElementContent>();
        tree.clickEvent = new UnityEngine.Events.UnityEvent();
        tree.clickEvent.AddListener(task.Z_ClickShu);
    }

    /// <summary>The shopping task: its goods priced 10.5, 21 and 15; its ad-skip button, hidden, wired to its skip.</summary>
    static void LSDLB_LN(Component c)
    {
        var task = (AT_IsuueTask_LSDLB_LN)c;
        float[] prices = { 10.5f, 21, 15 };
        for (int i = 0; i < task.ATelements.Count; i++) ((AT_TaskItem_LSDLB_LN)task.ATelements[i]).price = prices[i % 3];
        Button skip = Btn("skipBtn", task.transform);
        skip.onClick.AddListener(task.OnClickSkipButton);
        skip.gameObject.SetActive(false);
        task.skipBtn = skip.gameObject;
    }

    /// <summary>
    /// The door in the level: its click (Z_Door in the scene's event) opens pop-up 0, the first of the scene's list and the
    /// one no task opens (the tasks open 1 to 4).
    /// </summary>
    static void Door_LN(Transform world)
    {
        ElementContent door = Content("door", world, new Vector3(32, 0, 0));
        TriggerWin_LN win = door.gameObject.AddComponent<TriggerWin_LN>();
        win.sceneindex = 0;
        Clicked(door, win.Z_Door);
    }

    /// <summary>The colouring pop-up: its three birds hidden until one is drawn.</summary>
    static void ZXMN_LN(Component c)
    {
        foreach (GameObject bird in ((TC_Game4_ZXMN_LN)c).bird) bird.SetActive(false);
    }
}
