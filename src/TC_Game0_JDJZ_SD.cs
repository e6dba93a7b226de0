/*
 * Swap puzzle: the player swaps boxes two at a time until every box stands on the slot matching
 * its array position. The first OpenGameWindow records the starting local positions as the solved
 * layout, then moves each box to a distinct random slot and stores that slot in box.index.
 * Z_ClickBox marks one box with the kuang frame, swaps it with the next box clicked, and then
 * checks for a win. A win, or a skip granted by a finished ad, plays the success window, whose
 * callback closes the panel and completes the task.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game0_JDJZ_SD : BaseGamePanel
{
    

    public AT_TaskBox_JDJZ_SD[] box;
    /// <summary>
    /// Solved layout, captured once in inspector order; pos[i] is the home slot of box i.
    /// </summary>
    private List<Vector3> pos = new List<Vector3>();
    /// <summary>
    /// Random permutation of 0..box.Length-1; index[i] is the slot assigned to box i.
    /// </summary>
    private List<int> index = new List<int>();

    /// <summary>
    /// Guards the one-time setup, so reopening the panel keeps the current shuffle and does not
    /// append to pos or index again.
    /// </summary>
    private bool isOne;

    [HideInInspector]
    public AT_IssueTask_JDJZ_SD aT_IssueTask_JDJZ_SD;
    

    public Transform kuang;

    private AT_TaskBox_JDJZ_SD lastBox;

    /// <summary>
    /// 点击箱子
    /// </summary>
    public void Z_ClickBox(AT_TaskBox_JDJZ_SD thisBox)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        if (lastBox==null)
        {
           
            lastBox = thisBox;
            kuang.position = lastBox.transform.position;
            HCUtils.Show(kuang.gameObject);
        }
        else
        {
            // Clicking the selected box a second time deselects it without a swap.
            if (lastBox == thisBox)
            {
                HCUtils.Hide(kuang.gameObject);
                lastBox = null;
                return;
            }

            // The slot number and the position are swapped together, so index always names the
            // slot a box occupies.
            int thatIndex = lastBox.index;
            lastBox.index = thisBox.index;
            thisBox.index = thatIndex;
            HCUtils.Hide(kuang.gameObject);
            var pos = lastBox.transform.position;
            lastBox.transform.position = thisBox.transform.position;
            thisBox.transform.position = pos;
            lastBox = null;
            IsGemeOver();
        }



    }


    public override void OpenGameWindow(System.Action action)
    {
        if (!isOne)
        {
            isOne = true;
            //初始化
            for (int i = 0; i < box.Length; i++)
            {
                int tempI = i;
                box[tempI].SetL_ClickAction(() =>
                {
                    Z_ClickBox(box[tempI]);
                });
                //记录初始位置
                pos.Add(box[i].transform.localPosition);
            }


            //计算打乱图片
            int count = 0;
            // Draws until every value 0..Length-1 appears once, rejecting repeats; e.g. with 3
            // boxes the draws 2, 2, 0, 1 give index [2, 0, 1].
            while (count < box.Length)
            {
                int ramd = Random.Range(0, box.Length);
                if (!index.Contains(ramd))
                {
                    index.Add(ramd);
                    count++;
                }
            }


            //重新排布
            for (int i = 0; i < box.Length; i++)
            {

                box[i].transform.localPosition = pos[index[i]];
                box[i].index = index[i];
            }




        }

        HCUtils.Show(skip.gameObject);
        base.OpenGameWindow(action);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        HCUtils.Hide(skip.gameObject);
    }


    private void IsGemeOver()
    {
        bool isOver = true;
        for (int i = 0; i < box.Length; i++)
        {
            // The first box whose slot differs from its array position ends the check.
            if (box[i].index != i)
            {
                isOver = false;
                return;
            }
        }
        if (isOver)
        {
            for (int i = 0; i < box.Length; i++)
            {
                box[i].SetBoxState(false);
            }
            //播胜利动效，1s后触发CompleteTask功能
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() => {
                CloseWindow();
                aT_IssueTask_JDJZ_SD.CompleteTask();
            });
        }
    }
    public Button skip;

    private void SeeAd()
    {
        // SeeAdCallBack receives whether the ad finished; the id passed is built from the task's
        // achievement id and the current level id.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_JDJZ_SD.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }
    /// <summary>
    /// 看广告回调
    /// </summary>
    /// <param name="f"></param>
    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            //看完广告进行跳过操作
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
    /// 跳过游戏
    /// </summary>
    private void SkipGame()
    {
        for (int i = 0; i < box.Length; i++)
        {

            // A skip puts each box back on its home slot and disables its clicks; box.index keeps
            // its shuffled value.
            box[i].transform.localPosition = pos[i];
            box[i].SetBoxState(false);
        }
        //播胜利动效，1s后触发CompleteTask功能
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() => {
            CloseWindow();
            aT_IssueTask_JDJZ_SD.CompleteTask();
        });
        HCUtils.Hide(skip.gameObject);
    }

   
}
