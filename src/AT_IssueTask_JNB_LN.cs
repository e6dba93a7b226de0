/*
 * Before the base setup runs, turns the trigger element into a task item named by dynamic text
 * 2526 and adds it to ATelements. This happens only when achievement flag 9 is complete; otherwise
 * InitTask returns and nothing is set up.
 */
using UnityEngine;

public class AT_IssueTask_JNB_LN : AT_IssueTask
{
    public AT_TriggerElement jcb_TriggerElement;
    string dialogTxt;

    public override void InitTask()
    {
        //过去成就3，3期显示的时候才显示任务图标
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[9] == false) return;

        //效果是：任务没出来的时候不显示
        AT_TaskItem jcb_taskItem = jcb_TriggerElement.gameObject.AddComponent<AT_TaskItem>();
        Destroy(jcb_TriggerElement.GetComponent<AT_TriggerElement>());
        dialogTxt = MonoSingleton<CFGMananger>.Instance.GetDynamicText(2526).Item1;
        jcb_taskItem.taskItemName = dialogTxt;
        jcb_taskItem.taskNameLocalizationID = 2526;
        ATelements.Add(jcb_taskItem);

        base.InitTask();
    }
}
