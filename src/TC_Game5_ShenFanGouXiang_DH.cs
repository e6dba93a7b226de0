/*
 * Runs a four-wheel combination lock panel, where each wheel button advances one wheel through
 * digit images 0 to 9. When all four digits equal password, the buttons lock and, after 0.3
 * seconds, the shared success window opens. Its callback calls GameEnd, which opens the treasure
 * box on aT_TaskBase_SFGX_DH and closes the panel. A skip button, shown 0.35 seconds after
 * opening, plays an ad and, on success, takes the same ending without the code.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩法，神翻勾当
/// </summary>
public class TC_Game5_ShenFanGouXiang_DH : BaseGamePanel
{
    [Header("四位数密码")]
    public int[] password = new int[4];

    [Header("四个数字图片数组")]
    public GameObject[] nums1;
    public GameObject[] nums2;
    public GameObject[] nums3;
    public GameObject[] nums4;

    /// <summary>
    /// Filled in Start from the four inspector arrays so a wheel index and a digit together select
    /// one image; each array needs ten entries.
    /// </summary>
    private GameObject[][] nums = new GameObject[4][];

    public Button[] mima_buttons;

    public AT_TaskBase_SFGX_DH aT_TaskBase_SFGX_DH;

    public Button skipButton;

    /// <summary>
    /// Current digit per wheel; digit d is shown by image d of that wheel.
    /// </summary>
    private int[] clickTimes = new int[4];

    private void Start()
    {
        nums[0] = nums1;
        nums[1] = nums2;
        nums[2] = nums3;
        nums[3] = nums4;
    }

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        skipButton.interactable = true;
        HCUtils.TimeTween(0.35f, null, () =>
        {
            HCUtils.Show(skipButton.gameObject);
        });
    }
    public override void CloseWindow()
    {
        base.CloseWindow();
        if(skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
    }

    public void Z_ClickMiMa(int index)
    {
        HCUtils.Hide(nums[index][clickTimes[index]]);
        // Digits wrap: 8 becomes 9, and 9 becomes 0 with image 0 shown again.
        if(clickTimes[index]<9)
        {
            HCUtils.Show(nums[index][clickTimes[index]+1]);
            clickTimes[index]++;
        }
        else
        {
            HCUtils.Show(nums[index][0]);
            clickTimes[index] = 0;
        }

        // Checked after every click, so the lock opens the moment the last wheel reaches its
        // digit.
        if(clickTimes[0]==password[0]&&clickTimes[1]==password[1]&& clickTimes[2] == password[2] && clickTimes[3] == password[3])
        {
            HCUtils.Hide(skipButton.gameObject);
            for (int i = 0; i < mima_buttons.Length; i++)
            {
                mima_buttons[i].interactable = false;
            }
            HCUtils.TimeTween(0.3f, null, () =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    GameEnd();
                }, aT_TaskBase_SFGX_DH.achievementID);
            });
        }
    }

    private void GameEnd()
    {
        aT_TaskBase_SFGX_DH.OpenBaoXiang();
        CloseWindow();
    }

    public void Z_CopyNums()
    {
        MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(6, true);//"密码已复制到粘贴板"
        GUIUtility.systemCopyBuffer = "864573742";
    }

    private void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_TaskBase_SFGX_DH.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID,true));
    }

    private void SeeAdCallBack(bool f)
    {
        // Only a true result skips; otherwise the panel stays open and only a log is written.
        if (f)
        {
            //跳过游戏
            Debug.Log("看广告成功，跳过玩法");
            SkipGame();
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }

    public void OnClickSkipButton()
    {
        SeeAd();
    }

    /// <summary>
    /// Same ending as a solved lock, but without the 0.3-second wait.
    /// </summary>
    private void SkipGame()
    {
        HCUtils.Hide(skipButton.gameObject);
        for (int i = 0; i < mima_buttons.Length; i++)
        {
            mima_buttons[i].interactable = false;
        }
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            GameEnd();
        }, aT_TaskBase_SFGX_DH.achievementID);
    }
}
