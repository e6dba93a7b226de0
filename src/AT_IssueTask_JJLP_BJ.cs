/*
 * Moves each found item onto its matching target in pos and restyles it there, completing once the
 * found count reaches the target. InitJJLP puts every item straight onto its target when
 * achievement slot 0 is complete. Indices 0 to 4 get special handling, so ATelements and pos must
 * line up by index.
 */
using RedScarf.UGUI;
using UnityEngine;

public class AT_IssueTask_JJLP_BJ : AT_IssueTask
{
    [Space(20)]
    public Transform[] pos;

    public void InitJJLP()
    {
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[0])
        {
            for (int i = 0; i < pos.Length; i++)
            {
                // Unlike the click path, which scales ElementContent to 1.4 or 1.5, this restore
                // sets the element's own transform scale to 1.
                ATelements[i].transform.position = pos[i].position;
                if (i == 2) {
                    ATelements[i].transform.localScale = Vector2.one * 1f;
                    ATelements[i].ElementContent.SprteR.sortingOrder = 26;
                }
                if (i == 4) {
                    ATelements[i].transform.localScale = Vector2.one * 1f;
                }
            }
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
        // Restyling happens in the move's callback, after the tween ends; the completion check
        // below runs right away without waiting for it.
        ATelements[clickItemIndex].TaskMoveUp(pos[clickItemIndex].position, true, () =>
        {
            ATelements[clickItemIndex].Init_Chat(false);
            if (clickItemIndex == 0 || clickItemIndex == 1 || clickItemIndex == 3)
            {
                // An alpha of 1/255 leaves items 0, 1 and 3 nearly invisible once they are placed.
                ATelements[clickItemIndex].ElementContent.SprteR.color = new Color(255, 255, 255, 1f / 255f);
            }
            if (clickItemIndex == 2)
            {
                ATelements[clickItemIndex].ElementContent.transform.localScale = Vector3.one * 1.4f;
                ATelements[clickItemIndex].ElementContent.SprteR.sortingOrder = 26;
            }
            if (clickItemIndex == 4)
            {
                ATelements[clickItemIndex].ElementContent.transform.localScale = Vector3.one * 1.5f;
            }
            ATelements[clickItemIndex].isShowTipsEffect = false;
        });
        if (isEleShowEffect) ATelements[clickItemIndex].ShowEffect();
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }
}
