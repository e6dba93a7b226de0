/*
 * Ordered-tap task. The pattern sprites start invisible with their boxes off and fade to half
 * alpha when the task is accepted. Elements must then be tapped in index order 0, 1, 2 and so on.
 * Each correct tap floats its element upward and fades its pattern in fully, and the sixth correct
 * tap completes the task. Any out-of-order tap fails it, and TaskEnd fades all patterns out.
 */
using DG.Tweening;
using UnityEngine;
public class AT_Task_13YuJingPing_SY : AT_IssueTask
{
    public IElmement[] elemnt_jinwen;
    private int nowClickCount = 0;
    public override void Awake()
    {
        base.Awake();
        for (int i = 0; i < elemnt_jinwen.Length; i++)
        {
            // Boxes are off and alpha is zero so the patterns are neither tappable nor visible
            // before acceptance.
            elemnt_jinwen[i].ElementContent.SetBoxState(false);
            elemnt_jinwen[i].ElementContent.SprteR.color = HCUtils.alpha0Color;
        }
    }

    public override void InitTask()
    {
        base.InitTask();
    }

    protected override void ClickTriggerEle()
    {
        if (!this.isTaskTrigger)
        {
            //加入背包
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, this.GetTaskCountInfo(false)))
            {
                for (int i = 0; i < elemnt_jinwen.Length; i++)
                {
                    int _i = i;
                    elemnt_jinwen[_i].ElementContent.SprteR.DOFade(0.5f, 1f);
                }
            }
        }
        // Runs whether or not the collect box accepted the task above.
        base.ClickTriggerEle();
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        HCUtils.DLog(clickItemIndex);
        // Turning the box off stops the same element from being tapped a second time.
        this.ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        ClickQiQiu(clickItemIndex);
        AddTaskInfo();
        LevelSceneMananger.Instance.CollectBox.ClickATTask(this, this.GetTaskCountInfo(false));
    }

    void ClickQiQiu(int count)
    {
        // Example: after taps on 0 and 1, nowClickCount is 2, so tapping element 2 advances and
        // tapping element 3 fails the task.
        if (nowClickCount == count)
        {
            // Floats to world Y 18 over a random time between 2.5 and 5 seconds.
            ATelements[count].ElementContent.transform.DOMoveY(18, Random.Range(2.5f, 5f));
            elemnt_jinwen[count].ElementContent.SprteR.DOFade(1f, 0.5f);
            nowClickCount++;
            if (nowClickCount == 6)
            {
                Debug.Log("任务完成");
                CompleteTask(Vector3.zero);
            }
        }
        else
        {
            Debug.Log("任务失败!");
            TaskManualFail();
        }
    }

    protected override void TaskEnd()
    {
        base.TaskEnd();
        for (int i = 0; i < elemnt_jinwen.Length; i++)
        {
            int _i = i;
            elemnt_jinwen[_i].ElementContent.SprteR.DOFade(0f, 1f);
        }
    }
}
