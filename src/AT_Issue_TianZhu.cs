/*
 * Shows one randomly chosen light at a time. Clicking it hides the light, removes it from lights
 * and shows another, and the task completes once the list is empty. The list is consumed as it
 * goes and must hold at least one light when InitATItem runs.
 */
using System.Collections.Generic;
using UnityEngine;
//转天珠
public class AT_Issue_TianZhu : AT_IssueTask
{
    public List<ElementContent> lights;
    bool isOver;
    protected override void InitATItem()
    {
        base.InitATItem();
        ShowLight();

    }
    private void  ShowLight()
    {
        int idx =Random.Range(0, lights.Count);
        ElementContent light = lights[idx];
        light.SetL_ClickAction(() =>
        {
            if (isOver)
            {
                return;
            }
            HCUtils.Hide(light.transform);
            lights.RemoveAt(idx);
            if (lights.Count > 0)
            {
                ShowLight();
            }
            else
            {
                isOver = true;
                CompleteTask();
            }
        });
        HCUtils.Show(light.transform);
    }
    public override void CloseTask()
    {
        base.CloseTask();
        isOver = true;
    }
}
