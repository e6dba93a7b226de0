using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>HZ's scene parts beyond what LevelBuilders gives every level.</summary>
public static partial class Builders
{
    /// <summary>
    /// The tile-painting pop-up: 32 tiles (4 rows of 8, each joined to its neighbours) in four colour bands two
    /// columns wide, the four colour buttons wired to their colour, the tips with their text, the trigger image
    /// opening the second window, five gourds.
    /// </summary>
    static void LP_HZ(Component c)
    {
        var panel = (TC_Game3_LP_HZ)c;
        Transform board = Ui("board", panel.main.transform).transform;
        var parts = new TC_PartsColorServices_LP_HZ[32];
        panel.images = new Image[32];
        for (int i = 0; i < 32; i++)
        {
            GameObject tile = Ui("tile" + i, board, typeof(IrregularShapeImage), typeof(Button), typeof(TC_PartsColorServices_LP_HZ));
            panel.images[i] = tile.GetComponent<IrregularShapeImage>();
            parts[i] = tile.GetComponent<TC_PartsColorServices_LP_HZ>();
            parts[i].colorType = (ColorType)(i % 8 / 2);
        }
        for (int i = 0; i < 32; i++)
        {
            int row = i / 8, col = i % 8;
            parts[i].adjacentELe = new[] { (row - 1, col), (row + 1, col), (row, col - 1), (row, col + 1) }
                .Where(p => p.Item1 >= 0 && p.Item1 < 4 && p.Item2 >= 0 && p.Item2 < 8).Select(p => parts[p.Item1 * 8 + p.Item2]).ToArray();
        }
        for (int i = 0; i < panel.colorButtonImgs.Length; i++)
        {
            int index = i;
            Have(panel.colorButtonImgs[i], typeof(Button));
            panel.colorButtonImgs[i].GetComponent<Button>().onClick.AddListener(() => panel.Z_ClickColorButton(index));
        }
        Txt("txt", panel.tips);
        Have(panel.chufaImg, typeof(Button));
        panel.chufaImg.GetComponent<Button>().onClick.AddListener(panel.OpenSecondTC);
    }

    /// <summary>The line-cutting pop-up: each line a button that cuts it, the box a button that lifts it.</summary>
    static void FNTK_HZ(Component c)
    {
        var panel = (TC_Game0_FNTK_HZ)c;
        for (int i = 0; i < panel.lineImgs.Length; i++)
        {
            int index = i;
            Have(panel.lineImgs[i], typeof(Button));
            panel.lineImgs[i].raycastTarget = false;
            panel.lineImgs[i].GetComponent<Button>().onClick.AddListener(() => panel.ClickLines(index));
        }
        Have(panel.coverBox, typeof(Image), typeof(Button));
        panel.coverBox.GetComponent<Button>().onClick.AddListener(panel.Z_ClickBox);
    }

    /// <summary>The electric lock: five dials, each a button turning its digit, with the first digit shown.</summary>
    static void DJJ_HZ(Component c)
    {
        var panel = (TC_Game1_DJJ_HZ)c;
        panel.di_Img = Enumerable.Range(0, 5).Select(i => Btn("dial" + i, panel.main.transform).GetComponent<Image>()).ToArray();
        for (int i = 0; i < 5; i++)
        {
            int dial = i;
            panel.di_Img[i].GetComponent<Button>().onClick.AddListener(() => panel.Z_ClickNums(dial));
        }
        for (int i = 0; i < panel.nums.Length; i++) panel.nums[i].SetActive(i % 10 == 0);
    }

    /// <summary>
    /// The ice-cream catch: four columns, each dropping a food every second (a quarter second apart), its four
    /// foods hidden at its top; the cone with its four places and the left and right buttons; the six layers
    /// on the cone hidden.
    /// </summary>
    static void BQLJS_HZ(Component c)
    {
        var panel = (TC_Game2_BQLJS_HZ)c;
        panel.tC_DropMgr_BQLJS_HZs = Enumerable.Range(0, 4).Select(i => Ui<TC_DropMgr_BQLJS_HZ>("column" + i, panel.main.transform)).ToArray();
        for (int i = 0; i < panel.tC_DropMgr_BQLJS_HZs.Length; i++)
        {
            TC_DropMgr_BQLJS_HZ column = panel.tC_DropMgr_BQLJS_HZs[i];
            column.tC_Game2_BQLJS_HZ = panel;
            column.posIndex = i;
            column.timer = 1;
            column.dealyTime = 0.25f * i;
            for (int k = 0; k < 4; k++)
            {
                GameObject food = Ui("food" + k, column.transform, typeof(Image), typeof(TC_Drop_BQLJS_HZ));
                food.GetComponent<TC_Drop_BQLJS_HZ>().speed = 600;
                food.SetActive(false);
            }
        }
        foreach (GameObject layer in panel.yuancailiao_Tiantong) layer.SetActive(false);
        Btn("btn_Left", panel.main.transform).onClick.AddListener(panel.Z_ClickLeft);
        Btn("btn_Right", panel.main.transform).onClick.AddListener(panel.Z_ClickRight);
    }

    /// <summary>The fish-dish task: the fisherman's line; the hint effect of its first item (the fish).</summary>
    static void WNZL_HZ(Component c)
    {
        var task = (AT_IssueTask_WNZL_HZ)c;
        task.chatElement.chatStr = NpcLine;
        task.effectObjs = new[] { new EffectObj { obj = task.ATelements[0].gameObject } };
    }

    /// <summary>The tower task's entry opens the tower's first floor (pop-up 4).</summary>
    static void SCBGL_HZ(Component c) => ((AT_TaskBase_SCBGL_HZ)c).tcIndex = 4;

    /// <summary>The first floor's stairs, shown once its flying item is taken, climb to the next floor.</summary>
    static void SCBGL1_HZ(Component c) => OnClick(((TC_Game4_1_SCBGL_HZ)c).stairs, ((TC_Game4_1_SCBGL_HZ)c).ClickStairs, hidden: true);

    /// <summary>
    /// The second floor: its sign opens the colour window (body and shade hidden until then), whose three colour buttons
    /// (each the parent of its light, off until pressed) fill six slots in the order pressed, with its close and reset
    /// buttons; the arrow to the stairs hidden until the order is right.
    /// </summary>
    static void SCBGL2_HZ(Component c)
    {
        TC_Game4_2_SecondTc_SCBGL_HZ colours = ((TC_Game4_2_SCBGL_HZ)c).tC_Game4_2_SecondTc_SCBGL_HZ;
        colours.obj_Zhezhao = Ui("obj_Zhezhao", colours.transform, typeof(Image));
        colours.obj_Main = Ui("obj_Main", colours.transform);
        Transform main = colours.obj_Main.transform;
        for (int i = 0; i < colours.images.Length; i++)
        {
            int index = i;
            Button button = Btn("colour" + i, main);
            button.onClick.AddListener(() => colours.Z_ClickButton(index));
            colours.images[i].transform.SetParent(button.transform, false);
            colours.images[i].color = new Color(1, 1, 1, 0);
        }
        foreach (Image slot in colours.slots) { slot.transform.SetParent(main, false); slot.sprite = colours.sprite_Start; }
        colours.reset_Button = Btn("reset_Button", main);
        colours.obj_Close = On("obj_Close", main, colours.CloseWindow);
        colours.obj_Zhezhao.SetActive(false);
        colours.obj_Main.SetActive(false);
        colours.jiantou = Ui("jiantou", colours.transform, typeof(Image));
        colours.jiantou.SetActive(false);
    }

    /// <summary>
    /// The third floor: its four crystals, each a button (off until they have ridden out) with its mark of the order it rode
    /// out in, standing on the four back places; the order to reach is theirs in the list. The big button sends them
    /// out; the stairs are hidden until the order is right.
    /// </summary>
    static void SCBGL3_HZ(Component c)
    {
        var floor = (TC_Game4_3_SCBGL_HZ)c;
        Press(floor.bigButtonImg, floor.Z_ClickBigButton);
        for (int i = 0; i < floor.crystalTran.Length; i++)
        {
            Have(floor.crystalTran[i], typeof(Image), typeof(Button), typeof(TCSup_Game4_3_SCBGL_HZ));
            floor.crystalTran[i].localPosition = floor.linePos_Back[i].localPosition;
        }
        floor.caystalButton = floor.crystalTran.Select(t => t.GetComponent<Button>()).ToArray();
        foreach (Button crystal in floor.caystalButton) crystal.enabled = false;
        floor.tCSup = floor.crystalTran.Select(t => t.GetComponent<TCSup_Game4_3_SCBGL_HZ>()).ToArray();
        OnClick(floor.stairs, floor.Z_ClickStairs, hidden: true);
    }

    /// <summary>
    /// The fourth floor: its two ladies, who say a line when tapped; the spot-the-difference window (body and shade
    /// hidden until a lady opens it, with its close button), whose four differences are images that are buttons (two in
    /// a group, four in the third) and whose ten highlights fill as they are found; the stairs hidden until all are found.
    /// </summary>
    static void SCBGL4_HZ(Component c)
    {
        var floor = (TC_Game4_4_SCBGL_HZ)c;
        foreach (ChatElement lady in floor.bainiangzi) lady.chatStr = NpcLine;
        TC_Game4_4_SecondTc_SCBGL_HZ spot = floor._SecondTc;
        spot.obj_Zhezhao = Ui("obj_Zhezhao", spot.transform, typeof(Image));
        spot.obj_Main = Ui("obj_Main", spot.transform);
        Transform main = spot.obj_Main.transform;
        var groups = new (Image[], UnityEngine.Events.UnityAction)[]
        {
            (spot.buttonImgZero, spot.Z_ClickDifferentPointZero), (spot.buttonImgOne, spot.Z_ClickDifferentPointOne),
            (spot.buttonImgTwo, spot.Z_ClickDifferentPointTwo), (spot.buttonImgThree, spot.Z_ClickDifferentPointThree),
        };
        foreach ((Image[] points, UnityEngine.Events.UnityAction found) in groups)
            foreach (Image point in points) { point.transform.SetParent(main, false); Press(point, found); }
        foreach (Image light in spot.guangxiao) { light.transform.SetParent(main, false); light.fillAmount = 0; }
        spot.obj_Close = On("obj_Close", main, spot.CloseWindow);
        spot.obj_Zhezhao.SetActive(false);
        spot.obj_Main.SetActive(false);
        OnClick(floor.staris, floor.Z_ClickStairs, hidden: true);
    }

    /// <summary>The fifth floor: its five figures, each a button picking it (at rest at scale 0.6) to swap with the next picked.</summary>
    static void SCBGL5_HZ(Component c)
    {
        var floor = (TC_Game4_5_SCBGL_HZ)c;
        for (int i = 0; i < floor.fivePersonImgs.Length; i++)
        {
            int index = i;
            Press(floor.fivePersonImgs[i], () => floor.Z_ClickPerson(index));
            floor.fivePersonImgs[i].transform.localScale = Vector3.one * 0.6f;
        }
    }

    /// <summary>The two goose heads take no tap until each has walked in to its place (two seconds), whose end calls Z_OnComplete.</summary>
    static void LZJB_HZ(Component c)
    {
        var task = (AT_TaskBase_LZJB_HZ)c;
        foreach (AT_TaskItem goose in task.ATelements)
        {
            goose.ElementContent.SetBoxState(false);
            Vector3 place = goose.transform.localPosition;
            goose.transform.localPosition = place + new Vector3(-3, 0, 0);
            goose.transform.DOLocalMove(place, 2).OnComplete(task.Z_OnComplete);
        }
    }

    /// <summary>The whack task: its thirteen holes in a row below it, its items hidden (scale 0) until they pop up from them.</summary>
    static void LFTMX_HZ(Component c)
    {
        var task = (AT_IssueTask_LFTMX_HZ)c;
        for (int i = 0; i < task.pos.Length; i++) task.pos[i].localPosition = new Vector3(1.2f * (i - 6), -8, 0);
        foreach (AT_TaskItem item in task.ATelements) item.transform.localScale = Vector3.zero;
    }
}
