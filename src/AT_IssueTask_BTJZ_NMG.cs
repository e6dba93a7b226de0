/*
 * Three-step talk task. Clicking element 0 shows its line and, on the first click, unlocks element
 * 1. Element 1 must then be clicked twice: the first click shows redPaper, the second hides it,
 * clears all chats and completes the task two seconds later. Clicking any of taskItems before
 * element 0 fails the task with window 409. OpenFindEffect moves the hint to the element to click
 * next, and clickIdx holds that progress.
 */
using UnityEngine;

public class AT_IssueTask_BTJZ_NMG : AT_IssueTask
{
    public GameObject redPaper;
    public AT_TaskItem_NMG[] taskItems;

    bool isOver;

    /// <summary>
    /// Progress value: 0 before element 0 is clicked, 1 and 2 for the two element-1 clicks, and -1
    /// after close or completion, which leaves no element hinted.
    /// </summary>
    int clickIdx;
    string[] chatStrs = new string[]{
        "人家刚刚是拿了红纸，可是人家不小心掉到蛙蛙的池塘里了啦。哥哥不会生气的吧？",
        "这是人家捡到的啦，为什么要给你啦，除非你亲人家一口。",
        "哥哥真棒！羞羞，还给你。",
    };


    bool isShowEagleChat;
    bool isShowFrogChat;

    public override void TriggerTask()
    {
        chatStrs = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(406, 408).Item1;
        base.TriggerTask();
    }

    protected override void InitATItem()
    {
        OpenFindEffect();
        ATelements[0].ElementContent.SetL_ClickAction(() =>
        {
            if (isOver)
                return;

            // Ignores clicks while this element's bubble is still up; the flag clears when the
            // bubble goes back to the pool.
            if (isShowEagleChat)
                return;

            isShowEagleChat = true;

            NormalChatModel chat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
            chat.chatStrDuringTime = 2;
            chat.SetCutTextState(true);
            chat.ShowChat(ATelements[0].ChatPos.position, chatStrs[0], (NormalChatModel mod) =>
            {
                isShowEagleChat = false;
                mod.InPool();
            });

            if (clickIdx == 0)
            {
                clickIdx++;
                ClickFrog();
                OpenFindEffect();
            }
        });

        for (int i = 0; i < taskItems.Length; i++)
        {
            AT_TaskItem_NMG itemComp = taskItems[i];

            itemComp.ElementContent.SetL_ClickAction(() =>
            {
                itemComp.ClickChat();

                // Once element 0 has been clicked, these items only chat.
                if (clickIdx != 0)
                    return;

                isOver = true;
                TaskManualFail();
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(null, 409, achievementID);
            });
        }
    }


    void ClickFrog()
    {
        ATelements[1].ElementContent.SetL_ClickAction(() =>
        {
            if (isOver)
                return;

            if (isShowFrogChat)
                return;

            isShowFrogChat = true;

            NormalChatModel chat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
            chat.chatStrDuringTime = 2;
            chat.SetCutTextState(true);
            chat.ShowChat(ATelements[1].ChatPos.position, chatStrs[clickIdx], (NormalChatModel mod) =>
            {
                isShowFrogChat = false;
                mod.InPool();
            });

            if (clickIdx >= 2)
            {
                redPaper.SetActive(false);
                for (int i = 0; i < ATelements.Count; i++)
                {
                    ATelements[i].Init_Chat(false, "");
                }
                HCUtils.TimeTween(2, null, () =>
                {
                    CompleteTask(Vector3.zero);
                });
            }
            else
            {
                redPaper.SetActive(true);
                clickIdx++;
                OpenFindEffect();
            }
        });
    }



    void OpenFindEffect()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            // Only the element at clickIdx, capped at 1, gets the hint: clickIdx 2 still hints
            // element 1, and -1 matches none.
            ATelements[i].isShowTipsEffect = i == (clickIdx < 2 ? clickIdx : 1) ? true : false;
        }

        MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
    }




    public override void CloseTask()
    {
        base.CloseTask();

        clickIdx = -1;
        OpenFindEffect();
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);

        clickIdx = -1;
        OpenFindEffect();
    }
}
