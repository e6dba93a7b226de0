/*
 * Runs a collection task alongside a clickable sheep. Clicking the sheep shows its chat and plays
 * a Spine animation on its MainObj's third child. After 1.5 seconds ken appears and clicks are
 * accepted again. The first trigger click loads two text pieces from config and shows a progress
 * chat. Each collected item then updates a counter and rebuilds the chat, and the task completes
 * when nowCount reaches a nonzero setCount.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class AT_IssueTask_NXT_TT : AT_IssueTask
{
    public ChatElement_TT sheep;
    public Transform ken;
    private string[] info = new string[] { "我的小鸟儿饿了，能给我的小鸟儿找点吃食吗？蝴蝶", "、虫子" };
    private int hd, cz;
    private bool isClick;
    public void Start()
    {
        sheep.ElementContent.SetBoxState(true);
        sheep.ElementContent.SetL_ClickAction(() =>
        {
            // isClick drops repeat clicks until the 1.5-second timer ends.
            if (isClick)
                return;
            isClick = true;
            sheep.ShowChat();
            sheep.MainObj.transform.GetChild(2).GetComponent<SkeletonAnimation>().AnimationName = "animation";
            HCUtils.TimeTween(1.5f, null, () =>
            {
                isClick = false;
                HCUtils.Show(ken);
            });
        });
    }
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)) == true)
            {
                // Config 1216 to 1217 must give at least two strings, since SetStr reads info[0]
                // and info[1].
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1216, 1217).Item1;
                TriggerTask();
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
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    private void SetTaskInfo(int index)
    {
        // Elements 0 to 7 count toward cz, and index 8 and up toward hd. SetStr shows them against
        // targets of 8 and 3.
        if (index < 8)
            cz++;
        else
            hd++;
    }

    private void SetStr()
    {
        string p0 = HCUtils.AddRichColor($"{cz}" + "/" + "8", "8C1111");
        string p1 = HCUtils.AddRichColor($"{hd}" + "/" + "3", "8C1111");
        // The hd fragment follows info[0] and the cz fragment follows info[1]. With cz=5 and hd=2
        // this gives info[0] + "2/3" + info[1] + "5/8", each fragment coloured.
        triggerChatStr = info[0] + p1 + info[1] + p0;
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    private string StrCutLine(string _headStr)
    {
        // Characters in this bracket class do not count toward line length, and every eight
        // counted characters get a newline.
        string regex = "[<color=\"#8C1111/>]";
        int length = 0;
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            stringBuilder.Append(_headStr[i]);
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
