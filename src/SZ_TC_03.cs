/*
 * Drives a 64-cell path puzzle. Awake instantiates the cells, giving each its index as ID and two
 * sprites chosen by a digit in startStr. The player toggles cells, and Confirm accepts only when
 * the toggled set equals _currectArr exactly. On success the challenge-success window is shown,
 * then a coroutine walks liBai across the correct cells to endTransform before completing the
 * SZ_AT03 task; a wrong answer reports failure and closes. Init must supply the task, and
 * CorrectPathData must run before play, because _isCanClickWindow starts false and blocks both
 * confirming and closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class SZ_TC_03 : BaseGamePanel
{
    [Space(20)]
    public Button jumpGameButton;
    
    /// <summary>
    /// Fixed at 64 cells; each cell's array index is also its moduleID, which lets _currectArr
    /// values index this array directly.
    /// </summary>
    private SZ_TC_03_ClickModule[] ClickModules { get; set; } = new SZ_TC_03_ClickModule[64];
    public Transform endTransform;
    public Transform liBai;
    
    [Header("Module Obj")]
    public SZ_TC_03_ClickModule moduleObj;
    public Transform moduleBuiltTransform;
    
    [Header("字体图片")]
    public Sprite[] _fontSprite;
    
    [Header("初始字符")]
    public string startStr;
    
    [Header("正确队列")]
    public List<int> _currectArr;

    public Button comfirmButton;

    private bool _isWindowOpen { get; set; }
    private SZ_AT03 _at03;
    private bool _isCanClickWindow;

    private void Awake()
    {
        BuiltModules();
        
        jumpGameButton?.onClick.RemoveAllListeners();
        jumpGameButton?.onClick.AddListener(JumpGame);
    }
    
    public override void CloseWindow()
    {
        // Closing is refused while the flag is false, that is, before CorrectPathData has run and
        // after a confirm has started.
        if (!_isCanClickWindow) return;

        FlashJumpButton(false);
        
        comfirmButton.interactable = false;
        
        base.CloseWindow();
    }
    
    private void BuiltModules()
    {
        for (int i = 0; i < ClickModules.Length; i++)
        {
            // Passing false keeps the prefab's local layout under the parent.
            var build = Instantiate(moduleObj, moduleBuiltTransform, false);

            ClickModules[i] = build;
        }

        InitFont();
    }

    public override void InitPanel()
    {
        base.InitPanel();
        
        FlashJumpButton(true);
        
        comfirmButton.interactable = true;
        
        comfirmButton.onClick.RemoveAllListeners();
        comfirmButton.onClick.AddListener(Btn_ClickComfirm);
    }

    public void Init(SZ_AT03 at03)
    {
        _at03 = at03;
    }

    private void InitFont()
    {
        for (int i = 0; i < ClickModules.Length; i++)
        {
            // Each character of startStr must be a digit, and startStr needs at least 64 of them.
            // A '2' gives the cell sprites 2 (default/select) and 8 (correct), so _fontSprite
            // needs six entries past the largest digit used.
            var fontid = int.Parse(startStr[i].ToString());
            
            ClickModules[i].InitModule(i, _fontSprite[fontid],_fontSprite[fontid + 6]);
        }
    }
    
    private void SetClickValues(List<int> _currectList)
    {
        for (int i = 0; i < ClickModules.Length; i++)
        {
            // Only the visible selection changes here; isModuleShow, which the answer check reads,
            // is left as it was.
            if (_currectList.Contains(ClickModules[i].moduleID))
            {
                ClickModules[i].FlashSelectObj(true);
            }
            else
            {
                ClickModules[i].FlashSelectObj(false);
            }
        }
    }

    private bool CheckingPathIsCurrect()
    {
        for (int i = 0; i < ClickModules.Length; i++)
        {
            // Every listed cell must be toggled on and every other cell off; e.g. with _currectArr
            // {3, 11}, toggling cells 3, 11 and 12 fails at cell 12.
            if (_currectArr.Contains(ClickModules[i].moduleID))
            {
                if (!ClickModules[i].isModuleShow)
                {
                    return false;
                }
            }
            else
            {
                if (ClickModules[i].isModuleShow)
                {
                    return false;
                }
            }
        }
        return true;
    }

    private void Btn_ClickComfirm()
    {
        if (!_isCanClickWindow) return;

        // Clearing the flag before checking makes Confirm single-use until CorrectPathData re-arms
        // it.
        if (_isCanClickWindow)
        {
            _isCanClickWindow = false;
        }
        
        if (CheckingPathIsCurrect())
        {
            FlashJumpButton(false);
            
            // Success waits for the player to dismiss the window, then starts the walk across the
            // cells.
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                _isCanClickWindow = false;
                
                StartCoroutine(LiBaiOnShip());
            },_at03.achievementID);
        }
        else
        {
            _at03.TaskFailureDotings();
            
            // base.CloseWindow is called directly because this class's override would return early
            // now that the flag is cleared.
            base.CloseWindow();
        }
    }

    public void CorrectPathData()
    {
        for (int i = 0; i < ClickModules.Length; i++)
        {
            ClickModules[i].CorrectData();
            ClickModules[i].FlashCurrectObj(false);
        }

        // Puts liBai back at its fixed start position and re-enables clicking for a fresh run.
        liBai.localPosition = new Vector3(100, -400);
        _isCanClickWindow = true;
        
        FlashJumpButton(true);
    }

    private IEnumerator LiBaiOnShip()
    {
        var _waitForSeconds = new WaitForSeconds(0.2f);
        // Walks _currectArr from last to first, starting a 0.25 s move every 0.2 s, so each move
        // begins before the previous one would end; each move's completion lights that cell's
        // correct marker.
        for (int i = _currectArr.Count - 1; i >= 0; i--)
        {
            // A captured copy, so each completion callback lights its own cell.
            int _index = i;
            
            liBai.DOMove(ClickModules[_currectArr[_index]].transform.position, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
            {
                ClickModules[_currectArr[_index]].FlashCurrectObj(true);
            });

            yield return _waitForSeconds;
        }
        
        // After the last step, a 0.4 s move to endTransform completes the task and closes through
        // the base method, bypassing the flag check.
        liBai.DOMove(endTransform.position, 0.4f).OnComplete((() =>
        {
            _at03.CompleteTask(Vector3.zero);
            
            base.CloseWindow();   
        }));
    }
    
    private void JumpGame()
    {
        EnterAD();
    }
    
    private void EnterAD()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(OnViewAdCompleted,10,HCUtils.ConvertToAbsoluteID(_at03.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }
    
    private void OnViewAdCompleted(bool _f)
    {
        if (_f)
        {
            // A finished ad shows the correct cells as selected and goes straight to the success
            // window without running the answer check.
            SetClickValues(_currectArr);
            
            FlashJumpButton(false);
            
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                _isCanClickWindow = false;
                
                StartCoroutine(LiBaiOnShip());
            },_at03.achievementID);
        }
    }
    
    private void FlashJumpButton(bool _isshow)
    {
        jumpGameButton.interactable = _isshow;

        jumpGameButton.gameObject.SetActive(_isshow);
    }
}
