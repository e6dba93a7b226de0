/*
 * A pick-the-right-items task. Each correct achievement click reveals the next tape in tapes. A
 * click on any decoy in othertapes fails the task once, through the fail window and the decoy's
 * own chat. If achievement slot 13 is already complete at Start, every tape is shown at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class AT_IssueTask_ZZBX_TT : AT_IssueTask
{
    public List<AT_TaskItem_TT> othertapes;

    public List<Transform> tapes;

    private bool isOver = false;

    private int currentIdx = 0;

    private void Start()
    {
        var completeInfo = LevelSceneMananger.Instance.GetATAchieveIsCompleteInfo();

        if (completeInfo[13])
        {
            for (int i = 0; i < tapes.Count; i++)
            {
                HCUtils.Show(tapes[i]);
            }
        }
    }

    protected override void InitATItem()
    {
        base.InitATItem();

        for (int i = 0; i < othertapes.Count; i++)
        {
            int index = i;
            othertapes[i].ElementContent.SetL_ClickAction(() =>
            {
                if (isOver)
                {
                    return;
                }
                isOver = true;

                LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    TaskManualFail(), failTipChatText: 1225, achievementID);
                othertapes[index].ShowChat();
            });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);

        // Once every tape is shown, the out-of-range exception from further clicks is swallowed.
        try
        {
            HCUtils.Show(tapes[currentIdx]);
            currentIdx++;
        }
        catch { }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        // Also blocks decoy clicks after completion.
        isOver = true;
    }
}
