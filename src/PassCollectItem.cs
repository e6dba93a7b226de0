/*
 * Drives one slot of a collection bar, which shows either a collected item that flies in or an
 * achievement task with an optional countdown. InitItem empties the slot. For an item,
 * InitGetElementAndAction registers it and GetCollectElementMove plays the flight. For a task,
 * InitATElement or InitATAndGot registers it. Update runs the countdown, shrinking colour images
 * at thresholds, and on expiry it either fails the task or opens a window whose answer reaches
 * IsAddTime. Failure ends in InitItem with the same index, and clicks go to the action set through
 * AddL_OnClick.
 */
using DG.Tweening;
using HCFrame;
using HCFrame.HCSound;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图标类型
/// </summary>
public class PassCollectItem : MonoBehaviour
{
    /// <summary>
    /// Set true by InitATAndGot, by AchieveItemGot and when the item flight completes; only Awake
    /// sets it false, and InitItem leaves it unchanged.
    /// </summary>
    [InspectorLabelChange("是否完全占用了这个格子（不会取消占用）", true)]
    public bool isItemComplete = false;
    RectTransform rect_Main;
    Button btn_main;

    public CollectType itemType;
    [InspectorAddTileAndStyle("特产物相关", "")]
    public GameObject obj_CollectModel;
    CollectElement element;
    public int itemIndx;
    public Image img_Normal;
    public Text txt_NormalCount;
    public Image img_TitleDi;
    public Text txt_Title;
    public Transform targetPos;

    public GhostEffect_UGUI effect;

    [InspectorAddTileAndStyle("解密相关", "")]
    public GameObject obj_JMModel;
    public RectTransform img_achieveDi_Normal;
    public GameObject img_achieveDi_Get;
    public Image img_shadow;
    public Image img_shadowFillAmount;
    public Image img_AT;
    public Text txt_Time;
    public Image img_IssueHead;
    public RectTransform rect_Times;
    AT_TaskBase itemBase;
    public Text txt_Count;
    public GameObject obj_waitGet;

    Action getEleStartAction;
    Action getELeEndAction;

    public AnimationCurve ease;

    float setTime;
    bool isReduceTime;
    public Image[] obj_Colors;
    /// <summary>
    /// Index 0 records that the yellow threshold has fired and index 1 the red one, so each shrink
    /// runs once until ResetColor clears them.
    /// </summary>
    bool[] isSetAni = new bool[2];
    //时间低于+++s后变成黄色
    float yellowColorTime = 90;
    //时间低于+++s后变成红色
    float redColorTime = 30;
    bool isSeeAdving;
    bool isPauseTime = false;

    /// <summary>
    /// True after InitItem and false once an item or task is registered in the slot.
    /// </summary>
    public bool isCanUse=true;

    /// <summary>
    /// Longest side, in UI units, that GetSetSizeData allows for a sprite.
    /// </summary>
    public float imageMaxLenth = 66;

    Action<PassCollectItem> onClickAction;

    Sequence moveTween;

    void Awake()
    {
        rect_Main = transform.Find("main").GetComponent<RectTransform>();
        btn_main = transform.Find("main/btn").GetComponent<Button>();
        btn_main.onClick.AddListener(Click);
        // The timer panel starts hidden at zero scale; StartReduceTime scales it in.
        rect_Times.transform.localScale = Vector3.zero;
        HCUtils.Hide(txt_Count.gameObject);
        //默认格子没有满
        isItemComplete = false;
    }

    /// <summary>
    /// 格子初始化
    /// </summary>
    public void InitItem(int _itemIndx, Transform _targetPos = null)
    {
        if (_targetPos != null)
        {
            targetPos = _targetPos;
        }
        isPauseTime = false;
        isSeeAdving = false;
        isReduceTime = false;
        itemType = CollectType.None;
        ResetColor();
        obj_waitGet.transform.DOScale(0, 0.1f);
        itemIndx = _itemIndx;
        obj_JMModel.transform.localScale = Vector3.one;
        txt_NormalCount.transform.localScale = Vector3.zero;
        HCUtils.Hide(img_Normal.gameObject);
        img_TitleDi.transform.localScale = Vector3.zero;
        HCUtils.Hide(obj_JMModel.gameObject);
        HCUtils.Hide(img_achieveDi_Get.gameObject);
        // The collapsed background size; TriggerAchieve stretches it to 98x114.
        img_achieveDi_Normal.sizeDelta = new Vector2(98, 94);
        img_shadow.transform.localScale = Vector3.zero;
        img_shadowFillAmount.transform.localScale = Vector3.zero;
        img_shadowFillAmount.fillAmount = 0;
        img_AT.transform.localScale = Vector3.zero;
        txt_Time.transform.localScale = Vector3.zero;
        itemBase = null;
        isCanUse = true;
    }
    /// <summary>
    /// 启动完成成就动画
    /// </summary>
    /// <param name="_item"></param>
    public void InitATElement(AT_TaskBase _item)
    {
        //注册AT  
        isCanUse = false;
        itemType = CollectType.achieveElement;
        BaseStateChangeModel();
        itemBase = _item;
        // The count text is shown only when the task asks for it; ClickFlash fills it in later.
        if (itemBase.isShowFinishCount)
        {
            HCUtils.Show(txt_Count.gameObject);
        }
        img_IssueHead.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetIssueHead(_item.achievementID);
        // GetSetSizeData also assigns this sprite to img_Normal, so each of these three calls
        // changes img_Normal as a side effect.
        img_shadow.rectTransform.sizeDelta = GetSetSizeData(MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(_item.achievementID));
        img_shadowFillAmount.rectTransform.sizeDelta = GetSetSizeData(MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(_item.achievementID));
        img_AT.rectTransform.sizeDelta = GetSetSizeData(MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(_item.achievementID));
        img_shadow.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(_item.achievementID);
        img_AT.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(_item.achievementID);
        img_shadowFillAmount.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(_item.achievementID);
        // Starts the background stretch, which decides at its end whether a countdown runs.
        TriggerAchieve();
    }
    /// <summary>
    /// 成就动画一加载就已经通关了
    /// </summary>
    /// <param name="_item"></param>
    public void InitATAndGot(int achieveID,AT_TaskBase _item)
    {
        HCUtils.Hide(txt_Count.gameObject);
        //注册AT  
        isCanUse = false;
        itemType = CollectType.achieveElement;
        BaseStateChangeModel();
        itemBase = _item;
        img_IssueHead.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetIssueHead(achieveID);
        img_shadow.rectTransform.sizeDelta = GetSetSizeData(MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(achieveID));
        img_shadowFillAmount.rectTransform.sizeDelta = GetSetSizeData(MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(achieveID));
        img_AT.rectTransform.sizeDelta = GetSetSizeData(MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(achieveID));
        img_shadow.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(achieveID);
        img_shadowFillAmount.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(achieveID);
        img_AT.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(achieveID);

        var seq = DOTween.Sequence();
        isItemComplete = true;
        seq.InsertCallback(0, () =>
        {
            HCUtils.Show(img_achieveDi_Get.gameObject);
        });
        seq.Insert(0.2f, img_AT.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack));
    }
    /// <summary>
    /// 成就索引闪烁动画
    /// </summary>
    /// <param name="count"></param>
    public void ClickFlash(string count)
    {
        // count is expected as "done/total". For example, "3/5" fills the progress image to 0.6
        // over 0.2s.
        txt_Count.text = count;
        var afterStr = count.Split('/');
        img_shadowFillAmount.DOFillAmount(HCUtils.StringToFloat(afterStr[0]) / HCUtils.StringToFloat(afterStr[1]), 0.2f);
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ChangeStateImediate(null);
    }
    /// <summary>
    /// 完成成就
    /// </summary>
    public void AchieveFinishStopTime()
    {
        Debug.Log("成就完成");
        // Stops the countdown before showing the wait-to-collect marker and the two achievement
        // windows for this task.
        AchieveStopTime();
        obj_waitGet.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack);
        //成就完成界面
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetSucTellTC().OpenSucWindow(itemBase.achievementID);
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetSouInfoTC_LevelTC().AddAchieveFinishInfo(itemBase.achievementID);
    }
    /// <summary>
    /// 只标记完成状态
    /// </summary>
    public void AchieveStopTime()
    {
        HCUtils.Hide(txt_Count.gameObject);
        isReduceTime = false;
        TimeAni(false);
    }
    /// <summary>
    /// 时间到了，我们还没有完成
    /// </summary>
    public void TimeOutFail()
    {
        Debug.Log("超时");
        isReduceTime = false;
        // TaskFail runs first. A throw from TaskTimeOut is caught and logged with the task ID, so
        // the slot still resets.
        TaskFail();
        try
        {
            itemBase.TaskTimeOut();
        }
        catch
        {
            Debug.LogError(itemBase.achievementID + "关闭失败");
        }
    }
    /// <summary>
    /// 手动关闭
    /// </summary>
    public void ManualFail()
    {
        isReduceTime = false;
        TaskFail();
    }

    /// <summary>
    /// The order matters: the timer hides, then the task model shrinks, and only then does InitItem
    /// clear the slot, keeping its index.
    /// </summary>
    void TaskFail()
    {
        //动画
        TimeAni(false, () =>
        {
            Debug.Log("任务失败动画TODO");
            obj_JMModel.transform.DOScale(0, 0.2f).SetEase(Ease.InQuint).OnComplete(() =>
            {
                HCUtils.Hide(obj_JMModel);
                InitItem(itemIndx);
            });
        });
    }
    public int GetAchieveELementID()
    {
        // -1 means no task is registered in this slot.
        if (itemBase != null)
        {
            return itemBase.achievementID;
        }
        return -1;
    }
    public string GetAchieveELementName()
    {
        if (itemBase != null)
        {
            return itemBase.taskName;
        }
        else
        {
            Debug.LogError("这个Item没有被注册进入 请检查！");
            return "";
        }
    }
    /// <summary>
    /// 成就背景到伸直
    /// </summary>
    void TriggerAchieve()
    {
        // The progress image scales in alongside the sequence. The sequence stretches the
        // background, then scales in the shadow, and finally starts a countdown unless the task's
        // finish time is 0.
        Sequence seq = DOTween.Sequence();
        img_shadowFillAmount.transform.DOScale(Vector3.one, 0.3f);
        seq.Append(img_achieveDi_Normal.DOSizeDelta(new Vector2(98, 114), 0.3f).SetEase(Ease.OutBack));
        seq.Append(img_shadow.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack)).OnComplete(() =>
        {
            if (itemBase.GetTaskFinishTime() == 0)
            {
                Debug.Log("无限时任务");
                return;
            }
            Debug.Log("限时任务");
            StartReduceTime(itemBase.GetTaskFinishTime());
        });
    }
    public void AchieveItemGot()
    {
        Sequence seq = DOTween.Sequence();
        HCUtils.Show(img_achieveDi_Get.gameObject);
        obj_waitGet.transform.DOScale(0, 0.1f);
        seq.Insert(0, img_shadowFillAmount.transform.DOScale(Vector3.zero, 0.1f).SetEase(Ease.InQuint));
        seq.Insert(0, img_shadow.transform.DOScale(Vector3.zero, 0.1f).SetEase(Ease.InQuint));
        seq.Insert(0.05f, img_AT.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack));
        isItemComplete = true;
    }
    /// <summary>
    /// Must come before GetCollectElementMove, which uses the element and both actions stored here.
    /// </summary>
    public void InitGetElementAndAction(CollectElement _element, Action _startAction = null, Action _endAction = null)
    {
        isCanUse = false;
        itemType = CollectType.collectElement;
        BaseStateChangeModel();
        element = _element;
        getEleStartAction = _startAction;
        getELeEndAction = _endAction;
    }
    /// <summary>
    /// 获取收集元素飞行
    /// </summary>
    /// <param name="_startPos"></param>
    /// <param name="_endPos"></param>
    public void GetCollectElementMove(Vector3 startRotate, Sprite itemSprite, Vector2 startSize, Vector3 _startPos, Vector2 _endPos, Sprite collctSprite, int collectCount, bool isOpenEffect = false)
    {
        txt_NormalCount.text = "x" + collectCount;
        getEleStartAction?.Invoke();
        HCUtils.Show(img_Normal.gameObject);
        img_Normal.rectTransform.localEulerAngles = startRotate;
        //改变形态展示物体大小
        img_Normal.rectTransform.sizeDelta = startSize;
        img_Normal.transform.position = _startPos;
        img_Normal.sprite = itemSprite;
        img_Normal.SetNativeSize();
        img_Normal.transform.SetLocalPositionZ(0);
        img_Normal.transform.localScale = Vector3.one * MonoSingleton<LevelSceneMananger>.Instance.CollectMgr.collectScaleShowValue;
        Sequence seq = DOTween.Sequence();
        seq.Insert(0, img_Normal.transform.DOScale(MonoSingleton<LevelSceneMananger>.Instance.CollectMgr.collectScaleMaxValue, 0.15f));
        
        seq.Insert(0.1f, img_Normal.transform.DOLocalMove(_endPos, 0.65f).SetSpeedBased(true).SetEase(ease));

        seq.Insert(0.5f, img_Normal.transform.DOScale(Vector3.one* MonoSingleton<LevelSceneMananger>.Instance.CollectMgr.collectScaleMinValue, 0.25f));
        seq.InsertCallback(0.8f, () =>
        {
            // GetSetSizeData also assigns collctSprite to img_Normal, so this step swaps the
            // flying sprite for the collected one as well as fitting its size.
            img_Normal.rectTransform.sizeDelta = GetSetSizeData(collctSprite);
            img_Normal.transform.localScale = Vector3.one;
            img_Normal.transform.localRotation = Quaternion.identity;
        });
        seq.InsertCallback(0.95f, () =>
        {
            txt_NormalCount.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);
            txt_Title.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
            // The title comes from the specialty config, keyed by the element's ID converted with
            // the current level ID.
            txt_Title.text = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SpecialtyCFGDataAsset>().GetSpeicialtyInfo(HCUtils.ConvertToAbsoluteID(element.collectItemSpecialID, MonoSingleton<LevelSceneMananger>.Instance.levelID, false)).specialtyName;
            img_TitleDi.transform.DOScale(1, 0.15f);
        });
        // The slot counts as complete, and the end action runs, only after every inserted step has
        // played.
        seq.OnComplete(() =>
        {
            isItemComplete = true;
            getELeEndAction?.Invoke();
        });
        // The effect runs between 0.5s and 0.8s, the span in which the image shrinks before its
        // sprite is swapped.
        if (isOpenEffect)
        {
            seq.InsertCallback(0.5f, () =>
            {
                effect.OpenAi(collctSprite, startSize);
            });
            seq.InsertCallback(0.8f, () =>
            {
                effect.EndAni();
            });
        }
    }
    /// <summary>
    /// //根据图片大小比例变化自身缩放
    //过大的情况下 我们需要进行缩放赋值
    /// </summary>
    /// <param name="_sprite"></param>
    /// <returns></returns>
    Vector2 GetSetSizeData(Sprite _sprite)
    {
        if (_sprite == null)
        {
            Debug.LogError("Sprite is null");
            return Vector2.zero;
        }
        var timesValue = _sprite.rect.width / _sprite.rect.height;
        // Side effect: img_Normal takes this sprite.
        img_Normal.sprite = _sprite;
        if (timesValue > 1)
        {
            if (_sprite.rect.width > imageMaxLenth)
            {
                return new Vector2(imageMaxLenth, imageMaxLenth / timesValue);
            }
            else
            {
                return _sprite.rect.size;
            }
        }
        else
        {
            if (_sprite.rect.height > imageMaxLenth)
            {
                return new Vector2(imageMaxLenth * timesValue, imageMaxLenth);
            }
            else
            {
                return _sprite.rect.size;
            }
        }
    }
    /// <summary>
    /// true表示收集元素 false表示成就并返回对就成就索引并-1
    /// </summary>
    /// <returns></returns>
    public (bool,int,int) IsCollectElement()
    {
        // With no collect element, the slot is read as a task: the result is the task ID and -1 in
        // place of a count.
        if (element == null)
        {
            return (false, itemBase.achievementID, -1);
        }
        return (true, element.collectItemSpecialID, element.collectItemCount);
    }
    public int GetCollectID()
    {
        return element.collectItemSpecialID;
    }
    void BaseStateChangeModel()
    {
        // itemType must be set before this call, since it alone chooses which model is shown.
        if (itemType == CollectType.collectElement)
        {
            HCUtils.Show(obj_CollectModel);
            HCUtils.Hide(obj_JMModel);
        }
        else
        {
            HCUtils.Show(obj_JMModel);
            HCUtils.Hide(obj_CollectModel);
        }
    }

    void ResetColor()
    {
        // Restores every colour image and clears the threshold flags, so the yellow and red
        // shrinks can fire again.
        for (int i = 0; i < obj_Colors.Length; i++)
        {
            obj_Colors[i].transform.localScale = Vector3.one;
        }
        isSetAni[0] = false;
        isSetAni[1] = false;
    }
    /// <summary>
    /// 按时间轴移动
    /// </summary>
    /// <param name="_setTime"></param>
    void StartReduceTime(float _setTime)
    {
        // Time only starts falling after the panel has scaled in and the time text has popped in.
        rect_Times.transform.DOScale(1, 0.15f).OnComplete(()=> {
            txt_Time.text = ((int)_setTime) + "s";
            setTime = _setTime;
            TimeAni(true, () =>
            {
                isReduceTime = true;
            });
        });
    }

    public void SetIsSeeAdvState(bool f)
    {
        isSeeAdving = f;
    }

    public void SetIsPauseState(bool f)
    {
        isPauseTime = f;
    }

    void Update()
    {
        // Watching an ad or a pause freezes the countdown without clearing it.
        if (isSeeAdving)
        {
            return;
        }
        if (isPauseTime)
        {
            return;
        }
        if (isReduceTime)
        {
            setTime -= Time.deltaTime;
            txt_Time.text = ((int)setTime) + "s";
            // Starting from 120s, obj_Colors[2] shrinks once setTime reaches 90 and obj_Colors[1]
            // once it reaches 30, so the array needs at least three entries.
            if (setTime <= yellowColorTime && !isSetAni[0])
            {
                isSetAni[0] = true;
                obj_Colors[2].transform.DOScale(0, 0.25f).SetEase(Ease.InQuint);
            }
            if (setTime <= redColorTime && !isSetAni[1])
            {
                isSetAni[1] = true;
                obj_Colors[1].transform.DOScale(0, 0.25f).SetEase(Ease.InQuint);
            }
            // Clearing isReduceTime first keeps this expiry branch from running again on later
            // frames.
            if (setTime < 0)
            {
                isReduceTime = false;
                txt_Time.text = "0s";
                //如果创建了未完成此时已经过了最后期限了
                if (MonoSingleton<LevelSceneMananger>.Instance.JuageIsGameOver())
                {
                    Debug.Log("游戏结束直接失败!");
                    TimeOutFail();
                }
                else
                {
                    //弹出看广告机会提示
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetFailIsAddTimeTC_YJTc().OpenFallWindow(IsAddTime,itemBase.achievementID);
                }

            }
        }
    }
    /// <summary>
    /// //时间到了还没有注册成功 提示观看视频加时
    /// </summary>
    void IsAddTime(bool f)
    {
        if (f)
        {
            Debug.Log("加时");
            ResetColor();
            // setTime rises from its slightly negative value to the task's addTime over 2s, and
            // the countdown resumes only when that tween finishes.
            DOTween.To(() => { return setTime; }, x => { setTime = x; }, itemBase.addTime, 2).OnUpdate(() =>
            {
                txt_Time.text = ((int)setTime) + "s";
            }).OnComplete(() =>
            {
                isReduceTime = true;
            });
        }
        else
        {
            TimeOutFail();
            Debug.Log("失败");
        }
    }

    void TimeAni(bool isStart, TweenCallback callback = null)
    {
        // Starting shows the time text and then calls back. Stopping hides the text, then starts
        // shrinking the panel and calls back at once without waiting for the panel.
        if (isStart)
        {
            txt_Time.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                callback?.Invoke();
            });
        }
        else
        {
            txt_Time.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InQuint).OnComplete(() =>
            {
                rect_Times.transform.DOScale(0, 0.2f).SetEase(Ease.InQuint);
                callback?.Invoke();
            });
        }
    }

    public void AddL_OnClick(Action<PassCollectItem> _action)
    {
        // Removing before adding keeps the same delegate from being subscribed twice and firing
        // twice per click.
        onClickAction -= _action;
        onClickAction += _action;
    }

    public void RemL_OnClick()
    {
        onClickAction = null;
    }

    void Click()
    {
        onClickAction?.Invoke(this);
    }

    public void Up()
    {
        // Killing the previous tween keeps Up and Down from moving the same transform at once.
        if (moveTween != null)
        {
            moveTween.Kill();
        }
        moveTween = DOTween.Sequence();
        moveTween.Insert(0, rect_Main.DOLocalMoveY(20, 0.3f));
        moveTween.Insert(0, rect_Main.DOScale(1.07f, 0.2f));
    }

    public void Down()
    {
        if (moveTween != null)
        {
            moveTween.Kill();
        }
        moveTween = DOTween.Sequence();
        moveTween.Insert(0, rect_Main.DOLocalMoveY(0, 0.2f));
        moveTween.Insert(0, rect_Main.DOScale(1f, 0.1f));
    }

    public int GetItemBaseID()
    {
        if (itemBase != null)
        {
            return itemBase.achievementID;
        }
        else
        {
            return -1;
        }
    }

    public AT_TaskBase GetItemBase()
    {
        return itemBase;
    }

    public bool GetAchieveIsTrigger()
    {
        // True while the slot is not complete.
        return !isItemComplete;
    }
}
