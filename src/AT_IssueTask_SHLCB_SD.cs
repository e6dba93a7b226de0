/*
 * Runs a three-request task in which the first three items speak request lines and the rest are
 * prop items. Clicking a requesting item shows its line and enables the propBox colliders tied to
 * it. Clicks on prop items go to the matching AT_TaskProp_SHLCB_SD, and ClickItem is the public
 * way into the base ClickAchieveItem counting. setCount is fixed at 3.
 */
using DG.Tweening;
using HCSDK;
using UnityEngine;
using UnityEngine.Playables;

public class AT_IssueTask_SHLCB_SD : AT_IssueTask
{
    public ElementContent prop;
    public BoxCollider2D[] propBox;
    public AT_TaskProp_SHLCB_SD[] aT_TaskProp_SHLCB_SD;
    private string[] dialog = new string[3] { "我怀里的小孩跑去玩了，你能帮我把他找回来吗？", "我的玉如意不知被谁拿了，你帮我找找吧！", "我的仙桃不知丢在了哪里，可否帮我寻回？" };

    public override void InitTask()
    {
        base.InitTask();
        // Set after base.InitTask, so it overrides whatever the base assigned.
        setCount = 3;
    }
    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            int temp = i;
            ATelements[i].transform.SetLocalPositionZ(-4f);
            ATelements[i].InitControlAndID(this);

            // Elements 0–2 need dialog entries and get UnfinishedItem on click. Each one receives
            // colorIndex 1 and the prop content through ChangeDialogAndSetBox.
            if (i < 3)
            {
                ATelements[i].ElementContent.SetBoxState(true);
                ATelements[i].ElementContent.SetL_ClickAction(delegate
                {
                    UnfinishedItem(temp);
                });
                ATelements[i].chatStr = dialog[temp];
                (ATelements[i] as AT_TaskItem_SHLCB_SD).ChangeDialogAndSetBox(prop);
            }
            else
            {
                // Element i from 3 up forwards its click to aT_TaskProp_SHLCB_SD[i - 3], so that
                // array needs ATelements.Count - 3 entries.
                ATelements[i].ElementContent.SetBoxState(false);
                ATelements[i].ElementContent.SetL_ClickAction(delegate
                {
                    aT_TaskProp_SHLCB_SD[temp - 3].ClickProp();
                });
            }
        }
    }

    private void UnfinishedItem(int clickItemIndex)
    {
        ATelements[clickItemIndex].ClickChat();
        // Element 0 enables propBox[0], element 1 enables propBox[1] and [2], and element 2
        // enables propBox[3].
        switch (clickItemIndex)
        {
            case 0:
                propBox[0].enabled = true;
                break;
            case 1:
                propBox[1].enabled = true;
                propBox[2].enabled = true;
                break;
            case 2:
                propBox[3].enabled = true;
                break;
            default:
                break;
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
    }

    /// <summary>
    /// Goes straight to ClickAchieveItem, which only calls the base version.
    /// </summary>
    public void ClickItem(int clickItemIndex)
    {
        ClickAchieveItem(clickItemIndex);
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

            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                // Config text replaces the three request lines before InitATItem copies them into
                // chatStr.
                dialog = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2305, 2307).Item1;
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
                {
                    isChatAni = false;
                }, true, chatOffset);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, delegate
            {
                isChatAni = false;
            });
        }
    }
}
