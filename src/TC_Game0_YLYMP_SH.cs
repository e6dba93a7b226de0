/*
 * Code-wheel puzzle: each button cycles through ten figure sprites, and the task completes once
 * every button shows its entry in currentIndex. Listeners are added only on the first open, and a
 * rewarded ad can set all wheels to the answer.
 */
using UnityEngine;
using UnityEngine.UI;

public class TC_Game0_YLYMP_SH : BaseGamePanel
{
    [Space(20)]
    public Sprite[] figureSpr;
    public Button[] btns;
    public AT_IssueTask_YLYMP_SH aT_IssueTask_YLYMP_SH;

    /// <summary>
    /// Target sprite index for each of the six buttons; btnIndex is compared with it position by
    /// position.
    /// </summary>
    int[] currentIndex = new int[] { 3, 7, 5, 2, 1, 2};
    int[] btnIndex;
    bool isOne;

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        if (!isOne)
        {
            isOne = true;

            btnIndex = new int[6];

            for (int i = 0; i < btns.Length; i++)
            {
                // Starts at -1, so the first click shows sprite 0; reaching a target of 3 takes
                // four clicks.
                btnIndex[i] = -1;
                int temp = i;
                btns[temp].onClick.AddListener(() =>
                {
                    ChangeFrgureBtn(temp);
                });
            }
        }
    }

    public void ChangeFrgureBtn(int index)
    {
        // Pre-increment, then wrap: 9 goes to 10 and back to 0, so figureSpr needs at least ten
        // sprites.
        if (++btnIndex[index] == 10)
        {
            btnIndex[index] = 0;
        }
       
        btns[index].image.sprite = figureSpr[btnIndex[index]];
        IsGameOver();
    }
    

    void IsGameOver()
    {
        for (int i = 0; i < btnIndex.Length; i++)
        {
            if (btnIndex[i] != currentIndex[i])
            {
                return;
            }
        }
        // Buttons are disabled so no further clicks change a solved code.
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = false;
        }
        aT_IssueTask_YLYMP_SH.CompleteTask(Vector3.zero);
        CloseWindow();
    }

    public void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10,
            HCUtils.ConvertToAbsoluteID(aT_IssueTask_YLYMP_SH.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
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

    private void Z_Skip()
    {

        for (int i = 0; i < btnIndex.Length; i++)
        {
            btnIndex[i] = currentIndex[i];

            btns[i].image.sprite = figureSpr[btnIndex[i]];
        }

        IsGameOver();
    }
}
