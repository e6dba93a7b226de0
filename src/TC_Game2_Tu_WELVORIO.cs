/*
 * A clickable tile that shows a sprite and carries an index; Init hides its highlight, and an
 * optional callback gets the tile on click, while SetClickState toggles the highlight.
 */
using DG.Tweening;
using HC;
using System;
using UnityEngine;
using UnityEngine.UI;
using XXR_Plugin.game_2;
using static XXR_Plugin.game_2.TuxiangClass;


public class TC_Game2_Tu_WELVORIO : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until Init assigns the caller's index.
    /// </summary>
    public int index = -1;

    public GameObject obj_CLickEddect;
    public Image img_di;
    public Button btn_di;
    public void Init(int _index, Sprite sp, Action<TC_Game2_Tu_WELVORIO> clickAc = null)
    {
        img_di.sprite = sp;
        index = _index;
        HCUtils.Hide(obj_CLickEddect);
        if (clickAc != null)
            btn_di.onClick.AddListener(() => clickAc(this));
    }
    public void SetClickState(bool f)
    {
        obj_CLickEddect.SetActive(f);
    }
}
