/*
 * Runs a find-the-tools task. Clicking the trigger element starts it and shows a bubble that lists
 * three tool groups, each with a found/needed counter. Each collected item raises one group's
 * counter, rebuilds the text and refreshes the bubble. SetStr assembles the text from the info
 * fragments and the colored counters, then StrCutLine inserts line breaks. The task completes when
 * nowCount reaches setCount.
 */
using LTA.Lesson.ChapterGame;
using Spine.Unity;
using UnityEngine;
using System.Text;
using System.Text.RegularExpressions;

public class AT_IssueTask_HASD_YCL : AT_IssueTask
{
    private int zaozi;
    private int chuizi;
    private int qianzi;

    /// <summary>
    /// Fragments placed around the three counters; they are replaced by configured texts when the
    /// task is triggered.
    /// </summary>
    private string[] info = new string[4] { "工具不见了能帮我找找吗？凿子", "、锤子", "、钎子", "。" };

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks re-entry while a bubble animates; the callbacks passed to ShowChat and
        // ReShowChat clear it.
        if (isChatAni) return;

        isChatAni = true;

        if (isTaskTrigger == false)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                info= MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(800, 803).Item1;
                TriggerTask();
                triggerEle.TriggerGame();
                // SetStr must run before ShowChat because it fills triggerChatStr, which ShowChat
                // displays.
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, false, ChatOffset.mid);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
            
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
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
        chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
        if (isEleShowEffect)
            ATelements[clickItemIndex].ShowEffect();

        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    /// <summary>
    /// Maps the item index to a group: 0–1 go to the first group (needs 2), 2–4 to the second
    /// (needs 3), and 5 and up to the third (needs 2). For example, index 3 raises chuizi.
    /// </summary>
    private void SetTaskInfo(int index)
    {
        if (index < 2)
        {
            zaozi++;
        }
        else if (index < 5)
            chuizi++;
        else
            qianzi++;
    }

    private void SetStr()
    {
        // Each counter reads found/needed, for example 1/2, and is wrapped in the dark red
        // rich-text color.
        string str1 = HCUtils.AddRichColor(zaozi + "/" + 2, "8C1111");
        string str2 = HCUtils.AddRichColor(chuizi + "/" + 3, "8C1111");
        string str3 = HCUtils.AddRichColor(qianzi + "/" + 2, "8C1111");
        triggerChatStr = info[0] + str1 + info[1] + str2 + info[2] + str3 + info[3];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    /// <summary>
    /// Appends a line break after every 10 counted characters. Each character is tested alone
    /// against the bracketed set, so any character in that set, including those of the color
    /// markup, is not counted. For example, 25 characters outside the set get breaks after the 10th
    /// and the 20th. The count resets at each break and so never exceeds 10, which means the length
    /// check only suppresses a break when the whole string is 11 characters long.
    /// </summary>
    private string StrCutLine(string _headStr)
    {
        string _richtStr = "[<color=\"#8C1111/>]";//匹配字符串里的颜色标签
        int _intCount = 0;//记录字符串里有效字符长度
        StringBuilder _outPutStr = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            _outPutStr.Append(_headStr[i]);//将之前的字符添加到输出字符串中
            if (!Regex.IsMatch(_headStr[i].ToString(), _richtStr))//判断是否为颜色标签
            {
                _intCount++;
                if (_intCount != 0 && _intCount % 10 == 0 && _intCount != _headStr.Length - 1)
                {
                    _intCount = 0;
                    _outPutStr.Append("\n");
                }
            }
        }
        return _outPutStr.ToString();
    }
}
