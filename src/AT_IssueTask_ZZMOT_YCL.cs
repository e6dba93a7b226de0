/*
 * Runs a rotation puzzle. Items start at zero rotation, and each click turns one item -90 degrees
 * in z over 1 second. The task completes when every item reads 180.
 */
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_ZZMOT_YCL : AT_IssueTask
{

    public override void InitTask()
    {
        base.InitTask();
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        chatModel.FlashChatStr(triggerChatStr,GetChatStr(),true);
        // Clicks on this item are switched off until its tween ends; the check below reads the
        // other items' current angles, even mid-turn.
        ATelements[clickItemIndex].ElementContent.SetClickState(false);
        // Unity reports eulerAngles in 0 to 360, so successive turns read 270, 180 and 90, and
        // four turns return the item to its start.
        ATelements[clickItemIndex].transform.DOLocalRotate(ATelements[clickItemIndex].transform.localRotation.eulerAngles + new Vector3(0, 0, -90), 1).OnComplete(()=>
        {
            ATelements[clickItemIndex].ElementContent.SetClickState(true);

            for (int i = 0; i < ATelements.Count; i++)
            {
                // Every piece must read 180 degrees in z (to the nearest degree); two -90 turns from zero reach
                // it.
                if (Mathf.RoundToInt(ATelements[i].transform.localRotation.eulerAngles.z) != 180)
                {
                    return;
                }
            }

            for (int i = 0; i < ATelements.Count; i++)
            {
                ATelements[i].ElementContent.SetClickState(false);

            }
            CompleteTask(Vector3.zero);

        });
    }

}
