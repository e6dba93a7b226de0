/*
 * Runs a price-choosing popup for an SZ_AT02 task. InitPanel stores the task, resets the attempt
 * counter, initialises every value module with a back-reference to this panel, and scales the
 * popup in. Each call to CorrectParams counts one choice, and the third call hands the task a
 * failure. Success goes through ManualCloseTaskSuccess, which shows the shared challenge-success
 * window and completes the task before closing. The skip button plays a rewarded ad; if the ad
 * finishes, it pushes a fixed value set into every module and takes the success path.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SZ_TC_02_ChooseValuePanel : MonoBehaviour
{
    public SZ_TC_02_ChooseValueModule[] ValueModules;
    private SZ_AT02 _at02 { get; set; }
    private int _playCount { get; set; }

    [Header("文物价格")] 
    public string itemVlaue;

    [Header("跳过按钮")] 
    public Button jumpGameButton;

    public GameObject mainObj;
    public GameObject maskObj;
    public Button closeButton;
    
    [Header("导游信息")]
    public Text guideContent;
    public string[] guideContents;

    private void Awake()
    {
        // Clearing listeners before adding them keeps a re-run from stacking duplicate handlers.
        InitButton();
    }

    public void InitPanel(SZ_AT02 _tc)
    {
        _at02 = _tc;
        _playCount = 0;

        InitModules();
        // The guide text starts from the first entry of guideContents, so that array must hold at
        // least one string.
        CorrectGuideContent(guideContents[0]);
        OpenPanel();
    }

    private void InitModules()
    {
        for (int i = 0; i < ValueModules.Length; i++)
        {
            ValueModules[i].InitMoudle(this);
        }
    }

    public void OpenPanel()
    {
        FlashJumpButton(true);
        
        mainObj.SetActive(true);
        
        // Scales up to full size over 0.45 s with an overshoot; it starts from whatever scale the
        // panel was left at, which is zero after ClosePanel.
        mainObj.transform.DOScale(1,0.45f).SetEase(Ease.OutBack);

        maskObj.SetActive(true);
    }

    public void ClosePanel()
    {
        FlashJumpButton(false);

        // The panel stays active until the shrink tween finishes, while the mask is hidden at
        // once.
        mainObj.transform.DOScale(0, 0.45f).SetEase(Ease.InBack).OnComplete(() =>
        {
            mainObj.SetActive(false);
        });

        maskObj.SetActive(false);
    }
    
    //导游说话
    private void CorrectGuideContent(string content)
    {
        // Types content over 0.45 s, then after a one-second delay types the first guide line back
        // in, so any other message shows only briefly.
        guideContent.DOText(content, 0.45f).OnComplete(() =>
        {
            guideContent.DOText(guideContents[0], 0.45f).SetDelay(1);
        });
    }

    /// <summary> 价格选择完毕 </summary>
    public void CorrectParams()
    {
        // The first two calls only increment; the third call (counter already 2) and any later
        // call also report failure, e.g. 0→1, 1→2, then 2→3 with failure.
        if (_playCount < 2)
        {
            _playCount++;
        }
        else
        {
            _playCount++;
            
            ManualCloseTaskFailure();
        }
    }

    private void InitButton()
    {
        closeButton.onClick.RemoveAllListeners();
        closeButton.onClick.AddListener(ClosePanel);

        jumpGameButton?.onClick.RemoveAllListeners();
        jumpGameButton?.onClick.AddListener(JumpGame);
    }
    
    private void ManualCloseTaskFailure()
    {
        FlashJumpButton(false);
        
        _at02.TaskFailureDotings();
    }

    public void ManualCloseTaskSuccess()
    {
        FlashJumpButton(false);
        
       // Completion and closing wait until the player dismisses the success window; the task's
       // achievementID is passed along to it.
       MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
       {
           _at02.CompleteTask(Vector3.zero);

           ClosePanel();
       }, _at02.achievementID);
    }
    
    private void JumpGame()
    {
        EnterAD();
    }
    
    private void EnterAD()
    {
        // Plays an ad with OnViewAdCompleted as the callback, passing 10 and an absolute ID built
        // from achievementID and the current levelID.
        MonoSingleton<ADMgr>.Instance.PlayAD(OnViewAdCompleted,10,HCUtils.ConvertToAbsoluteID(_at02.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }
    
    private void OnViewAdCompleted(bool _f)
    {
        // Only a finished ad (true) skips the game; a false result leaves the panel unchanged.
        if (_f)
        {
            // The same fixed array is handed to every module before the success path runs.
            int[] _currect = new[] {2,3,4,6,8};

            for (int i = 0; i < ValueModules.Length; i++)
            {
                ValueModules[i].ResetModuelValue(_currect);
            }
            
            ManualCloseTaskSuccess();
        }
    }
    
    private void FlashJumpButton(bool _isshow)
    {
        // Hides and disables the skip button together; it is shown on open and hidden on each way
        // out of the game.
        jumpGameButton.interactable = _isshow;

        jumpGameButton.gameObject.SetActive(_isshow);
    }
}
