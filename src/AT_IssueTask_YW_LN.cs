/*
 * Hides every egg at init, then reveals the next egg in order after each base item click. index is
 * not reset by InitTask, so egg needs one entry per click.
 */
using UnityEngine;

public class AT_IssueTask_YW_LN : AT_IssueTask
{
    public GameObject[] egg;

    int index;

    public override void InitTask()
    {
        for (int i = 0; i < egg.Length; i++)
        {
            HCUtils.Hide(egg[i]);
        }
        base.InitTask();
    }


    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);

        HCUtils.Show(egg[index++]);
    }
}
