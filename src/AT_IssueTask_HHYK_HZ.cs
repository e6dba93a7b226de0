/*
 * Task in which each found item flies to its own slot in pos and stays there; it completes when
 * nowCount reaches a nonzero setCount.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_HHYK_HZ : AT_IssueTask
{
    [Space(20)]
    public Transform[] pos;
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
       
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
        // After landing, items 3 and 4 are enlarged, the tip effect is turned off, and
        // sortingOrder becomes 11 plus the index. For example, item 2 draws at order 13, above
        // items with lower indices.
        ATelements[clickItemIndex].TaskMoveUp(pos[clickItemIndex].position, true, () => {
            if (clickItemIndex == 3)
            {
                ATelements[clickItemIndex].ElementContent.transform.localScale = Vector3.one * 1.3f;
            }
            if (clickItemIndex == 4)
            {
                ATelements[clickItemIndex].ElementContent.transform.localScale = Vector3.one * 1.5f;
            }
            ATelements[clickItemIndex].isShowTipsEffect = false;
            ATelements[clickItemIndex].ElementContent.SprteR.sortingOrder = 11 + clickItemIndex;
        });
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }
}
