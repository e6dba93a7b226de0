/*
 * Runs the chest-code mini-game. Each dial's tap adds one modulo 10 to nowNums and shows the new
 * digit. After every tap, all dials are compared with password, so the chest opens on the first
 * tap that makes the whole code match. Opening locks the dials, hides skip and, from the success
 * window's callback, closes the panel and opens the chest through the task. A successful skip ad
 * writes the code into the dials and takes the same opening path.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宝箱密码玩法: each dial turns 0-9 on a tap; when every dial shows the code written on the banner
/// the chest opens and the task completes.
/// </summary>
public class TC_Game2_TSC_DALSAVEX : BaseGamePanel
{
    [Space(20)]
    public Button[] numButtons;
    public Text[] numTexts;
    [Header("密码")]
    public int[] password;
    [Space(10)]
    public AT_IssueTask_TSC_DALSAVEX aT_IssueTask_TSC_DALSAVEX;
    public Button skipButton;
    [HideInInspector]
    public bool isInOpen;
    private int[] nowNums;

    void Start()
    {
        // Z_ClickNum indexes password and numTexts by the same positions, so both need at least as
        // many entries as numButtons.
        nowNums = new int[numButtons.Length];
        for (int i = 0; i < numButtons.Length; i++)
        {
            int index = i;
            numTexts[i].text = "0";
            numButtons[i].onClick.AddListener(() => { Z_ClickNum(index); });
        }
    }

    public void Z_ClickNum(int index)
    {
        // Wraps 9 back to 0: a dial showing 9 shows 0 after the tap.
        nowNums[index] = (nowNums[index] + 1) % 10;
        numTexts[index].text = nowNums[index].ToString();
        // Any mismatch returns early; reaching the end of the loop means every dial matches.
        for (int i = 0; i < nowNums.Length; i++)
        {
            if (nowNums[i] != password[i])
            {
                return;
            }
        }
        OpenBaoXiang();
    }

    void OpenBaoXiang()
    {
        for (int i = 0; i < numButtons.Length; i++)
        {
            // Locked so that further taps can't change the code once it has matched.
            numButtons[i].interactable = false;
        }
        if (skipButton.gameObject.activeSelf)
        {
            skipButton.gameObject.Hide();
        }
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            aT_IssueTask_TSC_DALSAVEX.OpenBaoXiang();
        }, aT_IssueTask_TSC_DALSAVEX.achievementID);
    }

    public override void OpenGameWindow(System.Action action)
    {
        isInOpen = true;
        base.OpenGameWindow(action);
        // Skip appears 0.35 s after every opening, with no check of the task's state.
        HCUtils.TimeTween(0.35f, null, () =>
        {
            skipButton.gameObject.Show();
        });
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        isInOpen = false;
        if (skipButton.gameObject.activeSelf)
        {
            skipButton.gameObject.Hide();
        }
    }

    public void OnClickSkipButton()
    {
        // The ad's result comes back as a bool to SeeAdCallBack.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, aT_IssueTask_TSC_DALSAVEX.achievementID.ConvertToAbsoluteID(MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f == true)
        {
            // Loops over numTexts while writing nowNums and reading password at the same index, so
            // both need at least numTexts.Length entries.
            for (int i = 0; i < numTexts.Length; i++)
            {
                nowNums[i] = password[i];
                numTexts[i].text = password[i].ToString();
            }
            OpenBaoXiang();
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }
}
