/*
 * Incense timing task. InitTask gives the four sticks their starting values, and on acceptance
 * each stick gets End as its callback and an enabled button. End counts stick completions. The
 * first one starts a timer that Update advances. When all sticks are done, the timer stops and the
 * task completes if the time is within allowTimeSpane seconds; otherwise the task fails. TaskGot
 * and completion pass true and false to the popup's SetCanClsoeState.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Task_1_HHLFZ_SY : AT_IssueTask
{
    public int gameID = 1;

    public ElementContent elementGame;

    [InspectorAddTileAndStyleAttribute("香", "")]
    public TC_Game_1HHLFZ_Xiang_SY[] xiang;

    [InspectorAddTileAndStyleAttribute("游戏的弹窗", "")]
    public TC_Game_1HHLFZ_SY gameTC;

    [InspectorAddTileAndStyleAttribute("允许的时间失败间隔", "")]
    public float allowTimeSpane = 2;
    private int reciveCount = 0;
    float time = 0;
    private bool isCountTime;

    public override void Awake()
    {
        base.Awake();
        elementGame.SetL_ClickAction(() =>
        {
            LevelSceneMananger.Instance.Click_OpenGamePanel(gameID);
        });
    }

    public override void InitTask()
    {
        base.InitTask();
        finishElement.Show();
        // Values are set by fixed index, so xiang needs at least four entries.
        xiang[0].SetXiangValue(0.25f);
        xiang[1].SetXiangValue(0);
        xiang[2].SetXiangValue(0.5f);
        xiang[3].SetXiangValue(0.75f);
    }

    protected override void ClickTriggerEle()
    {
        if (!this.isTaskTrigger)
        {
            //加入背包
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, this.GetTaskCountInfo(false)))
            {
                for (int i = 0; i < xiang.Length; i++)
                {
                    xiang[i].AddCallBack(End);
                    xiang[i].SetBtnState(true);
                }
            }
        }

        base.ClickTriggerEle();
    }


    void End()
    {
        this.reciveCount++;
        // Timing starts at the first finished stick, not at acceptance. Example: with the fourth
        // stick done 1.8 seconds after the first, 1.8 <= 2 completes the task.
        if (reciveCount == 1)
        {
            time = 0;
            isCountTime = true;
        }
        if (reciveCount >= xiang.Length)
        {
            
            isCountTime = false;
            Debug.Log(time);
            if (time <= allowTimeSpane)
            {
                CompleteTask(Vector3.zero);
                gameTC.SetCanClsoeState(false);
            }
            else
            {
                TaskManualFail();
            }
        }
    }

    public override void TaskGot()
    {
        base.TaskGot();
        gameTC.SetCanClsoeState(true);
    }

    private void Update()
    {
        if (isCountTime)
        {
            time += Time.deltaTime;
        }
    }
}
