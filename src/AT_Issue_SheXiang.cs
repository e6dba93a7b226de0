/*
 * Tracks a counting task for two kinds of item, where indices below 5 count toward the first tally
 * (out of 5) and the rest toward the second (out of 3). Once the collect box accepts the trigger,
 * the text pieces are loaded from config. Every found item then updates a tally, rebuilds the chat
 * line through SetStr and StrCutLine, and completes the task when nowCount reaches a non-zero
 * setCount.
 */
using DG.Tweening;
using HC.Frame.Mgr;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
//麝香
using static Utils_0213;

public class AT_Issue_SheXiang: AT_IssueTask
{
    /// <summary>
    /// Default text pieces; SetStr needs at least two, and they are replaced from config entries
    /// 1701 to 1702 when the task is triggered.
    /// </summary>
    private string[] info = new string[]
    {
        "麝香是很名贵的药材，马麝和林麝在这这儿能找到，别伤害它们。马麝","、林麝"
    };
    int ms = 0, ls = 0;

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks clicks while a chat is animating; the chat's end callback clears it.
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;
        if (!isTaskTrigger)
        {
            // The collect box decides whether the task may start; the chat is shown and InitATItem
            // runs only when it accepts.
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                info=MonoSingleton<CFGMananger>.Instance.GetDynamicText(1701,1702).Item1;

                TriggerTask();
                triggerEle.TriggerGame();
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                });
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            // Once triggered, a click only shows the existing chat again.
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero,false);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        // A zero setCount never completes the task here.
        if ((nowCount == setCount) && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    void SetTaskInfo(int index)
    {
        //5只马麝
        if (index < 5)
        {
            ms++;
        }
        //3只林麝
        else
        {
            ls++;
        }
    }


    void SetStr()
    {
        // Tallies are shown against fixed totals, e.g. 2/5 and 0/3, each wrapped by
        // HCUtils.AddRichColor.
        string str1 = HCUtils.AddRichColor((ms) + "/" + (5), "8C1111");
        string str2 = HCUtils.AddRichColor((ls) + "/" + (3), "8C1111");
        triggerChatStr = info[0] + str1 + info[1] + str2;
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    string StrCutLine(string _headStr)
    {
        // A character class, so any single character from <, c, o, l, r, =, ", #, 8, C, 1, / and >
        // is not counted, including the digits 1 and 8 in ordinary text.
        const string expression = @"[<color=""#8C1111/>]";
        int cnt = 0;
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            builder.Append(_headStr[i]);

            // Every other character is counted, and a newline follows each eighth counted one;
            // e.g. a long line gets a break after counted characters 8, 16 and so on.
            if (!Regex.IsMatch(_headStr[i].ToString(), expression))
            {
                cnt++;
                if (cnt != 0 && cnt % 8 == 0 && cnt != _headStr.Length - 1)
                {
                    cnt = 0;
                    builder.Append("\n");
                }
            }
        }
        return builder.ToString();
    }
}
