/*
 * Runs a scripted exchange of lines. Even entries of dialogs are shown at chatpos2, and odd
 * entries at the trigger element, where each odd entry unlocks the next ATelements item for the
 * player to pick. Clicks on the trigger and picks of items both move the shared state forward:
 * index, atelementIndex and getProp pass between ShowDialog, SetElementState and ClickAchieveItem
 * in turn. A correct pick that brings nowCount to setCount (3) completes the task, while picking
 * the extra item opened on the last round fails it.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_OBLEVIO_SH : AT_IssueTask
{
    [Space(20f)]
    public Transform chatpos2;

    /// <summary>
    /// Position in dialogs; an even value is the next line for chatpos2, an odd value a line tied
    /// to an unlocked item.
    /// </summary>
    int index;
    int atelementIndex;

    string[] dialogs = new string[] {"女：好热呀。", "男：帮我找找扇子，不能热到我家宝贝。", "女：我渴了。","男：那就吃一个冰淇淋。" ,
         "女：腿好酸呀。", "男：找一个东西给我女朋友捶捶腿。"};

    /// <summary>
    /// True while an unlocked item waits to be picked; it stops the odd line from unlocking another
    /// item until ClickAchieveItem clears it.
    /// </summary>
    bool getProp;
    public override void InitTask()
    {
        base.InitTask();
        setCount = 3;
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                //这里件事情触发
                TriggerTask();

                //点击事物触发游戏
                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                ShowDialog();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            ShowDialog();
        }
    }

    /// <summary>
    /// Shows the next dialog line, or nothing once every element has been unlocked or every line shown.
    /// </summary>
    void ShowDialog()
    {

        if (atelementIndex < ATelements.Count && index < dialogs.Length)
        {
            chatModel.chatStrDuringTime = 999999;
            if (index % 2 == 0)
            {
                Debug.Log(dialogs[index] + "：" + index);
                // Even lines advance index at once, so the next call lands on the odd line that
                // unlocks an item.
                chatModel.ShowChat(chatpos2.position, dialogs[index++], GetChatStr(), () =>
                {

                }, true, chatOffset);
            }
            else
            {
                if (getProp)
                {
                    return;
                }

                SetElementState();

                getProp = true;
                Debug.Log(dialogs[index] + "：" + index);
                // index is not advanced here; ClickAchieveItem advances it after a pick, so each
                // odd line goes with one unlocked item.
                chatModel.ShowChat(triggerEle.ChatPos.position, dialogs[index], GetChatStr(), () =>
                {

                }, true, chatOffset);
            }

            isChatAni = false;
        }
    }

    void SetElementState()
    {
        Debug.Log("解锁" + atelementIndex);
        ATelements[atelementIndex].transform.SetLocalPositionZ(-4);
        ATelements[atelementIndex].InitControlAndID(this);
        // Copied so the click lambda keeps this item's index rather than the later value of
        // atelementIndex.
        int temp = atelementIndex;
        ATelements[atelementIndex].ElementContent.SetBoxState(true);
        ATelements[atelementIndex].ElementContent.SetL_ClickAction(() => 
        {
            ClickAchieveItem(temp);
        });

        atelementIndex++;


        // On the round that reaches the last item, that item is opened as well: with four
        // elements, the third round unlocks 2, sets atelementIndex to 3, and since 3 >= 3 also
        // opens element 3.
        if (atelementIndex >= ATelements.Count - 1)
        {
            ATelements[atelementIndex].transform.SetLocalPositionZ(-4);
            ATelements[atelementIndex].InitControlAndID(this);
            int temp1 = atelementIndex;
            ATelements[atelementIndex].ElementContent.SetBoxState(true);
            ATelements[atelementIndex].ElementContent.SetL_ClickAction(() => 
            {
                ClickAchieveItem(temp1);
            });
        }
    }


    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        getProp = false;
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        // atelementIndex already points past the item just unlocked, so only the extra item opened
        // on the last round can match; picking it shows the fail window, closes every box and ends
        // the chat.
        if (clickItemIndex == atelementIndex)
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                TaskManualFail();
            }, "这东西可不能用来捶腿呀~", achievementID);

            for (int i = 0; i < ATelements.Count; i++)
            {
                ATelements[i].ElementContent.SetBoxState(false);
            }

            ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);

            //播放点击效果
            if (isEleShowEffect)
            {
                ATelements[clickItemIndex].ShowEffect();
            }
            chatModel.EndChat();
            return;
        }
        else
        {
            AddTaskInfo();
            //交给成就工具人来管理
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
            chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
        }



        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);

        //播放点击效果
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }


        //判断是否完成
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }

        // Moves from the odd line to the next even one, so ShowDialog starts the next round.
        index++;

        ShowDialog();


    }




}
