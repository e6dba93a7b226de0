/*
 * Runs a bead collection task that needs nine distinct item types and fails on the first repeated
 * type. Each task item carries a type. A first click on a type shows the bead child at type - 1
 * and counts toward the goal. A repeated type opens a fail window and then a retry window, which
 * either resets the game through InitGame or fails the task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskItem_LJJLH_MELSATOR : AT_TaskItem
{
    /// <summary>
    /// One-based type; bead_parent child type - 1 is shown for it.
    /// </summary>
    public int type;
}

public class AT_Issue_LJJLH_MELSATOR : AT_IssueTask
{
    public Transform bead_parent;

    List<int> collect_items;

    bool isOver;

    public override void InitTask()
    {
        // Sets up the trigger here instead of calling base.InitTask, with a fixed target of nine.
        finishElement.isInit = true;
        ChangeATElementState(true);
        setCount = 9;
        triggerEle.ElementContent.SetBoxState(true);
        triggerEle.InitTriggerState(finishElement, this);
        triggerEle.ElementContent.SetL_ClickAction(ClickTriggerEle);

        collect_items = new List<int>();
    }

    void InitGame()
    {
        for (int i = 0; i < bead_parent.childCount; i++)
        {
            HCUtils.Hide(bead_parent.GetChild(i));
        }

        // Resets the count, the items, the flag and the collected list, then pushes the zero count
        // to the collect box and the chat.
        nowCount = 0;
        InitATItem();
        isOver = false;
        collect_items.Clear();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
    }

    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);
            ATelements[i].InitControlAndID<AT_Issue_LJJLH_MELSATOR>(this);
            int temp = i;
            HCUtils.Show(ATelements[i].MainObj);
            ATelements[i].ElementContent.transform.localScale = new Vector3(1f, 1f, 1);
            ATelements[i].ElementContent.transform.localPosition = new Vector3(0, 0, 0);
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetClickState(true);
            ATelements[i].ElementContent.SprteR.color = new Color(1f, 1f, 1f, 1f);

            ATelements[i].ElementContent.SetL_ClickAction(() => ClickAchieveItem(temp));
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isOver)
            return;

        // Expects each element to be a TaskItem_LJJLH_MELSATOR; the type, not the element index,
        // decides what counts as a duplicate.
        TaskItem_LJJLH_MELSATOR item = ATelements[clickItemIndex] as TaskItem_LJJLH_MELSATOR;

        if (collect_items.IndexOf(item.type) < 0)
        {
            HCUtils.Show(bead_parent.GetChild(item.type - 1));
            base.ClickAchieveItem(clickItemIndex);
            collect_items.Add(item.type);

            // Nine distinct types complete the task, and isOver then blocks any later clicks.
            if (collect_items.Count >= 9)
            {
                isOver = true;
                CompleteTask(Vector3.zero);
            }
        }
        else
        {
            // isOver stays set while the windows are open, so no further item can be collected.
            isOver = true;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(delegate
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(delegate
                {
                    InitGame();
                }, delegate
                {
                    TaskManualFail();
                }, 2205);
            }, 2206, -1);
        }
    }
}
