/*
 * After the base click handling, the person_wurenji entry with the clicked index moves up and
 * shows its effect.
 */
using UnityEngine;

public class AT_IssueTask_MHY_DALSAVEX : AT_IssueTask
{
    [Space(20)]
    public AT_TaskItem[] person_wurenji;



    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        person_wurenji[clickItemIndex].TaskMoveUp(Vector3.zero);
        person_wurenji[clickItemIndex].ShowEffect();
    }
}
