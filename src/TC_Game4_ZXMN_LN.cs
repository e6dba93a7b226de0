/*
 * Runs a color-order puzzle. CreateAnswer picks one of three bird outlines at random, together
 * with a fixed list of three color indices. ShowTips pulses the outline's next empty part, and
 * Z_ClickBtn paints that part with the clicked button's color and records the button's index.
 * After the third click, IsGameOver compares the recorded indices with the answer in order. The
 * setup runs only on the first open, so reopening keeps the same answer and progress. A skip after
 * a rewarded ad paints the correct colors and completes the task.
 */
using cfg.Achievement;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 找鸟
/// </summary>
public class TC_Game4_ZXMN_LN : BaseGamePanel
{
    [Space(20)]
    public AT_IssueTask_ZXMN_LN aT_IssueTask_ZXMN_LN;
    public Button[] btns;
    public Color[] colors;

    public Image[] one;
    public Image[] two;
    public Image[] there;

    public GameObject[] bird;  //控制死掉的小鸟。
    public Transform[] path;  //运动的路径

    /// <summary>
    /// These values are button indices and are also used to index colors, so colors needs at least
    /// six entries to cover the value 5.
    /// </summary>
    private List<int> answer = new List<int>();  //标准答案!
    private List<int> clickIndex = new List<int>();   //我所点击的选项

    /// <summary>
    /// This value selects whether one, two or there is painted, and it equals the random pick made
    /// in CreateAnswer.
    /// </summary>
    private int outlineIndex;   //位置的值
    /// <summary>
    /// Marks the part to fill next, from 0 to 2.
    /// </summary>
    private int colorIndex;    //颜色数组下标值
    private Sequence seq;      //动画组合
    private bool isLoop; //循环状态

    private bool createAnswer;
    //成为一个答案方法 随机一个答案 每点击一次 对比下标 添加对应的颜色 最终对比答案 
    private void CreateAnswer()
    {
        // The int overload excludes 3, so the result is 0, 1 or 2. The same value selects the
        // answer, the bird that is shown and the outline.
        int index = Random.Range(0, 3);

        switch (index)
        {
            case 0:
                answer.Add(0);
                answer.Add(1);
                answer.Add(5);
                break;

            case 1:
                answer.Add(3);
                answer.Add(1);
                answer.Add(4);
                break;

            case 2:
                answer.Add(1);
                answer.Add(4);
                answer.Add(3);
                break;
        }

        bird[index].Show();
        outlineIndex = index;
        createAnswer = true;
    }
    private void BtnAddAction()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            // The copy is needed because the for variable is shared across iterations, so
            // capturing i would pass btns.Length to every listener.
            int tempIndex = i;

            btns[tempIndex].onClick.AddListener(() =>
            {
                Z_ClickBtn(tempIndex);
            });
        }
    }

    private void FlyAnim()
    {

    }

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        // This guard stops the listeners from being added twice and the answer from being redrawn
        // when the panel reopens.
        if (!createAnswer)
        {
            CreateAnswer();
            BtnAddAction();
            FlyAnim();
            obj_Close.Hide();
        }
        // Runs on every open and restarts the pulse on the current part.
        ShowTips();
    }

    private void ShowTips()
    {
        switch (outlineIndex)
        {
            case 0:
                // The zero-duration fade hides the part at once. The pulse then rises to 0.3 alpha
                // over one second and falls back, repeating until DOKill.
                one[colorIndex].DOFade(0, 0);
                one[colorIndex].DOFade(0.3f, 1).SetLoops(-1, LoopType.Yoyo);
                break;

            case 1:
                two[colorIndex].DOFade(0, 0);
                two[colorIndex].DOFade(0.3f, 1).SetLoops(-1, LoopType.Yoyo);
                break;

            case 2:
                there[colorIndex].DOFade(0, 0);
                there[colorIndex].DOFade(0.3f, 1).SetLoops(-1, LoopType.Yoyo);
                break;
        }
    }

    private void Z_ClickBtn(int index)
    {
        switch (outlineIndex)
        {
            case 0:
                // The clicked color is written directly, and DOKill stops the looping pulse on
                // this part.
                one[colorIndex].color = colors[index];
                one[colorIndex].DOFade(1, 0);
                one[colorIndex].DOKill();
                break;

            case 1:
                two[colorIndex].color = colors[index];
                two[colorIndex].DOFade(1, 0);
                two[colorIndex].DOKill();
                break;

            case 2:
                there[colorIndex].color = colors[index];
                there[colorIndex].DOFade(1, 0);
                there[colorIndex].DOKill();
                break;
        }

        // The first two clicks move the pulse on to the next part. The third click brings
        // colorIndex to 3, which leads to grading.
        colorIndex++;
        clickIndex.Add(index);

        if (colorIndex >= 3)
        {
            //设置下标，防止第二次进入时越界访问
            colorIndex = 2;
            IsGameOver();
        }
        else
        {
            ShowTips();
        }
    }

    private void IsGameOver()
    {
        seq.Kill();
        seq = null;
        for (int i = 0; i < btns.Length; i++)
        {
            // Disabling the Button components ends input for the round.
            btns[i].enabled = false;
        }
        aT_IssueTask_ZXMN_LN.ATelements[0].ElementContent.SetBoxState(false);
        // The answer is compared position by position. A wrong index anywhere closes the panel and
        // fails the task, with no retry offered.
        for (int i = 0; i < answer.Count; i++)
        {
            if (answer[i] != clickIndex[i])
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                {
                    CloseWindow();
                    aT_IssueTask_ZXMN_LN.TaskManualFail();
                }, 2511, -1);
                return;
            }
        }

        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            aT_IssueTask_ZXMN_LN.CompleteTask(Vector3.zero);
        });
    }

    private void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, ADMgr.ADLogPos.RewardAD, HCUtils.ConvertToAbsoluteID(aT_IssueTask_ZXMN_LN.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            SkipGame();
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }
    /// <summary>
    /// 按钮 点击后跳过玩法
    /// </summary>
    public void OnClickSkipButton()
    {
        SeeAd();
    }
    private void SkipGame()
    {
        seq.Kill();
        seq = null;
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = false;
        }
        aT_IssueTask_ZXMN_LN.ATelements[0].ElementContent.SetBoxState(false);
        // Each case paints the same color indices as the matching answer in CreateAnswer; for
        // example, case 1 uses 3, 1 and 4.
        switch (outlineIndex)
        {
            case 0:
                one[0].color = colors[0];
                one[1].color = colors[1];
                one[2].color = colors[5];
                one[0].DOFade(1, 0);
                one[1].DOFade(1, 0);
                one[2].DOFade(1, 0);

                //关闭动画
                one[0].DOKill();
                one[1].DOKill();
                one[2].DOKill();
                break;

            case 1:
                two[0].color = colors[3];
                two[1].color = colors[1];
                two[2].color = colors[4];
                two[0].DOFade(1, 0);
                two[1].DOFade(1, 0);
                two[2].DOFade(1, 0);

                //关闭动画
                two[0].DOKill();
                two[1].DOKill();
                two[2].DOKill();
                break;

            case 2:
                there[0].color = colors[1];
                there[1].color = colors[4];
                there[2].color = colors[3];
                there[0].DOFade(1, 0);
                there[1].DOFade(1, 0);
                there[2].DOFade(1, 0);

                //关闭动画
                there[0].DOKill();
                there[1].DOKill();
                there[2].DOKill();
                break;
        }

        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            aT_IssueTask_ZXMN_LN.CompleteTask(Vector3.zero);
        });

    }
}
