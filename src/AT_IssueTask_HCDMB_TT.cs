/*
 * Drives a collect-five-items task. The first click on the trigger element starts it, loads the
 * text pieces from config and shows a progress chat. Each collected item bumps one counter and
 * rebuilds that chat. SetStr splices the five counters, each as "n/1" in colour 8C1111, between
 * the six info pieces, and StrCutLine wraps the result.
 */
using UnityEngine;

public class AT_IssueTask_HCDMB_TT : AT_IssueTask
{
    private string[] info = new string[] { "过节了，准备要做五色糯米饭了，首先要染色，能帮我去找找紫蕃藤", "、黄花", "、枫叶", "、红蓝", "、糯米", "吗？" };
    private int zft, hh, fy, hl, lm;

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks clicks until the chat callback clears it.
        if (isChatAni)
            return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)) == true)
            {
                TriggerTask();
                // The config range must yield at least six strings, since SetStr reads info[0] to
                // info[5].
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1207, 1212).Item1;
                triggerEle.TriggerGame();
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, chatOffset: ChatOffset.mid); 
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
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
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        // Completion needs setCount above zero, so a task with no target never completes here.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    private void SetTaskInfo(int index)
    {
        // The element index picks the counter: 0 hh, 1 zft, 2 lm, 3 fy, 4 hl. Any other index
        // changes none of them.
        switch (index)
        {
            case 0:
                hh++;
                break;
            case 1:
                zft++;
                break;
            case 2:
                lm++;
                break;
            case 3:
                fy++;
                break;
            case 4:
                hl++;
                break;
        }
    }

    private void SetStr()
    {
        string p0 = HCUtils.AddRichColor($"{zft}" + "/" + "1", "8C1111");
        string p1 = HCUtils.AddRichColor($"{hh}" + "/" + "1", "8C1111");
        string p2 = HCUtils.AddRichColor($"{fy}" + "/" + "1", "8C1111");
        string p3 = HCUtils.AddRichColor($"{hl}" + "/" + "1", "8C1111");
        string p4 = HCUtils.AddRichColor($"{lm}" + "/" + "1", "8C1111");
        triggerChatStr = info[0] + p0 + info[1] + p1 + info[2] + p2 + info[3] + p3 + info[4] + p4 + info[5];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    private string StrCutLine(string _headStr)
    {
        // This is a bracket character class, so it matches any single character listed inside it,
        // not the whole tag.
        string regex = "[<color=\"#8C1111/>]";
        int length = 0;
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            stringBuilder.Append(_headStr[i]);
            // Only characters outside that class count toward line length, so in a coloured "0/1"
            // the '0' counts while '/' and '1' do not. After eight counted characters a newline is
            // added and the count restarts.
            if (!System.Text.RegularExpressions.Regex.IsMatch(_headStr[i].ToString(), regex))
            {
                length++;
                if (length != 0 && length % 8 == 0 && length != _headStr.Length - 1)
                {
                    length = 0;
                    stringBuilder.Append("\n");
                }
            }
        }
        return stringBuilder.ToString();
    }
}
