/*
 * Hides all person objects at setup, then after the base click handling reveals the one at the
 * clicked item's index, so persons must follow the order of ATelements.
 */
using UnityEngine;

public class AT_IssueTask_QP_SH : AT_IssueTask
{
    [Space(20)]
    public GameObject[] persons;

    public override void InitTask()
    {
        base.InitTask();

        for (int i = 0; i < persons.Length; i++)
        {
            HCUtils.Hide(persons[i]);
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        HCUtils.Show(persons[clickItemIndex]);

    }
}
