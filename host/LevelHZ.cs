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
