using DG.Tweening;
using UnityEngine;

/// <summary>
/// The character who gives a task. A task icon above the head shows its state: T while the task
/// can be taken, E while it runs, Q when it is done and its reward waits, W when it failed.
/// Tapping the icon is tapping the character.
/// </summary>
public class AT_TriggerElement : ChatElement
{
    [InspectorAddTileAndStyleAttribute("任务图标位置", "")]
    public Transform TaskIconPos;
    [InspectorAddTileAndStyleAttribute("可接任务标记", "")]
    public GameObject TMark;
    [InspectorAddTileAndStyleAttribute("任务进行中标记", "")]
    public GameObject EMark;
    [InspectorAddTileAndStyleAttribute("任务完成标记", "")]
    public GameObject QMark;
    [InspectorAddTileAndStyleAttribute("任务失败标记", "")]
    public GameObject WMark;

    protected AT_CollectElement finishElement;
    protected AT_TaskBase taskBase;

    /// <summary>
    /// CloseTMark hides the T mark for good, for tasks the level keeps secret.
    /// </summary>
    private bool isTMarkClosed;
    private ElementContent taskIconElement;

    /// <summary>
    /// The clickable icon: the ElementContent on TaskIconPos (one is added when it has none).
    /// </summary>
    public ElementContent TaskIconElement
    {
        get
        {
            if (taskIconElement == null)
            {
                taskIconElement = TaskIconPos.GetComponentInChildren<ElementContent>(true);
                if (taskIconElement == null)
                {
                    taskIconElement = TaskIconPos.gameObject.AddComponent<ElementContent>();
                }
            }
            return taskIconElement;
        }
    }

    public override void Awake()
    {
        base.Awake();
        // No task yet: no icon and no mark.
        HCUtils.Hide(TaskIconPos);
        ResetMark(TMark);
        ResetMark(EMark);
        ResetMark(QMark);
        ResetMark(WMark);
    }

    /// <summary>
    /// Arms the character for a task: the icon appears with the T mark and forwards its taps to
    /// the character. isKeepMark leaves the marks as they stand, for a task armed again in a later
    /// stage or round.
    /// </summary>
    public void InitTriggerState(AT_CollectElement _finishElement, AT_TaskBase _task, bool isKeepMark = false)
    {
        finishElement = _finishElement;
        taskBase = _task;

        HCUtils.Show(TaskIconPos);
        TaskIconElement.SetBoxState(true);
        TaskIconElement.SetClickState(true);
        TaskIconElement.SetL_ClickAction(() =>
        {
            ElementContent.Click(false);
        });

        ElementContent.SetClickState(true);
        if (isKeepMark)
        {
            return;
        }
        ResetMark(EMark);
        ResetMark(QMark);
        ResetMark(WMark);
        if (TMark != null)
        {
            TMark.transform.localScale = Vector3.one;
            TMark.SetActive(!isTMarkClosed);
        }
    }

    /// <summary>
    /// The task was taken: T gives way to E.
    /// </summary>
    public void TriggerGame()
    {
        SetMarkState(TMark, false, () =>
        {
            SetMarkState(EMark, true);
        });
    }

    /// <summary>
    /// Hides the T mark for the rest of the level.
    /// </summary>
    public void CloseTMark()
    {
        isTMarkClosed = true;
        HCUtils.Hide(TMark);
    }

    /// <summary>
    /// Shows or hides the T mark of a task not taken yet, as the level allows more tasks or not;
    /// a closed T mark stays hidden.
    /// </summary>
    public void SetTMarkLimit(bool isLimit)
    {
        if (TMark == null || isTMarkClosed || taskBase == null || !TaskIconPos.gameObject.activeSelf)
        {
            return;
        }
        if (EMark != null && EMark.activeSelf || QMark != null && QMark.activeSelf || WMark != null && WMark.activeSelf)
        {
            return;
        }
        TMark.SetActive(!isLimit);
    }

    /// <summary>
    /// The task ended. Done: E gives way to Q and the character talks as usual again. Failed: E
    /// goes, W shows and the character says failStr (text 622 when empty).
    /// </summary>
    public virtual void TaskEnd(bool isSuc, string failStr = "下次再来帮我把！")
    {
        ElementContent.SetClickState(false);
        ElementContent.RmL_AllAction();
        if (isSuc)
        {
            SetMarkState(EMark, false, () =>
            {
                SetMarkState(QMark, true);
                Init_Chat();
                ElementContent.SetClickState(true);
            });
        }
        else
        {
            SetMarkState(EMark, false, () =>
            {
                if (string.IsNullOrEmpty(failStr))
                {
                    Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(622).Item1);
                }
                else
                {
                    Init_Chat(true, failStr);
                }
                ElementContent.SetClickState(true);
                SetMarkState(WMark, true);
            });
        }
    }

    /// <summary>
    /// The reward was taken: the Q mark and the icon go, the character just talks. Its chat was
    /// set at TaskEnd; actions a task added to it since stay.
    /// </summary>
    public void TaskFinish()
    {
        ResetMark(EMark);
        ResetMark(WMark);
        SetMarkState(QMark, false, () =>
        {
            HCUtils.Hide(TaskIconPos);
        });
        ElementContent.SetClickState(true);
    }

    /// <summary>
    /// Pops a mark in or out; the callback runs when it is done, also for a missing mark.
    /// </summary>
    public void SetMarkState(GameObject mark, bool isShow, TweenCallback callBack = null)
    {
        if (mark == null)
        {
            callBack?.Invoke();
            return;
        }
        mark.transform.DOKill();
        if (isShow)
        {
            mark.transform.localScale = Vector3.zero;
            mark.SetActive(true);
            mark.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                callBack?.Invoke();
            });
        }
        else
        {
            if (!mark.activeSelf)
            {
                callBack?.Invoke();
                return;
            }
            mark.transform.DOScale(0, 0.2f).SetEase(Ease.InBack).OnComplete(() =>
            {
                mark.SetActive(false);
                mark.transform.localScale = Vector3.one;
                callBack?.Invoke();
            });
        }
    }

    private void ResetMark(GameObject mark)
    {
        if (mark == null) return;
        mark.transform.DOKill();
        mark.transform.localScale = Vector3.one;
        mark.SetActive(false);
    }
}
