/*
 * Runs the base task setup, then casts fixed baseItems slots to their concrete task types and
 * calls each one's own init; a slot of another type makes the cast null and the call throw.
 */
using UnityEngine;
using QFramework;

/// <summary>
/// ATBaseMananger_BJ
/// </summary>
public class ATBaseMananger_BJ : ATBaseMananger
{

    public override void InitTask()
    {
        base.InitTask();
        (baseItems[0] as AT_IssueTask_JJLP_BJ).InitJJLP();
        (baseItems[10] as AT_IssueTask_GD_BJ).InitGD();
        (baseItems[2] as AT_IssueTask_SHHH_BJ).InitSHHH();
        (baseItems[9] as AT_IssueTask_LYBB_BJ).tC_Game0_TST_BJ.InitTST();
        (baseItems[12] as AT_IssueTask_ZLYYY_BJ).tC_Game1_NC_BJ.InitNC();
    }
}
