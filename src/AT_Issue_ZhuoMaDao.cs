/*
 * Makes items count only in order, with clickIndex holding the next item expected. Clicking the
 * expected item counts it and advances. Clicking an earlier or the expected one shows that item's
 * line with the running count, while clicking an item further ahead only calls its own ClickChat.
 * The default lines are replaced from config entries 1703 to 1707 before the base trigger runs.
 */
using DG.Tweening;
using UnityEngine;
//卓玛刀
public class AT_Issue_ZhuoMaDao : AT_IssueTask
{
    private string[] strs = new string[]
   {
       "阿刁住在西藏的某个地方，秃鹫一样栖息在山顶上。",
       "阿刁，大昭寺门前铺满阳光，打一壶甜茶，我们聊着过往。",
       "阿刁，你总把自己打扮的像男孩子一样，可比格桑还顽强。",
       "你何时下山，记得带上卓玛刀，灰色帽檐下凹陷的脸庞。",
       "你好，远方的朋友，欢迎你来我的家乡。"
   };
    int clickIndex;
    bool isOver;

    public override void TriggerTask()
    {
        strs = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1703, 1707).Item1;

        base.TriggerTask();
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isOver)
        {
            return;
        }
        // Earlier items can be clicked again to reread their line without changing the count.
        if (clickItemIndex <= clickIndex)
        {          
            if (clickItemIndex == clickIndex)
            {
                nowCount++;
                clickIndex++;
                MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
                // On the last item isOver is set before CompleteTask, yet the bubble below is
                // still shown for that click.
                if (nowCount == setCount)
                {
                    isOver = true;
                    CompleteTask();
                }
            }
            NormalChatModel chat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
            chat.chatStrDuringTime = 3;
            // The text is the item's line followed by the count, e.g. 2/5 after the second of five
            // items; strs needs an entry for every item index.
            chat.ShowChat(ATelements[clickItemIndex].ChatPos.position, strs[clickItemIndex] + nowCount + "/" + setCount, (model) => { model.InPool(); }
            , null, 1, ATelements[clickItemIndex].chatOffset);
        }
        else
        {
            ATelements[clickItemIndex].ClickChat();
        }
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        isOver = true;
    }
}
