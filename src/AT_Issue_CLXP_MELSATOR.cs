/*
 * Runs a task that collects five items and shows a count for each one in the chat. On the first
 * trigger click it loads the chat template pieces from config texts 2200 to 2204, builds the text
 * and shows it. Each item click then updates one counter, rebuilds the text and refreshes the
 * chat. SetStr joins the template pieces with coloured "n/1" counts, and StrCutLine wraps the
 * result into short lines.
 */
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;

public class AT_Issue_CLXP_MELSATOR : AT_IssueTask
{
    string[] info = new string[5]
    {
                "天太热了，给美女找点避暑和防晒的东西来吧！墨镜",
                "，帽子",
                "，防晒霜",
                "，太阳伞",
                "，扇子",
    };
    /// <summary>
    /// Per-item counts, each shown against a target of 1.
    /// </summary>
    int mj = 0, mz = 0, fss = 0, tys = 0, sz = 0;

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks clicks while a chat animation runs; the chat callbacks clear it.
        if (isChatAni)
            return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            // The task starts only when the collect box accepts it; otherwise FailToCLick runs.
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2200, 2204).Item1;

                TriggerTask();
                triggerEle.TriggerGame();

                // The text must be built before ShowChat reads triggerChatStr.
                SetStr();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, false, ChatOffset.mid);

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

        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false,null);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }

        // The setCount != 0 check keeps a task with no target from completing at zero.
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    void SetTaskInfo(int index)
    {
        // Element indices map to counters in a different order from the text: 0 is sz, 1 is tys, 2
        // is mj, 3 is fss and 4 is mz.
        switch (index)
        {
            case 0:
                sz++;
                break;
            case 1:
                tys++;
                break;
            case 2:
                mj++;
                break;
            case 3:
                fss++;
                break;
            case 4:
                mz++;
                break;
            default:
                break;
        }
    }

    void SetStr()
    {
        string szStr = HCUtils.AddRichColor(sz + "/" + 1, "8C1111");
        string tysStr = HCUtils.AddRichColor(tys + "/" + 1, "8C1111");
        string jmStr = HCUtils.AddRichColor(mj + "/" + 1, "8C1111");
        string fssStr = HCUtils.AddRichColor(fss + "/" + 1, "8C1111");
        string mzStr = HCUtils.AddRichColor(mz + "/" + 1, "8C1111");

        // The text shows mj first, so clicking element 2 turns the first count into "1/1".
        triggerChatStr = info[0] + jmStr + info[1] + mzStr
            + info[2] + fssStr + info[3] + tysStr + info[4] + szStr;
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    string StrCutLine(string _headStr)
    {
        // Used as a regex character class, so any single character from the set <, c, o, l, r, =,
        // ", #, 8, C, 1, / and > matches. Those characters are copied to the output but not
        // counted toward the line length.
        string cur = "[<color=\"#8C1111/>]";

        int iLength = 0;
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);

            if (!Regex.IsMatch(_headStr[i].ToString(), cur))
            {
                iLength++;

                // After every eighth counted character, a newline is appended and the count starts
                // again.
                if (iLength != 0 && iLength % 8 == 0 && iLength != _headStr.Length - 1)
                {
                    iLength = 0;
                    sb.Append("\n");
                }
            }
        }

        return sb.ToString();
    }
}
