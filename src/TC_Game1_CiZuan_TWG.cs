/*
 * Runs a timed puzzle: while isRote is set, Update spins three transforms and counts a 25-second
 * timer down, shown with two digits. Each button click lifts its piece and records a count of at
 * most 4, and isGameOver checks the counts against correctOrder, read cyclically from the first
 * matching piece. A match stops the spin, disables the buttons, turns the small circle and zhuzi
 * into place and closes the panel, while MoveZuan moves the zuan pieces into the dong slots and
 * completes the task. Running out of time opens the fail and retry windows, and a watched ad fills
 * in the solution.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game1_CiZuan_TWG : BaseGamePanel
{
    private bool isActive;
    private bool isRote;

    public Text textTime;

    public Transform bigCircle;
    public Transform smallCircle;
    public Transform zhuzi;

    public Button[] btns;
    public Transform[] trans;
    public int[] count;
    public int[] correctOrder;
    public AT_IssueTask_JZ_TWG aT_IssueTask_JZ_TWG;

    public Transform[] dong;
    public Transform[] zuan;

    public Button skip;

    private bool isPlay;
    bool iosSkip;

    private float timer;

    private int startIndex;

    private float finishTime = 25;

    Quaternion endPos;

    private void Start()
    {
        // Replaces any inspector values with zeros, one count per button; trans is indexed with
        // the same indices in Click and Init.
        count = new int[btns.Length];
    }

    public void Click(int index)
    {
        // Each piece can be raised four times, 0.25 local units per click, so counts stay between
        // 0 and 4 and further clicks are ignored.
        if (count[index] < 4)
        {
            Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
            count[index]++;
            trans[index].Translate(new Vector3(0, 0.25f, 0), Space.Self);
            if (isGameOver())
            {
               HCUtils.TimeTween(2, MoveZuan, () => { });
            }
        }
    }

    public void Open_CiZuan()
    {
        Init();
    }

    private void Init()
    {
        // Runs only while inactive, so repeated opens don't reset a game in progress; GameAgain
        // clears the flag first to force a restart.
        if (isActive == false)
        {
            finishTime = 25;
             isActive = !isActive;
             isRote = true;
            for (int i = 0; i < count.Length; i++)
            {
                count[i] = 0;
                trans[i].localPosition = Vector3.zero;
            }
        }

    }

    private void Update()
    {
        if (isRote && !iosSkip)
        {
            bigCircle.Rotate(Vector3.back * 1f);
            smallCircle.Rotate(Vector3.forward * 0.25f);
            zhuzi.Rotate(Vector3.forward * 0.25f);

            endPos = bigCircle.localRotation;

            // The timer is set back to 0 rather than reduced by 1, so time past each second is
            // dropped. Example: from 25, the tick to 9 shows "09", and the tick that reaches 0
            // shows "00" and ends the game; whole-number steps keep the equality test exact.
            timer += Time.deltaTime;
            if (timer > 1)
            {
                timer = 0;
                finishTime--;
                if (finishTime < 10)
                {
                    textTime.text = "0" + finishTime.ToString();
                }
                else
                {
                    textTime.text = finishTime.ToString();
                }

                if (finishTime == 0)
                {
                    isRote = false;
                    // The fail window's callback opens the retry window, whose choices are
                    // GameAgain and CloseGame.
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() => { MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, 623, aT_IssueTask_JZ_TWG.achievementID); }, 624, aT_IssueTask_JZ_TWG.achievementID);
                }
            }
        }
    }
    private void GameAgain()
    {
        isActive = !isActive;
        Open_CiZuan();
    }

    private void CloseGame()
    {
        aT_IssueTask_JZ_TWG.TaskManualFail();
        CloseWindow();
    }
    /// <summary>
    /// Shrinks main with a back ease over 0.35 seconds, and only then hides the overlay and panel,
    /// runs closeAc, hides the first task element and tells the scene manager the game panel is
    /// closed.
    /// </summary>
    public override void CloseWindow()
    {
        if (obj_Close != null)
        {
            HCUtils.Hide(obj_Close);
        }

        main.transform.DOScale(0, 0.35f).SetEase(Ease.InBack).OnComplete(() =>
        {
            HCUtils.Hide(zhezhao);
            HCUtils.Hide(main);
            closeAc?.Invoke();
            this.aT_IssueTask_JZ_TWG.ATelements[0].gameObject.SetActive(false);
            MonoSingleton<LevelSceneMananger>.Instance.CloseGamePanel();
        });
    }
    private void MoveZuan()
    {
        for (int i = 0; i < zuan.Length; i++)
        {
            // CompleteTask runs when the first zuan tween completes, so it runs once.
            int k = i;
            // Each zuan moves and scales to its matching dong over 2 seconds, so dong needs at
            // least as many entries as zuan.
            zuan[i].DOMove(dong[i].position, 2).OnComplete(() =>
            {
                if (k == 0) aT_IssueTask_JZ_TWG.CompleteTask(Vector3.zero);
            });

            zuan[i].DOScale(dong[i].localScale, 2);
        }
    }


    /// <summary>
    /// Walks correctOrder against count from the piece FindStartIndex returns, wrapping to index 0
    /// past the end. Example: count {2,0,3,1} and correctOrder {3,1,2,0} start at index 2 and
    /// compare 3, 1, 2, 0 in turn, so the check passes. Only the first piece holding
    /// correctOrder[0] is tried as the start.
    /// </summary>
    private bool isGameOver()
    {
        int i = FindStartIndex();
        if (i == -1)
        {
            Debug.Log("失败");
            return false;
        }
        else
        {
            for (int j = 0; j < correctOrder.Length; j++)
            {
                if (count[i] == correctOrder[j])
                {
                    if (i < count.Length - 1)
                    {
                        i++;
                    }
                    else
                    {
                        i = 0;
                    }
                    continue;
                }

                else
                {
                    Debug.Log("失败");
                    return false;
                }
            }
        }
        isRote = false;

        Vector3 endPosition;
        // The z angle adds 45 degrees per step of startIndex + 1 to the big circle's Euler
        // magnitude, e.g. 90 for startIndex 1.
        endPosition = new Vector3(endPos.x, endPos.y, endPos.eulerAngles.magnitude + (startIndex + 1) * 45);

        Debug.Log("结束");

        for (int j = 0; j < btns.Length; j++)
        {
            btns[j].enabled = false;
        }
        smallCircle.DOLocalRotate(endPosition, 0.5f).SetEase(Ease.InQuad);
        // Only zhuzi's tween closes the window when it completes; both rotations last 0.5 seconds.
        zhuzi.DOLocalRotate(endPosition, 0.5f).SetEase(Ease.InQuad).OnComplete(() =>
        {
            CloseWindow();
        });

        return true;
    }

    public void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_JZ_TWG.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }

    void SeeAdCallBack(bool f)
    {
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            Skip();
        }
        else
        {
            // A failed ad restarts the rotation and countdown.
            isRote = true;
            Debug.Log("看广告失败，无法跳过");
        }
    }

    public void OnClickSkipButton()
    {
        SeeAd();
    }

    private void Skip()
    {
        HCUtils.Hide(skip.gameObject);
        isRote = false;
        // Writes correctOrder straight into count, so isGameOver starts at index 0 and passes. The
        // loop indexes count and trans by correctOrder's length, and lifts pieces 0.26 units per
        // step instead of the 0.25 a click uses.
        for (int i = 0; i < correctOrder.Length; i++)
        {
            int index = correctOrder[i];

            count[i] = 0;
            count[i] = index;
            trans[i].localPosition = Vector3.zero;
            trans[i].Translate(new Vector3(0, 0.26f * index, 0), Space.Self);
        }

        if (isGameOver())
        {
            HCUtils.TimeTween(2, MoveZuan, () => { });
        }
    }
    private int FindStartIndex()
    {
        // startIndex is stored for the end rotation in isGameOver; -1 means no piece holds the
        // first value of correctOrder.
        for (int i = 0; i < count.Length; i++)
        {
            if (count[i] == correctOrder[0])
            {
                startIndex = i;
                return i;
            }
        }
        
        return -1;

    }
}
