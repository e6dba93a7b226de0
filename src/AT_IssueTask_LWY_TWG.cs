/*
 * Hands its dialog to the TC_Game3_LWY_TWG game instead of a chat bubble. It shows exitBtn when a
 * start is refused or the items are collected, and hides it on completion.
 */
using UnityEngine;
#pragma warning disable CS0246

public class AT_IssueTask_LWY_TWG : AT_IssueTask
{
    public TC_Game3_LWY_TWG tC_Game3_LWY_TWG;
    public GameObject exitBtn;
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;
        isChatAni = true;
        // Once the task is triggered, further trigger clicks do nothing here.
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                tC_Game3_LWY_TWG.ClickDialog();
                TriggerTask();
                triggerEle.TriggerGame();
                InitATItem();
            }
            else
            {
                exitBtn.Show();
                FailToCLick();
            }
        }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        isTaskEnd = true;
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.FinishTask(achievementID);
        if (chatModel != null)
        {
            chatModel.EndChat();
        }
        triggerEle.TaskEnd(true, "下次再来帮我把！");
        exitBtn.Hide();
    }

    public override void TaskGot()
    {
        Debug.Log("任务物品收集");
        // If the collect box refuses the item, isTaskGet stays false and the finish element stays
        // visible.
        if(!MonoSingleton<LevelSceneMananger>.Instance.CollectBox.GotAchieveItem(this))
        {
            Debug.Log("收集失败！");
            return;
        }
        Debug.Log("收集成功！");
        isTaskGet = true;
        finishElement.Hide();
        finishElement.KillTween();
        exitBtn.Show();
    }
}
