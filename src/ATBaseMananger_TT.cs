/*
 * When achievement slot 10 is already complete after base setup, shows the biandan object of the
 * task with base ID 10.
 */
using UnityEngine;

public class ATBaseMananger_TT : ATBaseMananger
{
    public override void InitTask()
    {
        base.InitTask();
        var completeInfo = LevelSceneMananger.Instance.GetATAchieveIsCompleteInfo();

        if (completeInfo[10])
        {
            HCUtils.Show((LevelSceneMananger.Instance.BaseIDGetAT(10) as AT_IssueTask_MB_TT).biandan);
        }
    }
}
