/*
 * Runs a fetch task with two tracked tools. Clicks on cards with index 0 or 1 raise the first
 * counter, shown against a goal of 2, and every other index raises the second, shown against 3.
 * Triggering follows the usual path: the collect box must accept the task, configured text
 * replaces info, and the chat opens once isChatAni allows it. Each card click advances base
 * progress and re-flashes the chat, and the task completes when nowCount equals a nonzero
 * setCount. showObj is hidden at init and shown on completion.
 */
using DG.Tweening;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

//无意中造出正确的纸
public class AT_IssueTask_YFMBZ_TWG : AT_IssueTask
{
    /// <summary>
    /// Segments placed before, between and after the two counters. They are overwritten on trigger
    /// by the entries fetched for 618 to 620, and SetStr reads indices 0 to 2.
    /// </summary>
    private string[] info = new string[] { "造纸工具还差竹帘", "，舂桶", "。" };
    public GameObject showObj;

    private int zulian;
    private int chuntong;

    public override void InitTask()
    {
        base.InitTask();
        HCUtils.Hide(showObj);
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;

        if (!isTaskTrigger)
        {
            ///检查背包
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(618, 620).Item1;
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
                FailToCLick();
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    /// <summary>
    /// 在背包中点击到了一张任务卡牌
    /// </summary>
    /// <param name="clickItemIndex"></param>
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        ///检查背包
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
        if (isEleShowEffect) ATelements[clickItemIndex].ShowEffect();

        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        // Base completion runs first, then showObj is revealed.
        base.CompleteTask(completePos);
        HCUtils.Show(showObj);
    }

    private void SetTaskInfo(int index)
    {
        // Example: clicks on indices 0 and 1 bring the first counter to 2/2, and clicks on indices
        // 2, 3 and 4 would bring the second to 3/3.
        if (index < 2)
        {
            this.zulian++;
        }
        else
        {
            this.chuntong++;
            
        }
    }

    private void SetStr()
    {
        string item1 =
            HCUtils.AddRichColor(this.zulian + "/" + 2, "8C1111");
        string item2 =
           HCUtils.AddRichColor(this.chuntong + "/" + 3, "8C1111");
        this.triggerChatStr = this.info[0] + (item1) + this.info[1] +
            item2 + this.info[2];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    /// <summary>
    /// Inserts a newline after every eighth character outside the endStr character class, so
    /// rich-text tag characters and the digits 1 and 8 do not count toward line width.
    /// </summary>
    private string StrCutLine(string _headStr)
    {
        string endStr = "[<color=\"#8C1111/>]";
        int num = 0;
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            stringBuilder.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), endStr))
            {
                num++;
                if (num != 0 && num % 8 == 0 && num != _headStr.Length - 1)
                {
                    num = 0;
                    stringBuilder.Append("\n");
                }
            }
        }
        return stringBuilder.ToString();
    }
}
