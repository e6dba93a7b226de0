/*
 * Runs an achievement task built from clickable scene items. InitTask resets the counters and
 * binds each item's click to ClickAchieveItem; the first accepted click triggers the task, each
 * click raises nowCount, and reaching setCount calls CompleteTask, which shows finishElement after
 * a one-second delay. Clicking finishElement calls TaskGot, which marks the reward collected if
 * the collect box accepts it. Timeout and manual failure both go through CloseTask. Progress is
 * reported to LevelSceneMananger.Instance.CollectBox as a "now/required" string.
 */
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using System;
using DG.Tweening;
using Random = UnityEngine.Random;
using Spine;

public class AT_TaskBase : ATTask
{
    [InspectorAddTileAndStyleAttribute("成就物品Item", "")]
    public List<AT_TaskItem> ATelements;
    [InspectorAddTileAndStyleAttribute("需要展示提示光效的物品", "")]
    public EffectObj[] effectObjs;

    [InspectorLabelChangeAttribute("任务完成的时候下一局是否隐藏掉ATEle", true)]
    public bool isHideEleWhenFinish = false;
    [InspectorLabelChangeAttribute("任务触发时是否在物品栏显示数量", true)]
    public bool isShowFinishCount = true;
    [InspectorLabelChangeAttribute("是否在观看提示后展示位置特效",true)]
    public bool isShowTipsFindEffect = false;
    [InspectorLabelChangeAttribute("任务完成物品", true)]
    public AT_CollectElement finishElement;
    [InspectorLabelChangeAttribute("是否在看广告之后可以直接定位到触发点", true)]
    public bool isShowTriggerPos = false;
    [InspectorLabelChangeAttribute("定位的物体", true)]
    [SerializeField]
    protected ElementContent ele_Trigger;

    /// <summary>
    /// The reward object starts hidden, gets its click bound to TaskGot once here, and sits at
    /// local z -5 against the items' -4.
    /// </summary>
    public virtual void Awake()
    {
        finishElement.Hide();
        finishElement.ElementContent.SetL_ClickAction(TaskGot);
        finishElement.SetLocalPositionZ(-5f);

        ChangeATElementState(false);
    }

    public override void InitTask()
    {
        finishElement.isInit = true;
        Debug.Log("初始化任务:" + achievementID);
        ChangeATElementState(true);
        isTaskEnd = false;
        isTaskGet = false;
        isTaskTrigger = false;
        nowCount = 0;
        // The required count is the number of items, so each item is clicked once; with an empty
        // list setCount is 0 and the completion check never fires.
        setCount = ATelements.Count;

        InitATItem();
    }

    protected virtual void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].transform.SetLocalPositionZ(-4f);
            ATelements[i].InitControlAndID(this);
            // A per-iteration copy of i, so each lambda keeps its own index instead of sharing the
            // loop variable.
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(() =>
            {
                ClickAchieveItem(temp);
            });
        }
    }

    /// <summary>
    /// The first click must be accepted by the collect box before the task triggers, and there the
    /// progress string is read before AddTaskInfo; on later clicks it is read after. With three
    /// items the first click reports "0/3" and nowCount becomes 1, the second sets 2 and reports
    /// "2/3", and the third reaches 3 and completes at that item's ChatPos.
    /// </summary>
    protected virtual void ClickAchieveItem(int clickItemIndex)
    {
        if (isTaskTrigger == false)
        {
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                ATelements[clickItemIndex].ElementContent.SetBoxState(false);
                ATelements[clickItemIndex].isShowTipsEffect = false;
                TriggerTask();
                AddTaskInfo();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            ATelements[clickItemIndex].ElementContent.SetBoxState(false);
            ATelements[clickItemIndex].isShowTipsEffect = false;
            AddTaskInfo();
            LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        }

        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }

    }


    protected virtual void FailToCLick()
    {
        Debug.Log("格子满了暂时无法点击！或者限制个数了无法点击");
    }



    /// <summary>
    /// Sends the trigger statistic, opens the find effect and sets isTaskTrigger, which switches
    /// ClickAchieveItem to its later-click path.
    /// </summary>
    public override void TriggerTask()
    {
        Debug.Log("任务触发");
        StatisticsMgr.Instance.SetEvent("jnp_cf_n", HCUtils.ConvertToAbsoluteID(achievementID, LevelSceneMananger.Instance.levelID, true).ToString());
        LevelSceneMananger.Instance.OpenFindEffect(achievementID);
        isTaskTrigger = true;
    }

    /// <summary>
    /// Shared end path for timeout and manual failure: clears tip effects, logs the fail statistic,
    /// marks the task ended and strips item clicks before hiding the reward.
    /// </summary>
    public override void CloseTask()
    {
        Debug.Log("任务关闭");
        CloseATLightEffect();
        StatisticsMgr.Instance.SetEvent("jnp_sb_n", HCUtils.ConvertToAbsoluteID(achievementID, LevelSceneMananger.Instance.levelID, true).ToString());
        isTaskEnd = true;
        TaskEnd();
        finishElement.Hide();
    }

    public override void TaskTimeOut()
    {
        Debug.Log("任务时间结束！--->超时！");
        // The isTaskEnd check keeps a timeout from closing an already-ended task again.
        if (isTaskEnd == false)
        {
            CloseTask();
        }
    }
    /// <summary>
    /// Unlike the timeout, this informs the collect box first and closes without checking
    /// isTaskEnd.
    /// </summary>
    public override void TaskManualFail()
    {
        Debug.Log("手动使任务失败！");
        LevelSceneMananger.Instance.CollectBox.ItemTaskFail(achievementID);
        CloseTask();
    }


    protected virtual void TaskEnd()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            // Every click action is removed before Init_Chat(false) runs, so task clicks stop
            // counting.
            ATelements[i].ElementContent.RmL_AllAction();
            ATelements[i].Init_Chat(false);
        }
    }

    protected void CloseATLightEffect()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].isShowTipsEffect = false;
        }
    }
    public void CompleteTask()
    {
        CompleteTask(Vector3.zero);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        Debug.Log("任务完成:" + achievementID);
        CloseATLightEffect();
        // The reward moves to the completion point at once but is shown only after a one-second
        // timer.
        LevelSceneMananger.Instance.CollectBox.FinishTask(achievementID);
        finishElement.transform.position = completePos;
        HCUtils.TimeTween(1f, null, () =>
        {
            finishElement.Show();
        });
    }



    public override void TaskGot()
    {
        Debug.Log("任务物品收集");
        // isTaskGet becomes true only when the collect box accepts; on refusal the reward stays
        // shown.
        if (LevelSceneMananger.Instance.CollectBox.GotAchieveItem(this))
        {
            Debug.Log("收集成功！");
            isTaskGet = true;
            finishElement.Hide();
            finishElement.KillTween();
        }
        else
        {
            Debug.Log("收集失败！");
        }
    }

    public virtual void AchieveTaskFinish()
    {
        TaskGot();
    }

    /// <summary>
    /// isAutoAdd previews the next count without changing state: with nowCount 1 and setCount 3 it
    /// returns "2/3", otherwise "1/3".
    /// </summary>
    public virtual string GetTaskCountInfo(bool isAutoAdd = false)
    {
        if (isAutoAdd == true)
        {
            return (nowCount + 1).ToString() + "/" + setCount.ToString();
        }
        else
        {
            return nowCount.ToString() + "/" + setCount.ToString();
        }
    }

    public virtual void AddTaskInfo()
    {
        nowCount++;
    }


    public virtual int GetTaskFinishTime()
    {
        return finishTime;
    }

    /// <summary>
    /// Acts only when isHideEleWhenFinish is set; otherwise item visibility is left alone, so
    /// Awake's hide call does nothing by default.
    /// </summary>
    public virtual void ChangeATElementState(bool f)
    {
        if (isHideEleWhenFinish)
        {
            for (int i = 0; i < ATelements.Count; i++)
            {
                ATelements[i].MainObj.SetActive(f);
            }
        }
        else
        {
            return;
        }

    }

    public bool GetAchieveIsFinish()
    {
        return isTaskGet;
    }


    public bool IsATHaveTrigger()
    {
        return isHaveTriggerTask;
    }

    public virtual void SeTAtInfo(WLocalLizationAsset.ATLanguageInfo.ATInfo info)
    {
        taskName = info.taskName;
    }

    public virtual void SetAtCFGInfo(LevelInfoCFG.ATConfigs config)
    {
        isHideEleWhenFinish = config.isHideEleWhenFinish;
        isShowFinishCount = config.isShowFinishCount;
        isShowTipsFindEffect = config.isShowTipsFindEffect;
        isShowTriggerPos = config.isShowTriggerPos;
    }

    /// <summary>
    /// Returns ele_Trigger only when isShowTriggerPos is on; with the flag on but nothing assigned
    /// it logs an error, and both other cases return null.
    /// </summary>
    public virtual ElementContent GetTriggerPosInfo()
    {
        if(isShowTriggerPos == true && ele_Trigger == null)
        {
            Debug.LogError("未找到成就触发位置请配置 成就ID：" + achievementID);
            return null;
        }

        if(isShowTriggerPos == false)
        {
            return null;
        }

        return ele_Trigger;
    }
}
