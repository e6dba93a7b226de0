/*
 * Runs a find-the-items task in which three items are each needed once. Triggering it loads the
 * text fragments and shows a bubble with found/needed counters. Every collected item increments
 * its own counter, rebuilds the text and refreshes the bubble, with StrCutLine wrapping the lines.
 * The task completes when nowCount reaches setCount.
 */
using LTA.Lesson.ChapterGame;
using UnityEngine;


public class AT_IssueTask_LCY_YCL : AT_IssueTask
{
    private string[] info = new string[4] { "文房四宝，还差宣纸", "、毛笔", "、黑墨", "三宝。" };
    /// <summary>
    /// Found count per item element, by the element's index; SetStr reads slots 0–2, so at least
    /// three elements are needed.
    /// </summary>
    private int[] item;
    public override void Awake()
    {
        base.Awake();
        // Sized after base.Awake so it matches ATelements.
        item = new int[ATelements.Count];
    }
    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;

        isChatAni = true;

        if (isTaskTrigger == false)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                // Replaces the fragments with configured text before SetStr builds the first
                // bubble.
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(829, 832).Item1;
                TriggerTask();
                triggerEle.TriggerGame();
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                // The bubble is shown only after SetStr has filled triggerChatStr; isChatAni is
                // cleared when it finishes.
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

        // Completion is checked only after the counter and bubble text have been updated for this
        // click.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    /// <summary>
    /// Counts by element index; for example, clicking element 2 raises the third counter.
    /// </summary>
    private void SetTaskInfo(int index)
    {
        item[index]++;
    }

    private void SetStr()
    {
        // Each counter reads found/1, so 0/1 before collecting and 1/1 after.
        string str1 = HCUtils.AddRichColor(item[0] + "/" + 1, "8C1111");
        string str2 = HCUtils.AddRichColor(item[1] + "/" + 1, "8C1111");
        string str3 = HCUtils.AddRichColor(item[2] + "/" + 1, "8C1111");
        triggerChatStr = info[0] + str1 + info[1] + str2 + info[2] + str3 + info[3];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    /// <summary>
    /// Appends a line break after every 10 counted characters. Characters are tested one at a time
    /// against the bracketed set, and those in it are not counted.
    /// </summary>
    private string StrCutLine(string _headStr)
    {
        string _richtStr = "[<color=\"#8C1111/>]";//匹配字符串里的颜色标签
        int _intCount = 0;//记录字符串里有效字符长度
        System.Text.StringBuilder _outPutStr = new System.Text.StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            _outPutStr.Append(_headStr[i]);//将之前的字符添加到输出字符串中
            if (!System.Text.RegularExpressions.Regex.IsMatch(_headStr[i].ToString(), _richtStr))//判断是否为颜色标签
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
