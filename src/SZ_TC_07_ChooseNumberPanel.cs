/*
 * Runs a four-digit code popup. Each tourist button cycles its digit 0–9 and shows the matching
 * sprite, and Confirm joins the digits into a string and compares it with the SZ_AT07 task's
 * currectVlaue. A match shows the success window, completes the task and opens the box on
 * SZ_TC_07; a mismatch shows the failure window, reports a manual failure and leaves the box
 * closed. Either way the box becomes unclickable and the popup closes. InitPanel must run first,
 * since it stores the task and parent panel and wires the buttons.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SZ_TC_07_ChooseNumberPanel : MonoBehaviour
{
    [Header("跳过按钮")] 
    public Button jumpGameButton;
    
    //游客选择次数
    private int[] _clickcount { get; set; } = new int[4];
    
    public GameObject mainObj;
    public GameObject maskObj;
    public Button closeButton;

    public Sprite[] chooseValuesSp;

    [Header("游客选择按钮")] 
    public Button[] buttons;

    [Header("游客选择价格")] 
    public Image[] touristValues;

    private SZ_AT07 _at07 { get; set; }
    private SZ_TC_07 _tc07 { get; set; }

    [Header("确定按钮")] 
    public Button buttonComfirm;

    public void InitPanel(SZ_AT07 _at, SZ_TC_07 _tc)
    {
        _at07 = _at;
        _tc07 = _tc;
        
        InitButton();
        OpenPanel();
    }
    
    public void OpenPanel()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].interactable = true;
        }

        buttonComfirm.interactable = true;
        
        FlashJumpButton(true);
        
        // Starting from zero scale makes every opening grow from nothing, whatever state the last
        // tween left behind.
        mainObj.transform.localScale = Vector3.zero;

        mainObj.SetActive(true);
        
        mainObj.transform.DOScale(1,0.45f).SetEase(Ease.OutBack);

        maskObj.SetActive(true);
    }

    public void ClosePanel()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].interactable = false;
        }
        
        buttonComfirm.interactable = false;
        
        FlashJumpButton(false);
        
        mainObj.transform.DOScale(0, 0.45f).SetEase(Ease.InBack).OnComplete(() =>
        {
            mainObj.SetActive(false);
        });

        maskObj.SetActive(false);
    }

    private void InitButton()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            int _index = i;
            
            buttons[_index].onClick.RemoveAllListeners();
            buttons[_index].onClick.AddListener(() =>
            {
                ClickNumber(_index);
            });

            // The sprite index equals the digit, so chooseValuesSp needs ten entries (0–9);
            // buttons and touristValues line up one to one, with at most four entries.
            touristValues[_index].overrideSprite = chooseValuesSp[_clickcount[_index]];
        }
        
        buttonComfirm.onClick.RemoveAllListeners();
        buttonComfirm.onClick.AddListener(Btn_ClickComfirm);
        
        closeButton.onClick.RemoveAllListeners();
        closeButton.onClick.AddListener(ClosePanel);

        jumpGameButton?.onClick.RemoveAllListeners();
        jumpGameButton?.onClick.AddListener(JumpGame);
    }
    
    private void ClickNumber(int _id)
    {
        // Each press cycles the digit 0→1→…→9→0.
        if (_clickcount[_id] < 9)
        {
            _clickcount[_id]++;
        }
        else
        {
            _clickcount[_id] = 0;
        }

        touristValues[_id].overrideSprite = chooseValuesSp[_clickcount[_id]];
    }

    private bool CheckingVlaueIsCorrect()
    {
        var _value = "";

        // Digits are joined in slot order, e.g. {1, 0, 2, 9} becomes "1029", which is then
        // compared as text with currectVlaue.
        for (int i = 0; i < _clickcount.Length; i++)
        {
            _value += _clickcount[i].ToString();
        }

        return _value.Equals(_at07.currectVlaue);
    }

    private void SetClickValues(params int[] _values)
    {
        // Overwrites slots from the start; any slots beyond the given values keep their digits.
        for (int i = 0; i < _values.Length; i++)
        {
            _clickcount[i] = _values[i];
            
            touristValues[i].overrideSprite = chooseValuesSp[_clickcount[i]];
        }
    }
    
    private void Btn_ClickComfirm()
    {
        // Both outcomes hide the skip button first and wait to apply the result until the player
        // dismisses the window.
        if (CheckingVlaueIsCorrect())
        {
            FlashJumpButton(false);
            
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                ManualCloseTaskSuccess();
            },_at07.achievementID);
        }
        else
        {
            FlashJumpButton(false);
            
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                ManualCloseTaskFailure();
            });
        }
    }
    
    private void ManualCloseTaskFailure()
    {
        _at07.TaskManualFail();

        // Failure leaves the box closed and not clickable, so the popup cannot be reopened from
        // the box.
        _tc07.FlashBox(false,false);
        
        ClosePanel();
    }

    private void ManualCloseTaskSuccess()
    {
        _at07.CompleteTask(Vector3.zero);
        
        _tc07.FlashBox(true,false);
        
        ClosePanel();
    }
    
    private void JumpGame()
    {
        EnterAD();
    }
    
    private void EnterAD()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(OnViewAdCompleted,10,HCUtils.ConvertToAbsoluteID(_at07.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }
    
    private void OnViewAdCompleted(bool _f)
    {
        if (_f)
        {
            // A finished ad sets fixed digits and goes straight to the success path without the
            // comparison.
            SetClickValues(6,8,3,7);
            
            FlashJumpButton(false);
            
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                ManualCloseTaskSuccess();
            },_at07.achievementID);
        }
    }
    
    private void FlashJumpButton(bool _isshow)
    {
        jumpGameButton.interactable = _isshow;

        jumpGameButton.gameObject.SetActive(_isshow);
    }
}
