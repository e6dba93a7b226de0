/*
 * Collection task whose chat bubble lists six counters, each written as count/2 in color 8C1111
 * between text pieces from info. On an accepted trigger click, info is replaced by dynamic texts
 * 2500 to 2505. The bubble text is then rebuilt after every item click. Items feed counters in
 * pairs through index / 2, and the built text gets a line break after every ten counted
 * characters.
 */
using DG.Tweening;
using System.Text.RegularExpressions;
using UnityEngine;

public class AT_IssueTask_XYYD_LN : AT_IssueTask
{
    protected override void ClickTriggerEle()
    {
        if (isChatAni == true) return;
        isChatAni = true;

        if (isTaskTrigger == false)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()) == true)
            {
                // info is loaded before SetStr, so the first bubble is built from the dynamic
                // texts with every counter at 0/2.
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2500, 2505).Item1;
                TriggerTask();
                triggerEle.TriggerGame();

                SetStr();

                //聊天气泡的生成
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, isTriggerEle: false, ChatOffset.mid);

                InitATItem();
            }
            else { FailToCLick(); }

            return;
        }

        chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
        {
            isChatAni = false;
        });
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();

        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());

        // The counter and the bubble text are updated before FlashChatStr, so the bubble shows the
        // new count.
        SetTaskInfo(clickItemIndex);

        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);
        //等级任务表现改变
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);

        if (isEleShowEffect) ATelements[clickItemIndex].ShowEffect();

        if (nowCount == setCount && setCount != 0) CompleteTask(ATelements[clickItemIndex].ChatPos.position);
    }

    int renshen;
    int xixin;
    int wuweizi;
    int tianma;
    int shanzha;
    int jindenglong;

    void SetTaskInfo(int index)
    {
        // Items pair up by index: 0 and 1 raise renshen, 2 and 3 raise xixin, and so on up to 10
        // and 11 for jindenglong. An index of 12 or more matches no case and changes no counter.
        switch (index / 2)
        {
            case 0:
                renshen++;
                break;
            case 1:
                xixin++;
                break;
            case 2:
                wuweizi++;
                break;
            case 3:
                tianma++;
                break;
            case 4:
                shanzha++;
                break;
            case 5:
                jindenglong++;
                break;
        }
    }

    void SetStr()
    {
        // Each total is fixed at 2, one per item in the pair; for example, renshen at 1 gives the
        // colored text 1/2.
        string n1 = HCUtils.AddRichColor($"{renshen}/{2}", "8C1111");
        string n2 = HCUtils.AddRichColor($"{xixin}/{2}", "8C1111");
        string n3 = HCUtils.AddRichColor($"{wuweizi}/{2}", "8C1111");
        string n4 = HCUtils.AddRichColor($"{tianma}/{2}", "8C1111");
        string n5 = HCUtils.AddRichColor($"{shanzha}/{2}", "8C1111");
        string n6 = HCUtils.AddRichColor($"{jindenglong}/{2}", "8C1111");

        // Six text pieces alternate with six counters, starting with info[0], so info needs at
        // least six entries.
        triggerChatStr = info[0] + n1 + info[1] + n2 + info[2] + n3 + info[3] + n4 + info[4] + n5 + info[5] + n6;
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    string StrCutLine(string _headStr)
    {
        // Each character is tested alone against this character class, so any of < c o l r = " # 8
        // C 1 / > is copied but not counted; this keeps most color-tag characters out of the
        // count.
        string wordStr = "[<color=\"#8C1111/>]";
        int lengthStr = 0;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);
            var match = Regex.IsMatch(_headStr[i].ToString(), wordStr);
            if (!match)
            {
                lengthStr++;
                // After every ten counted characters a newline is appended and the count restarts;
                // for example, ten plain Chinese characters in a row are followed by a line break.
                if (lengthStr != 0 && lengthStr % 10 == 0 && lengthStr != _headStr.Length - 1)
                {
                    lengthStr = 0;
                    sb.Append("\n");
                }
            }
        }
        return sb.ToString();
    }
    string[] info = new string[] { "我还差几味药材，人参", "、细辛", "、五味子", "、天麻", "、山楂", "、锦灯笼", "。" };
}
