using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>What the TWG scene holds beyond the common level build: its pop-ups in scene order, and the dragon-walk board.</summary>
public static partial class Builders
{
    /// <summary>
    /// TWG's pop-ups are numbered by their order in its scene, not by the number in their names: the tasks open
    /// 0 (CiZuan, from JZ), 1-3 (the three rounds L1-L3, each opening the next by its own id) and 5 (THYW), and the
    /// door opens 4 (LWY).
    /// </summary>
    static void LevelPanelOrder(string code, List<BaseGamePanel> games)
    {
        if (code != "TWG") return;
        string[] order = { "TC_Game1_CiZuan_TWG", "TC_Game2_L1_TWG", "TC_Game2_L2_TWG", "TC_Game2_L3_TWG", "TC_Game3_LWY_TWG", "TC_Game4_THYW_TWG" };
        var byName = games.FindAll(g => g != null);
        games.Clear();
        foreach (string name in order) games.Add(byName.Find(g => g.GetType().Name == name));
    }

    /// <summary>TWG's dragon-walk board: 42 tiles (6 by 7) with a hole at pos[1, 1], and the four arrow buttons.</summary>
    static void LWY_TWG(TC_Game3_LWY_TWG p)
    {
        foreach (Transform tile in p.grid) { Have(tile, typeof(Image)); tile.GetComponent<Image>().sprite = p.defaultGrid; }
        p.grid[7].name = "dong";
        Press(p.arrUp, p.MoveUp);
        Press(p.arrDown, p.MoveDown);
        Press(p.arrLeft, p.MoveLeft);
        Press(p.arrRight, p.MoveRight);
    }

    /// <summary>A door in the level (closed and open looks) that opens the pop-up of that id.</summary>
    static AT_ClickDoor13_TWG Door(string name, Component task, int openIndex)
    {
        ElementContent content = Content(name, task.transform, new Vector3(-1.5f, 6, 0));
        AT_ClickDoor13_TWG door = content.gameObject.AddComponent<AT_ClickDoor13_TWG>();
        door.openIndex = openIndex;
        door.closeDoor = Child("closeDoor", door.transform, Vector3.zero);
        door.door = Child("door", door.transform, Vector3.zero);
        door.door.SetActive(false);
        content.clickEvent = new UnityEngine.Events.UnityEvent();
        content.clickEvent.AddListener(door.ClickDoor);
        return door;
    }

    /// <summary>
    /// RCZB's door opens the round under way (1 to 3, set by the rounds' pop-ups). A round's figure, tapped once its
    /// round is won, opens the next round's pop-up in place of its own; the third round's is a plain character. The
    /// arrows between the rounds' pop-ups (Z_MoveLevel) are the task's buttons, which it hides while it runs. The second
    /// round's five bells start off and each round's skip button is hidden until the round is taken.
    /// </summary>
    static void RCZB_TWG(AT_IssueTask_RCZB_TWG task)
    {
        AT_ClickDoor13_TWG door = Door("door13", task, 1);
        var l1 = Object.FindObjectOfType<TC_Game2_L1_TWG>();
        var l2 = Object.FindObjectOfType<TC_Game2_L2_TWG>();
        var l3 = Object.FindObjectOfType<TC_Game2_L3_TWG>();
        l1.aT_ClickDoor13_TWG = l2.aT_ClickDoor13_TWG = l3.aT_ClickDoor13_TWG = door;
        // the last round's figure opens no round after it: a plain character, whose reward is given as any task's
        Vector3 place = task.triggerEle_TWG[2].transform.localPosition;
        Object.DestroyImmediate(task.triggerEle_TWG[2].gameObject);
        npcClass = typeof(AT_TriggerElement);
        task.triggerEle_TWG[2] = Element<AT_TriggerElement>("triggerEle_TWG2", task.transform, place);
        GameObject[] rounds = { l1.gameObject, l2.gameObject };
        for (int i = 0; i < rounds.Length; i++)
        {
            var figure = (AT_TriggerElement_RCZB_TWG)task.triggerEle_TWG[i];
            figure.nextSceneIndex = i + 2;
            figure.lastTC = rounds[i];
        }
        // each round's skip button is shown once its round is taken (InitATItem)
        l1.skipButton.gameObject.SetActive(false);
        l2.skipButton.gameObject.SetActive(false);
        l3.skipButton.gameObject.SetActive(false);
        foreach (GameObject placeholder in task.btns) Object.Destroy(placeholder);
        task.btns = new[] { Arrow(l1, l1.Z_MoveLevel, 1), Arrow(l2, l2.Z_MoveLevel, -1), Arrow(l2, l2.Z_MoveLevel, 1), Arrow(l3, l3.Z_MoveLevel, -1) };
        for (int i = 0; i < l2.btns.Length; i++)
        {
            int bell = i;
            l2.btns[i].onClick.AddListener(() => l2.ClickBtn(bell));
            l2.btns[i].enabled = false;
        }
    }

    /// <summary>An arrow of a round's pop-up to the round before (-1) or after (1).</summary>
    static GameObject Arrow(BaseGamePanel round, System.Action<int> move, int step)
    {
        Button arrow = Btn(step > 0 ? "btn_Next" : "btn_Back", round.main.transform);
        arrow.onClick.AddListener(() => move(step));
        return arrow.gameObject;
    }

    /// <summary>CiZuan's pillar buttons, each raising its own pillar.</summary>
    static void CiZuan_TWG(TC_Game1_CiZuan_TWG p)
    {
        for (int i = 0; i < p.btns.Length; i++) { int k = i; p.btns[i].onClick.AddListener(() => p.Click(k)); }
    }

    /// <summary>THYW's clock, which opens its pop-up, and the prop that the water brings out, taken with a tap.</summary>
    static void THYW_TWG(AT_IssueTask_THYW_TWG task)
    {
        ElementContent clock = Content("zhong", task.transform, new Vector3(-1.5f, 3, 0));
        clock.clickEvent = new UnityEngine.Events.UnityEvent();
        clock.clickEvent.AddListener(task.ClickZhong);
        ElementContent prop = Content("prop", task.transform, new Vector3(-1.5f, 6, 0));
        prop.clickEvent = new UnityEngine.Events.UnityEvent();
        prop.clickEvent.AddListener(task.GetPorp);
        task.prop = prop.gameObject;
        task.prop.SetActive(false);
    }

    /// <summary>
    /// The third round's pop-up: ten notes below their parent, hidden until the round is taken (SetNote), each a button
    /// (at rest at scale 2) with its number and colour, 0 to 4 in red and in blue, shown by its picture; a note joins the
    /// chain when it shares either with the one before.
    /// </summary>
    static void L3_TWG(TC_Game2_L3_TWG p)
    {
        for (int i = 0; i < p.notes.Length; i++)
        {
            TC_Game2_L3_Note_TWG note = p.notes[i];
            (note.index, note.color) = (i / 2, i % 2 == 0 ? "red" : "blue");
            note.transform.SetParent(p.notePar.transform, false);
            note.transform.localScale = Vector3.one * 2;
            Have(note, typeof(Image));
            Press(note, () => p.SetNoteClick(note));
            note.GetComponent<Image>().sprite = Resources.Load<Sprite>("note_" + note.color + "_" + note.index);
        }
        p.notePar.SetActive(false);
    }

    /// <summary>The first round's pop-up: the kettle opens, then the left and right lotus buttons.</summary>
    static void L1_TWG(TC_Game2_L1_TWG p)
    {
        p.kettle.onClick.AddListener(p.ClickKettle);
        p.left.onClick.AddListener(p.ClickLeft);
        p.right.onClick.AddListener(p.ClickRight);
        p.left.gameObject.SetActive(false);
        p.right.gameObject.SetActive(false);
    }
}
