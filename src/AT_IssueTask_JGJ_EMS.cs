/*
 * Elements 0, 2 and 3 each carry a third child that shakes on click and disappears on that
 * element's third find click. Other indices fall through to the base task handling. A busy flag
 * per index in clicks blocks a new shake until the current one ends. clickIdxTimes holds
 * find-click counts only for indices still in play.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_JGJ_EMS : AT_IssueTask
{
    /// <summary>
    /// Find-click counts keyed by element index. A key exists only for 0, 2 and 3, and only until
    /// its third click removes it.
    /// </summary>
    private Dictionary<int, int> clickIdxTimes = new Dictionary<int, int>();
    private List<bool> clicks = new List<bool>();

    private void Start()
    {
        // Builds one busy flag per element, so clicks[i] is valid for every element index.
        for (int i = 0; i < ATelements.Count; i++)
        {
            clicks.Add(false);

            int idx = i;
            if (i == 0 || i == 2 || i == 3)
            {
                clickIdxTimes.Add(i, 0);

                ATelements[i].ElementContent.SetL_ClickAction(() =>
                {
                    if (clicks[idx]) return;
                    clicks[idx] = true;

                    var catTrans = ATelements[idx].MainObj.transform.GetChild(2);
                    ShakingObject(catTrans, catTrans.position, 6, true, () =>
                    {
                        clicks[idx] = false;
                    });

                    ATelements[idx].GetComponent<AT_TaskItem_EMS>().ClickChat();
                });
            }
        }
    }
    protected override void InitATItem()
    {
        base.InitATItem();
    }
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // A missing key, for an index without a counter or one already removed, throws at the
        // lookup, and the catch hands the click to the base handling.
        try
        {
            if (clicks[clickItemIndex]) return;
            clicks[clickItemIndex] = true;

            var t = clickIdxTimes[clickItemIndex];
            t++;
            clickIdxTimes[clickItemIndex] = t;

            // On the third click the object shakes, then the child is hidden. The counter is
            // dropped so that later clicks reach the base handling.
            if (t == 3)
            {
                var catTrans = ATelements[clickItemIndex].MainObj.transform.GetChild(2);
                ShakingObject(catTrans, catTrans.position, 6, true, () =>
                {
                    catTrans.gameObject.SetActive(false);

                    clicks[clickItemIndex] = false;
                });

                clickIdxTimes.Remove(clickItemIndex);
            }
            else
            {
                var catTrans = ATelements[clickItemIndex].MainObj.transform.GetChild(2);
                ShakingObject(catTrans, catTrans.position, 6, true, () =>
                {
                    clicks[clickItemIndex] = false;
                });
            }
        }
        catch
        {
            base.ClickAchieveItem(clickItemIndex);
        }
    }

    private void ShakingObject(Transform transform, Vector2 pos, int times, bool isTop, System.Action _action = null)
    {
        // The check uses post-decrement. With times 6, the checked values 6 down to 0 each start a
        // tween, giving seven 0.2 s moves that alternate 0.1 above and below pos. The object then
        // snaps back and the callback runs. Because pos is a Vector2, position z becomes 0.
        if (times-- < 0)
        {
            transform.position = pos;

            _action?.Invoke();

            return;
        }

        var tp = isTop ? new Vector2(pos.x, pos.y + 0.1f) : new Vector2(pos.x, pos.y - 0.1f);

        transform.DOMove(tp, 0.2f).OnComplete(() => ShakingObject(transform, pos, times, !isTop, _action));
    }
}
