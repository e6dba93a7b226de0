/*
 * Runs a find-the-items task whose prompt lists one n/1 counter per element. An accepted trigger
 * click loads texts 606–610 into info, builds the prompt and arms the elements. Each pick
 * increments that element's counter, rebuilds and wraps the prompt, and refreshes the chat. The
 * task completes once nowCount reaches a non-zero setCount.
 */
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
#pragma warning disable CS0246

public class AT_IssueTask_NCCBH_TWG : AT_IssueTask
{
    private string[] info = { "想找兰花", "、迎客松", "、孔雀", "、仙鹤", "来参考参考。" };
    /// <summary>
    /// One counter per element, sized in Awake from ATelements.Count. SetStr reads item[0] to
    /// item[3], so at least four elements are needed.
    /// </summary>
    private int[] item;

    public override void Awake()
    {
        base.Awake();
        item = new int[ATelements.Count];
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;

        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(606,610).str;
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
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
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
        // Indexed directly by element index, so clicking element 2 makes item[2] equal 1.
        item[index] ++;
    }

    private void SetStr()
    {
        // The prompt places item[3] first, then item[0], item[1] and item[2]. Each target is the
        // fixed 1.
        string lianhua = HCUtils.AddRichColor(this.item[0] + "/" + 1);
        string yingkesong = HCUtils.AddRichColor(this.item[1] + "/" + 1);
        string kongque = HCUtils.AddRichColor(this.item[2] + "/" + 1);
        string xianhe = HCUtils.AddRichColor(this.item[3] + "/" + 1);
        triggerChatStr = info[0] + xianhe + info[1] + lianhua + info[2] + yingkesong + info[3] + kongque + info[4];

        triggerChatStr = StrCutLine(triggerChatStr);
    }

    private string StrCutLine(string _headStr)
    {
        // Characters in this class (c, o, l, r, C, 8, 1, <, =, ", #, / and >) are skipped when
        // counting line length.
        string patternStr = "[<color=\"#8C1111/>]";
        int strNumber = 0;
        StringBuilder str = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            str.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), patternStr))
            {
                strNumber++;
                // After eight counted characters, a newline is added and counting restarts. For
                // example, 20 plain characters get breaks after characters 8 and 16. The break is
                // dropped only if the counter equals Length - 1.
                if (strNumber != 0 && strNumber % 8 == 0 && strNumber != _headStr.Length - 1)
                {
                    strNumber = 0;
                    str.Append("\n");
                }
            }
        }
        return str.ToString();
    }
}
