/*
 * Resolves a click on a task prop by moving it under the main object of element id and disabling
 * its own collider and otherBox, so it takes no more clicks. A correct prop (isTrue) clears that
 * element's actions and gives it a click action that calls ClickItem(id) on the task. A wrong prop
 * fails the task at once.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class AT_TaskProp_SHLCB_SD : MonoBehaviour
{
    public int id;
    public bool isTrue;
    public Transform targetPos;
    public Transform thisTrans;
    public BoxCollider2D boxCollider2D;
    public BoxCollider2D otherBox;
    public AT_IssueTask_SHLCB_SD aT_IssueTask_SHLCB_SD;
    public AT_TaskItem item;



    public void ClickProp()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        item.isShowTipsEffect = false;
        item.ShowEffect();

        // The move to targetPos and the rotation reset run in the HCUtils.TimeTween callback (0.3)
        // rather than inline, while the reparenting and collider changes below happen immediately.
        HCUtils.TimeTween(0.3f, null, () => {
            thisTrans.position = targetPos.position;
            boxCollider2D.transform.rotation = Quaternion.Euler(Vector3.zero);

        });

        thisTrans.parent = aT_IssueTask_SHLCB_SD.ATelements[id].MainObj.gameObject.transform;
        boxCollider2D.enabled = false;
        if (otherBox != null)
        {
            otherBox.enabled = false;
        }
        if (isTrue)
        {
            //正确
            aT_IssueTask_SHLCB_SD.ATelements[id].ElementContent.RmL_AllAction();
            aT_IssueTask_SHLCB_SD.ATelements[id].ElementContent.SetL_ClickAction(() =>
            {
                aT_IssueTask_SHLCB_SD.ClickItem(id);
            });
        }
        else
        {
            //错误
            aT_IssueTask_SHLCB_SD.TaskManualFail();
        }

    }
}
