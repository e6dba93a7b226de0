/*
 * Keypad puzzle: every button but the last appends its own index as a digit to phone, the last one
 * checks phone against currentIndex, and exitBtn deletes the last digit. A match completes the
 * issue task and closes the panel. A mismatch opens the fail window, whose callback closes the
 * panel and fails the task. A rewarded ad can fill in the code and submit it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TC_Game1_SHRX_SH : BaseGamePanel
{
    public Button[] btns;
    public Text txt;
    public Button exitBtn;
    public Button skipBtn;
    public AT_IssueTask_SHRX_SH aT_IssueTask_SHRX_SH;

    bool isAdd;

    string phone = "";
    string currentIndex = "12345678";
  

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        if (!isAdd)
        {
            isAdd = true;

            // The last button is left out because it is wired to IsGameOver below; listeners are
            // added on the first open only.
            for (int i = 0; i < btns.Length - 1; i++)
            {
                int temp = i;
                btns[temp].onClick.AddListener(() =>
                {
                    ClickBtn(temp);
                });
            }

            btns[btns.Length - 1].onClick.AddListener(IsGameOver);
            skipBtn.onClick.AddListener(OnClickSkipButton);

            exitBtn.onClick.AddListener(ClcikExit);
        }
    }

/// <summary>
/// 添加数
/// </summary>
/// <param name="index"></param>
    private void ClickBtn(int index)
    {
        // Input is capped at the code's length of eight digits; pressing buttons 1 then 2 gives
        // 12.
        if (phone.Length < currentIndex.Length)
        {
            phone += index;
            txt.text = phone;
        }
    }

    /// <summary>
    /// 直接删除
    /// </summary>
    private void ClcikExit()
    {
        if (phone.Length > 0)
        {
            phone = phone.Substring(0, phone.Length - 1);
            txt.text = phone;
        }
    }

    /// <summary>
    /// 判断是否完成
    /// </summary>
    private void IsGameOver()
    {
        if (currentIndex == phone)
        {
            aT_IssueTask_SHRX_SH.CompleteTask(Vector3.zero);
            CloseWindow();
        }
        else
        {
            // A wrong code is not cleared; the fail window's callback fails the whole task.
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                {
                    CloseWindow();
                    aT_IssueTask_SHRX_SH.TaskManualFail();
                },
                "", aT_IssueTask_SHRX_SH.achievementID);
        }

    }
    public void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10,
            HCUtils.ConvertToAbsoluteID(aT_IssueTask_SHRX_SH.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    void SeeAdCallBack(bool f)
    {
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            Z_Skip();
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

    void Z_Skip()
    {
        // Replaces any partial input with the full code, so IsGameOver takes the success path.
        phone = string.Empty;
        phone += currentIndex;
        txt.text = phone;
        IsGameOver();
        skipBtn.gameObject.Hide();
    }
}
