/*
 * Pairs each achievement item with the person object at the same index: all persons start hidden,
 * and clicking an item reveals its person after the base click handling.
 */
using UnityEngine;

public class AT_IssueTask_DFMZ_SH : AT_IssueTask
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
