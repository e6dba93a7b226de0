/*
 * A six-piece swap puzzle for AT_IssueTask_MDC_DALSAVEX. If achievement 8 is not complete, the
 * level handler records each piece's layout position as its solved slot and shuffles the pieces;
 * the buttons stay disabled until StartGame. Two clicks swap two pieces, and once all six sit in
 * their solved slots the task completes. The skip button plays an ad and, on success, solves the
 * puzzle and completes the task through a success window.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game0_GJT_DALSAVEX : BaseGamePanel
{
    [Space(20)]
    public ElementContent elementContent_guanjingtai;
    public Transform[] sixTran;
    public Button[] sixButtons;
    /// <summary>
    /// Solved slot of each piece, filled by InitGame. Its fixed length of 6 means sixTran needs at
    /// least six entries.
    /// </summary>
    private Vector3[] sixPos = new Vector3[6];
    [Space(10)]
    public AT_IssueTask_MDC_DALSAVEX aT_IssueTask_MDC_DALSAVEX;
    public Button skipButton;
    #region 游戏
    /// <summary>
    /// Set after the first click of a pair; alreadyOnCheckedIndex then holds the piece that the
    /// second click swaps with.
    /// </summary>
    private bool alreadyOneOnChecked;
    private int alreadyOnCheckedIndex;
    #endregion
    // Start is called before the first frame update
    void Start()
    {
        elementContent_guanjingtai.AddL_ClickAction(()=> 
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        });
        for (int i =0;i<sixButtons.Length;i++)
        {
            sixButtons[i].interactable = false;
        }
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() =>
        {
            bool[] bools = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo();
            if (bools[8] == false)
            {
                InitGame();
            }
          });
    }

  
    void InitGame()
    {
        for(int i=0;i<sixPos.Length;i++)
        {
            sixPos[i] = sixTran[i].localPosition;
        }
        // Each slot swaps with a random slot anywhere in the array. This always leaves a
        // permutation but can leave the pieces solved; for example, tempUni {2,0,1,3,4,5} puts
        // piece 0 on slot 2.
        int[] tempUni = new int[] { 0, 1, 2, 3, 4, 5 };
        int temp;
        for (int i=0;i<tempUni.Length;i++)
        {
            int randomInt = Random.Range(0, tempUni.Length);
            temp = tempUni[randomInt];
            tempUni[randomInt] = tempUni[i];
            tempUni[i] = temp;
        }

        for(int i=0;i<sixTran.Length;i++)
        {
            sixTran[i].localPosition = sixPos[tempUni[i]];
        }

    }

    public void Z_ClickPanZi(int index)
    {
        if (!alreadyOneOnChecked)
        {
            // The first click enlarges the piece to 1.3. The second click shrinks it to 1.05 and
            // trades positions, so clicking the same piece twice just deselects it.
            alreadyOneOnChecked = true;
            sixTran[index].localScale = Vector2.one * 1.3f;
            alreadyOnCheckedIndex = index;
        }
        else
        {
            alreadyOneOnChecked = false;
            sixTran[alreadyOnCheckedIndex].localScale = Vector2.one * 1.05f;
            Vector3 temp = sixTran[alreadyOnCheckedIndex].localPosition;
            sixTran[alreadyOnCheckedIndex].localPosition = sixTran[index].localPosition;
            sixTran[index].localPosition = temp;
        }
        // Runs after every click, including a selecting click, and compares each piece against its
        // sixPos slot.
        int rightCount = 0;
        for(int i=0;i<sixTran.Length;i++)
        {
            if (sixTran[i].localPosition == sixPos[i])
            {
                rightCount++;
            }
        }

        if (rightCount == 6)
        {
            for (int i = 0; i < sixButtons.Length; i++)
            {
                sixButtons[i].interactable = false;
            }
            aT_IssueTask_MDC_DALSAVEX.CompleteTask(Vector3.zero);
            if (skipButton.gameObject.activeSelf)
            {
                skipButton.gameObject.Hide();
            }
        }
    }

    public void StartGame()
    {
        for(int i = 0; i< sixButtons.Length; i++)
        {
            sixButtons[i].interactable = true;
        }
        skipButton.gameObject.Show();
    }

    /// <summary>
    /// Shows the skip button after 0.35 seconds, but only while the task is triggered, so opening
    /// the panel before or after the task does not offer it.
    /// </summary>
    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        if (aT_IssueTask_MDC_DALSAVEX.isTrrggerTask)
        {
            HCUtils.TimeTween(0.35f, null, ()=> 
            {
                skipButton.gameObject.Show();
            });
        }
    }
    public override void CloseWindow()
    {
        base.CloseWindow();
        if (skipButton.gameObject.activeSelf)
        {
            skipButton.gameObject.Hide();
        }
    }

    private void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, aT_IssueTask_MDC_DALSAVEX.achievementID.ConvertToAbsoluteID(MonoSingleton<LevelSceneMananger>.Instance.levelID,true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f == true)
        {
          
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
    /// Gives the same end state as a solve, but CompleteTask runs from the success window's
    /// callback rather than at once.
    /// </summary>
    private void SkipGame()
    {
        if (skipButton.gameObject.activeSelf)
        {
            skipButton.gameObject.Hide();
        }
        for (int i = 0; i < sixButtons.Length; i++)
        {
            sixButtons[i].interactable = false;
        }

        for (int i = 0; i < sixTran.Length; i++)
        {
            sixTran[i].localPosition = sixPos[i];
        }

        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(()=> {
          
            aT_IssueTask_MDC_DALSAVEX.CompleteTask(Vector3.zero);

        }, aT_IssueTask_MDC_DALSAVEX.achievementID);
    }

}
