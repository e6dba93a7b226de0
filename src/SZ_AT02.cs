/*
 * Runs a task whose trigger click first asks the level's collect box for permission, then triggers
 * the task and opens a price-guessing panel bound to this task. A second element opens game panel
 * 2 through the level manager. A failure shows a fail window and then a retry window: retry resets
 * and replays the first-trigger path, and declining fails the task and closes the panel. After
 * completion a delayed click handler sets the completed flag, which CheckingIsCanCloseTC compares
 * with isTaskGet.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class SZ_AT02 : AT_IssueTask
{
    [Space(20f)]
    public ElementContent ElementContent;


    [Header("文物正确价格")]
    public string currectVlaue;

    [Header("猜价格面板")]
    public SZ_TC_02_ChooseValuePanel ChooseValuePanel;

    private bool _isTaskCompleted { get; set; }
    public override void Awake()
    {
        base.Awake();
        ElementContent.AddL_ClickAction(Btn_OpenTheDoor);
        _isTaskCompleted = false;

    }
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;
        isChatAni = false;
        if (!isTaskTrigger)
        {
            // The collect box decides whether the task may start; on refusal FailToCLick runs and
            // the panel is not opened.
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                // Binding the panel happens only on the first trigger; later clicks skip straight
                // to opening it.
                ChooseValuePanel.InitPanel(this);
            }
            else
            {
                FailToCLick();
                return;
            }
        }
        // The panel opens only once the task has been triggered.
        ChooseValuePanel.OpenPanel();
    }

    void Btn_OpenTheDoor()
    {
        LevelSceneMananger.Instance.Click_OpenGamePanel(2);
    }

    public void TaskFailureDotings()
    {
        LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
        {
            LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
            {
                // Clearing isTaskTrigger sends the following ClickTriggerEle call back through the
                // collect-box check and panel setup, as on a fresh start.
                isTaskTrigger = false;
                InitTask();
                ClickTriggerEle();
            }, () =>
            {
                TaskManualFail();
                ChooseValuePanel.ClosePanel();
            }, "胜败乃兵家常事， 您要重新来过吗？", -1);
        }, 1300, achievementID);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        // The completed flag is not set on completion itself: after 0.45 s a click action is added
        // to the trigger element, and only clicking it sets the flag.
        HCUtils.TimeTween(0.45f, null, () =>
        {
            triggerEle.ElementContent.AddL_ClickAction(() =>
            {
                _isTaskCompleted = true;
            });
        });
    
    }

    public override void TaskGot()
    {
        base.TaskGot();
    }

    /// <summary>
    /// 判断是否可以关闭游戏
    /// </summary>
    /// <returns></returns>
    public bool CheckingIsCanCloseTC()
    {
        // True when the completed flag and isTaskGet agree: both false or both true allow closing;
        // completed but not yet got gives false.
        return (!_isTaskCompleted && !isTaskGet) || (_isTaskCompleted && isTaskGet);
    }
}
