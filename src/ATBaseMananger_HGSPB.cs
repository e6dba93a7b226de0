/*
 * Extends task setup: after the base InitTask, it reveals item 7 of ls_comp once achievement 10 is
 * finished, then calls Init on baseItems[2].
 */
using DG.Tweening;
using UnityEngine;

//该类将控制任务事件
public class ATBaseMananger_HGSPB : ATBaseMananger
{
    [Space(20)]
    public AT_IssueTask_LS_HGSPB ls_comp;
    public override void InitTask()
    {
        base.InitTask();
        CustomFunction();
        (baseItems[2] as AT_BaseTask_XS_HGSPB).Init();
    }

    private void CustomFunction()
    {
        if (isAcieveFinish[10]) //已结束任务
        {
            ls_comp.ShowItem(7);
        }
    }
}
