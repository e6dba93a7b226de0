/*
 * Places collected items at fixed spots in the scene, where they speak a line only when their
 * partner item (the index four away) has not been placed yet. Each element's starting chat text is
 * captured in InitATItem and restored on both completion and timeout.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_MXDB_NX : AT_IssueTask
{
    #region Override
    [Space(20)]
    public Transform[] pos;

    /// <summary>
    /// Sized for at most eight elements. InitATItem indexes it by ATelements.Count, so that list
    /// must not hold more.
    /// </summary>
    private string[] startChat = new string[8];
    protected override void InitATItem()
    {
        base.InitATItem();
        for (int i = 0; i < ATelements.Count; i++)
        {
            startChat[i] = ATelements[i].chatStr;
        }
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].Init_Chat(0, true, startChat[i]);
        }
    }
    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].Init_Chat(0, true, startChat[i]);
        }
    }
    #endregion

    /// <summary>
    /// Indices whose move-down has finished, checked to pair item i with item i-4 or i+4.
    /// </summary>
    List<int> alredyClickIndex = new List<int>();
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, true, () =>
        {
            ATelements[clickItemIndex].TaskMoveDown(pos[clickItemIndex].position, () =>
            {
                ATelements[clickItemIndex].ElementContent.SetBoxState(true);
                alredyClickIndex.Add(clickItemIndex);
                // Placing 6 when 2 is already down fails this test, so 6 gets an empty chat.
                // Placing 2 first with neither 6 nor -2 present shows config text 1614 and plays
                // it.
                if (!alredyClickIndex.Contains(clickItemIndex - 4) && !alredyClickIndex.Contains(clickItemIndex + 4))
                {
                    ATelements[clickItemIndex].Init_Chat(0, true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1614).Item1);
                    ATelements[clickItemIndex].ClickChat();
                }
                else
                {
                    ATelements[clickItemIndex].Init_Chat(false, "");
                }

                if (clickItemIndex == 5)
                {
                    // An alpha of 1/255 leaves item 5 practically invisible once it has landed.
                    ATelements[clickItemIndex].ElementContent.SprteR.color = new Color(255f, 255f, 255f, 0.003921569f);
                }

                ATelements[clickItemIndex].isShowTipsEffect = false;
            });
        });
        if (isEleShowEffect)
            ATelements[clickItemIndex].ShowEffect();

        // Runs right away, not in the tween callback, so the task can complete while the last item
        // is still moving.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }
}
