using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the YN scene wires beyond the common level build: its pop-ups' buttons (each calling its method
/// with its index) and the parts that start hidden.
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
        p.skipButton.gameObject.SetActive(false);
    }

    static void BZX_YN(TC_Game3_BZX_YN p)
    {
        for (int i = 0; i < p.lights.Length; i++) { int k = i; Press(p.lights[i], () => p.ClickFloor(k)); p.lights[i].raycastTarget = false; }
        foreach (Image fall in p.falls) fall.gameObject.SetActive(false);
        Btn("btn_Start", p.main.transform).onClick.AddListener(p.ShowTheOrdor);
        p.skipButton.gameObject.SetActive(false);
    }

    static void TD_YN(TC_Game4_TD_YN p)
    {
        for (int i = 0; i < p.towerBtns.Length; i++) { int k = i; Press(p.towerBtns[i], () => p.ClickTower(k)); }
        p.towers[1].SetActive(false);
        p.skipButton.gameObject.SetActive(false);
    }
}
