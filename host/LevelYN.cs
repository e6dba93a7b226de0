using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the YN, YCL, TW and TWG scenes wire beyond the common level build: the mini-game pop-ups' buttons
/// (each calling its method with its index), the parts that start hidden, and the YCL photo that opens
/// the box game.
/// </summary>
public static partial class Builders
{
    static void Press(Component c, UnityEngine.Events.UnityAction action)
    {
        Have(c, typeof(Button));
        c.GetComponent<Button>().onClick.AddListener(action);
    }

    static void JSZ_YN(TC_Game2_JSZ_YN p)
    {
        for (int i = 0; i < p.buttonImgs.Length; i++) { int k = i; Press(p.buttonImgs[i], () => p.pwClick(k)); }
        p.skipButton.onClick.AddListener(p.OnClickSkipButton);
        p.skipButton.gameObject.SetActive(false);
    }

    static void BZX_YN(TC_Game3_BZX_YN p)
    {
        for (int i = 0; i < p.lights.Length; i++) { int k = i; Press(p.lights[i], () => p.ClickFloor(k)); p.lights[i].raycastTarget = false; }
        foreach (Image fall in p.falls) fall.gameObject.SetActive(false);
        Btn("btn_Start", p.main.transform).onClick.AddListener(p.ShowTheOrdor);
        p.skipButton.onClick.AddListener(p.OnClickSkipButton);
        p.skipButton.gameObject.SetActive(false);
    }

    static void TD_YN(TC_Game4_TD_YN p)
    {
        for (int i = 0; i < p.towerBtns.Length; i++) { int k = i; Press(p.towerBtns[i], () => p.ClickTower(k)); }
        p.towers[1].SetActive(false);
        p.skipButton.onClick.AddListener(p.OnClickSkipButton);
        p.skipButton.gameObject.SetActive(false);
    }

    static void YZ_YCL(AT_IssueTask_YZ_YCL task)
    {
        TC_Game2_YZ_YCL p = Object.FindObjectOfType<TC_Game2_YZ_YCL>();
        Btn("btn_Box", p.main.transform).onClick.AddListener(p.Z_ClickBox);
        // the photo in the scene opens the pop-up
        ElementContent photo = Content("photo", task.transform, new Vector3(1.5f, 12, 0));
        photo.clickEvent = new UnityEngine.Events.UnityEvent();
        photo.clickEvent.AddListener(p.OpenBox);
        task.photo = photo.gameObject;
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
}
