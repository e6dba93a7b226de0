/*
 * Drives one warehouse slot that shows a wood sprite, its count and a selection highlight.
 * InitItem must run before SetWoodData, which reads the sprite from the bound window by ID.
 * InitItem also rewires the button and marks the slot empty with ID -1. The window's _tempModule
 * holds the one selected slot, so a click clears the previous highlight first.
 */
using DG.Tweening;
using QFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WareWoodModule : MonoBehaviour
{

    public Image _woodSp;
    public Text _woodCountTex;

    [Header("选中")]
    public Image _selectImg;
    public Button _selectButton;
    public int _woodID;
    [HideInInspector]
    public int _woodcount;
    private WareHourseWindow _hourseWindow;
    private bool _isfull;


    public void SetWoodData(int _woodid, int _count)
    {
        _woodID = _woodid;
        // _woodid must be a valid index into the window's sprite collection.
        _woodSp.overrideSprite = _hourseWindow._Sprites[_woodID];
        _woodcount = _count;
        _woodCountTex.text = _count.ToString();

        ShowItem();
    }

    public void InitItem(WareHourseWindow _window)
    {
        _hourseWindow = _window;
        // Clearing first stops repeated initialisation from stacking click handlers.
        _selectButton.onClick?.RemoveAllListeners();
        _selectButton.onClick?.AddListener(() =>
        {
            Btn_Click();
        });

        HideItem();
        _woodID = -1;
    }



    public void ShowItem()
    {
        _woodSp.gameObject.SetActive(true);
    }
    public void HideItem()
    {
        _woodSp.gameObject.SetActive(false);
        HideSelctImage();

    }

    public void HideSelctImage()
    {
        _selectImg.gameObject.SetActive(false);
    }


    public void Btn_Click(bool _isplay = true)
    {
        // Empty slots ignore clicks, so nothing is selected or reported.
        if (_woodID == -1) return;

        if (_hourseWindow._tempModule == null)
        {
            _hourseWindow._tempModule = this;
        }
        else
        {
            _hourseWindow._tempModule.HideSelctImage();
            _hourseWindow._tempModule = this;
        }

        // Passing false selects without the button sound.
        if (_isplay)
        {
            Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        }

        _selectImg.gameObject.SetActive(true);
        _hourseWindow.SetWoodInfo(_woodID, this);
    }

    public bool ItemIsFull()
    {
        // Any assigned ID counts as full, whatever the count.
        if (_woodID == -1)
        {
            return false;
        }
        return true;
    }

}
