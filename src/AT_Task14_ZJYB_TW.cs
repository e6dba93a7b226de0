/*
 * Links item indices 0 and 4 so that picking up either one also picks up the other, and tells the
 * sorting task to show entry 3 when this task is got.
 */
using UnityEngine;

public class AT_Task14_ZJYB_TW : AT_IssueTask
{
    bool isHide;
    public AT_Task6_OXJYD_TW paixu;

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if(clickItemIndex == 0 || clickItemIndex == 4)
        {
            // On the first click of 0 or 4, both are collected. The recursive calls see isHide as
            // true and go straight to the base, first for 4, then for 0.
            if (!isHide)
            {
                isHide = true;
                ClickAchieveItem(4);
                ClickAchieveItem(0);
            }
            else
            {
                // After the pair has been collected, a later click on 0 or 4 is passed to the base
                // on its own.
                base.ClickAchieveItem(clickItemIndex);
            }
        }
        else
        {
            base.ClickAchieveItem(clickItemIndex);
        }
    }

    public override void TaskGot()
    {
        base.TaskGot();
        paixu.ShowAT(3);
    }
}
