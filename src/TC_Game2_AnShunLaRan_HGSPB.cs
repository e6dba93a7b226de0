/*
 * Runs a panel game in which items are sent one at a time, from the last content child down to the
 * first, to one of three targets. The select button marks the current item, and a target button
 * then checks the item's index against that target's list. A right answer moves the item onto its
 * matching hole in content1 and hides the hole. A wrong answer opens a fail window, followed by a
 * retry that resets all items or a give-up that fails the task. A watched ad places every item at
 * once and completes the task.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game2_AnShunLaRan_HGSPB : BaseGamePanel
{
    public Button selete_btn, target_btn1, target_btn2, target_btn3;
    public Transform content, content1;
    public Transform phone, skip_button;

    /// <summary>
    /// Item indices that each target accepts, compared against select_idx.
    /// </summary>
    public List<int> targets1, targets2, targets3;

    int select_idx;

    bool isOver;

    AT_IssueTask_ASLR_HGSPB taskComp;
    /// <summary>
    /// Must be called before the panel is used, because later code reads taskComp.
    /// </summary>
    public void InitGame(AT_IssueTask_ASLR_HGSPB comp)
    {
        taskComp = comp;
    }
    public override void InitPanel()
    {
        // Shown every time the panel opens; the listener setup below runs only once.
        HCUtils.Show(skip_button);

        if (isInit) return;
        isInit = true;

        // With four items, select_idx starts at 3.
        select_idx = content.childCount - 1;

        selete_btn.onClick.AddListener(() =>
        {
            if (select_idx < 0) return;
            SeleteItem();
        });

        target_btn1.onClick.AddListener(() =>
        {
            MoveToTarget(1);
        });
        target_btn2.onClick.AddListener(() =>
        {
            MoveToTarget(2);
        });
        target_btn3.onClick.AddListener(() =>
        {
            MoveToTarget(3);
        });
    }

    bool isSeleted;

    void SeleteItem()
    {
        if (isOver)
            return;

        isSeleted = true;
        content.GetChild(select_idx).localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    private void MoveToTarget(int targetNum)
    {
        if (isOver)
            return;

        // A target click counts only after the select button has marked an item.
        if (!isSeleted)
            return;

        isSeleted = false;

        Transform t = content.GetChild(select_idx);
        t.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        bool isRight = false;
        if (targetNum == 1)
        {
            if (targets1.IndexOf(select_idx) >= 0)
            {
                isRight = true;
            }
        }
        else if(targetNum == 2)
        {
            if (targets2.IndexOf(select_idx) >= 0)
            {
                isRight = true;
            }
        }
        else if(targetNum == 3)
        {
            if (targets3.IndexOf(select_idx) >= 0)
            {
                isRight = true;
            }
        }

        if (isRight)
        {
            HCUtils.Hide(content1.GetChild(select_idx));
            // content and content1 children pair by index, so item i goes to hole i.
            t.localPosition = content1.GetChild(select_idx).localPosition;
            select_idx--;

            if (select_idx < 0)
            {
                HCUtils.Show(phone);
            }
        }
        else
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(delegate
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(delegate
                {
                    for (int i = 0; i < content.childCount; i++)
                    {
                        // Every item returns to the same start point and all holes reappear.
                        content.GetChild(i).localPosition = new Vector3(-214, -39, 0);
                        select_idx = content.childCount - 1;
                        HCUtils.Show(content1.GetChild(i));
                    }

                }, delegate
                {
                    // Giving up fails the task and sets isOver, so later clicks are ignored.
                    taskComp.TaskManualFail();
                    taskComp.gameOver();
                    isOver = true;
                }, 912, taskComp.achievementID);
            }, 913, taskComp.achievementID);
        }
    }

    public void OnClickSkipButton()
    {
        // SeeAdCallBack receives the ad's result flag and acts only on true.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }

    void SeeAdCallBack(bool f)
    {
        if (f)
        {
            AutoFindHole();

            HCUtils.Hide(skip_button);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                taskComp.CompleteTask(content.position);
            }, taskComp.achievementID);
        }
    }

    void AutoFindHole()
    {
        // Loops over the holes, so content needs at least as many children as content1.
        for (int i = 0; i < content1.childCount; i++)
        {
            HCUtils.Hide(content1.GetChild(i));
            content.GetChild(i).localPosition = content1.GetChild(i).localPosition;
        }
    }

}
