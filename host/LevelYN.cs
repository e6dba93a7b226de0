using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the YN, YCL and TW scenes wire beyond the common level build: the mini-game pop-ups' buttons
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
}
