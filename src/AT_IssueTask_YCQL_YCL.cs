/*
 * Runs a three-step clue chain over the task items. InitATItem saves each item's own chat text,
 * then gives item 0 the first configured clue, a tips effect, a highlight colour and a click
 * handler. Each valid click in ClickAchieveItem hands the next clue, effect, colour and handler to
 * the following item. A click on item 2 completes the task after 2 seconds, and completion or
 * timeout puts the saved texts back.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_YCQL_YCL : AT_IssueTask
{
    private string[] valueStr = new string[] {
        "我们族的女生服装都是左袄开襟，滚镶2～3层花边，下一个秘密，穿着腰间系着红绳的老人知道。",
        "我们族有哭嫁的习惯。下一个秘密让在喝茶的那位老人告诉你。",
        "四月八、六月六和土家年是我们的主要节日。" };

    private string[] setStr = new string[] {"", "" ,""};
    private bool[] isClick = new bool[3];

    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);
            ATelements[i].ElementContent.SetBoxState(true);
        }

        valueStr= CFGMananger.Instance.GetDynamicTextFT(842, 844).Item1;
        // These are saved before Init_Chat overwrites them, so CompleteTask and TaskTimeOut can
        // restore each item's own text.
        setStr[0] = ATelements[0].chatStr;
        setStr[1] = ATelements[1].chatStr;
        setStr[2] = ATelements[2].chatStr;

        ATelements[0].Init_Chat(true, valueStr[0]);
        ATelements[0].isShowTipsEffect = true;
        LevelSceneMananger.Instance.OpenFindEffect(achievementID);
        ((AT_TaskItem_YCQL_YCL)ATelements[0]).ChangeClickChatColor(1);
        ATelements[0].ElementContent.AddL_ClickAction(()=>ClickAchieveItem(0));
    }

    /// <summary>
    /// The isClick flags enforce order: an index acts only when every earlier step is done and its
    /// own is not, so repeated or out-of-order clicks do nothing.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (clickItemIndex == 0 && !isClick[0])
        {
            ATelements[1].Init_Chat(true, valueStr[1]);
            ATelements[0].isShowTipsEffect = false;
            ATelements[1].isShowTipsEffect = true;
            LevelSceneMananger.Instance.OpenFindEffect(achievementID);
            ((AT_TaskItem_YCQL_YCL)ATelements[1]).ChangeClickChatColor(1);
            ATelements[1].ElementContent.AddL_ClickAction(() => ClickAchieveItem(1));
            isClick[0] = true;
        }
        else if (clickItemIndex == 1 && isClick[0] && !isClick[1])
        {
            ATelements[2].Init_Chat(true, valueStr[2]);
            ATelements[2].isShowTipsEffect = true;
            ATelements[1].isShowTipsEffect = false;
            LevelSceneMananger.Instance.OpenFindEffect(achievementID);
            ((AT_TaskItem_YCQL_YCL)ATelements[2]).ChangeClickChatColor(1);
            ATelements[2].ElementContent.AddL_ClickAction(() => ClickAchieveItem(2));
            isClick[1] = true;
        }
        else if (clickItemIndex == 2 && isClick[0] && isClick[1] && !isClick[2])
        {
            ATelements[2].isShowTipsEffect = false;
            isClick[2] = true;
            // isClick[2] is set before the delay starts, so clicks during the 2 seconds are
            // ignored.
            HCUtils.TimeTween(2f,null, ()=> { CompleteTask(Vector3.zero); });
        }
    }

    /// <summary>
    /// Replaces the base completion: marks the task ended, reports it to the collect box, closes
    /// any open chat and ends the trigger element. It then restores the saved texts and resets
    /// every item to colour 0.
    /// </summary>
    public override void CompleteTask(Vector3 completePos)
    {
        isTaskEnd = true;
        LevelSceneMananger.Instance.CollectBox.FinishTask(achievementID);
        if (chatModel != null)
        {
            chatModel.EndChat();
        }
        triggerEle.TaskEnd(true,"下次再来帮我把！");
        ATelements[0].Init_Chat(true, setStr[0]);
        ATelements[1].Init_Chat(true, setStr[1]);
        ATelements[2].Init_Chat(true, setStr[2]);
        for (int i = 0; i < ATelements.Count; i++)
        {
            ((AT_TaskItem_YCQL_YCL)ATelements[i]).ChangeClickChatColor(0);
        }
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        ATelements[0].Init_Chat(true, setStr[0]);
        ATelements[1].Init_Chat(true, setStr[1]);
        ATelements[2].Init_Chat(true, setStr[2]);
    }
}
