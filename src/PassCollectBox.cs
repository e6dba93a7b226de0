/*
 * Manages a row of collection slots for a level and the sliding panel that holds them. Init binds
 * each slot to its target transform and click handler, then restores the panel state. Collect
 * clicks and achievement tasks each claim the first free slot, while other calls find a slot by
 * its achievement element ID or base ID. Whenever a slot finishes, JudgeIsAllGameOver is the
 * completion callback and ends the level once every slot is complete. The panel tweens share one
 * DOTween sequence, and that sequence is killed before each new open or close.
 */
using System.Collections.Generic;
using QFramework;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 关卡收集箱
/// </summary>
public class PassCollectBox : MonoBehaviour
{
    /// <summary>
    /// Slots in display order. A slot's list index is also its index into targetPos and
    /// isOpenEffect.
    /// </summary>
    [SerializeField] protected List<PassCollectItem> items = new List<PassCollectItem>();
    [SerializeField] protected Transform[] targetPos;
    /// <summary>
    /// Per-slot effect flag read by slot index in ClickCollectModel. It is seeded with seven
    /// entries.
    /// </summary>
    [SerializeField] protected List<bool> isOpenEffect = new List<bool>() { false, false, false, false, false, false, false };
    /// <summary>
    /// Result of the last free-slot search as (found, slot, index). It is a field so the callback
    /// in ClickCollectModel can read it.
    /// </summary>
    private (bool, PassCollectItem, int) collectItemInfo;
    /// <summary>
    /// Holds the same kind of tuple as collectItemInfo, but for the achievement flows ClickATTask
    /// and GotAchieveItem.
    /// </summary>
    private (bool, PassCollectItem, int) achieveItemInfo;


    #region 整体收集箱和游戏控制机制

    /// <summary>
    /// 是否触发了背包打开动作
    /// </summary>
    public bool IsBackPackShow=true;
    /// <summary>
    /// 更改所有的是否关闭收集状态
    /// </summary>
    /// <param name="f"></param>
    public void ChangeIsSeeAdvState(bool f)
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetIsSeeAdvState(f);
        }
    }

    //初始化
    public void Init()
    {
        // The end flag is reset before the slots and the panel are set up. GameFinish sets it back
        // to true.
        isGameEnd = false;
        InitItem();
        InitBackPack();
    }


    private void InitItem()
    {
        for (int i = 0; i < items.Count; i++)
        {
            // targetPos is read by the same index, so it must have at least as many entries as
            // items.
            items[i].InitItem(i, targetPos[i]);
            items[i].AddL_OnClick(ClickModel);
        }
    }


    /// <summary>
    /// Finds the first slot whose isCanUse is set and writes (true, slot, index) into the given
    /// tuple. If there is none, or items is empty, it writes (false, null, -1).
    /// </summary>
    private void GetCollectItemInfo(ref (bool, PassCollectItem, int) _collectItemInfo)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].isCanUse)
            {
                _collectItemInfo = (true, items[i], i);
                return;
            }
        }

        _collectItemInfo = (false, null, -1);
    }

    private PassCollectItem GetCanUseCollectItem()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].isCanUse)
            {
                return items[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 判断收集箱是否已经满了
    /// </summary>
    /// <returns></returns>
    public bool JudgeIsFullItem()
    {
        // The box counts as full when no slot is usable, so an empty list also returns true.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].isCanUse)
                return false;
        }

        return true;
    }
    private void JudgeIsAllGameOver()
    {
        // Despite its name, isEnd becomes true as soon as one slot is incomplete. The finish
        // branch below runs only when every slot is complete, which includes an empty list.
        bool isEnd = false;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].isItemComplete == false)
            {
                isEnd = true;
                break;
            }
        }

        if (!isEnd)
        {
            Debug.Log("全部完成");
            StatisticsMgr.Instance.SetEvent("ditu_zdtc", LevelSceneMananger.Instance.levelID.ToString());
            GameFinish(items);
            // The cast yields null when the scene manager is a different subtype. The call then
            // throws, and the empty catch swallows it.
            try
            {
                (LevelSceneMananger.Instance as LevelSceneMananger_DH).StartGuideCompleteCollect();
            }
            catch
            {
            }
        }
    }


    //点击收集按钮
    public bool ClickCollectModel(CollectElement element, TweenCallback callback)
    {
        // The free slot is chosen first. Its reference must be in collectItemInfo before the
        // callback below reads it.
        GetCollectItemInfo(ref collectItemInfo);
        if (!collectItemInfo.Item1)
        {
            //若没有符合条件的收集箱
            TipsMgr.Instance.GetTipsFc().OpenWindow(20024);
            return false;
        }

        //触发推荐箱处理事件
        LevelSceneMananger.Instance.RecommendBoxMgr.ReciveSpecialItem(element.collectItemSpecialID, element.collectItemCount);

        // ChangeStateImediate invokes this callback before anything else. The lambda therefore
        // sees the collectItemInfo just found, and the panel is then opened if it was hidden.
        ChangeStateImediate(() =>
        {
            callback?.Invoke();
            // Moving the slot to the last sibling draws it above the other slots while the element
            // flies into it.
            collectItemInfo.Item2.transform.SetAsLastSibling();

            // JudgeIsAllGameOver is handed over as the completion action, so finishing this slot
            // can end the level.
            collectItemInfo.Item2.InitGetElementAndAction(element, null, JudgeIsAllGameOver);
            collectItemInfo.Item2.GetCollectElementMove(element.transform.eulerAngles, element.ElementContent.SprteR.sprite, element.ELementSpriteSize, element.ElementContent.transform.position, collectItemInfo.Item2.targetPos.localPosition, LevelSceneMananger.Instance.BaseIdGetCollectSprite(element.collectItemSpecialID), element.collectItemCount, isOpenEffect[collectItemInfo.Item3]);
        });

        return true;
    }

    /// <summary>
    /// Both FinishTask and FinishTime look up the slot by its achievement element ID. When no slot
    /// matches they log an error and do nothing.
    /// </summary>
    public void FinishTask(int achieveID)
    {
        (bool, PassCollectItem, int) info = isTriggerATElement(achieveID);
        if (!info.Item1)
        {
            Debug.LogError("解锁失败，未找到对应的ID。ID:" + achieveID);
            return;
        }

        info.Item2.AchieveFinishStopTime();
    }

    public void FinishTime(int achieveID)
    {
        (bool, PassCollectItem, int) info = isTriggerATElement(achieveID);

        if (!info.Item1)
        {
            Debug.LogError("解锁失败，未找到对应的ID。ID:" + achieveID);
            return;
        }

        info.Item2.AchieveStopTime();
    }


    //关卡开始时触发任务计时
    public void BaseIDSetTimeState(int souID, bool isPause)
    {
        (bool, PassCollectItem, int) info = isTriggerATElement(souID);
        if (!info.Item1)
        {
            return;
        }

        // A slot whose task finish time is 0 keeps its pause state unchanged.
        if (info.Item2.GetItemBase().GetTaskFinishTime() != 0)
            info.Item2.SetIsPauseState(isPause);
    }

    /// <summary>
    /// This lookup matches on the slot's base ID, unlike FinishTask, which matches on the
    /// achievement element ID.
    /// </summary>
    public void ItemTaskFail(int achieveID)
    {
        int index = -1;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].GetItemBaseID() == achieveID)
            {
                index = i;
                break;
            }
        }

        if (index != -1)
        {
            items[index].ManualFail();
        }
        else
        {
            Debug.Log("未找到这个ID：" + achieveID + "无法注册游戏失败!");
        }
    }

    /// <summary>
    /// Returns the first slot whose achievement element ID equals the argument, as (true, slot,
    /// index). Otherwise it returns (false, null, -1).
    /// </summary>
    private (bool, PassCollectItem, int) isTriggerATElement(int achieveID)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].GetAchieveELementID() == achieveID)
            {
                return (true, items[i], i);
            }
        }

        return (false, null, -1);
    }


    /// <summary>
    /// Returns true only when the achievement may be triggered and a slot shows it. An existing
    /// slot just flashes; otherwise the first free slot is claimed, set up, flashed, and the panel
    /// is opened.
    /// </summary>
    public bool ClickATTask(AT_TaskBase task, string countInfo)
    {
        if (LevelSceneMananger.Instance.IsCanTriggerAchieve(task.achievementID))
        {
            achieveItemInfo = isTriggerATElement(task.achievementID);
            if (achieveItemInfo.Item1)
            {
                //已经完成 进行闪亮处理
                achieveItemInfo.Item2.ClickFlash(countInfo);
            }
            else
            {
                GetCollectItemInfo(ref achieveItemInfo);
                if (!achieveItemInfo.Item1)
                {
                    //若没有符合条件的收集箱
                    TipsMgr.Instance.GetTipsFc().OpenWindow(20025);
                    return false;
                }


                achieveItemInfo.Item2.InitATElement(task);
                achieveItemInfo.Item2.ClickFlash(countInfo);
                OpenBackPack();
            }

            return true;
        }
        else
        {
            try
            {
                // When the task is not an AT_IssueTask, at is null and reading triggerEle throws.
                // The catch then logs the plain-task message.
                AT_IssueTask at = task as AT_IssueTask;

                if (at.triggerEle!=null)
                {
                    at.LimitTriggerShowStr();
                    Debug.Log("不能触发了！发布任务类型");
                }
            }
            catch
            {
                Debug.Log("不能触发了！普通任务类型");
            }



            return false;
        }
    }

    /// <summary>
    /// If no slot holds this achievement, the first free slot is set up and marked got at once.
    /// With no free slot it shows tip 20025 and returns false before any gold is granted.
    /// </summary>
    public bool GotAchieveItem(AT_TaskBase task)
    {
        achieveItemInfo = isTriggerATElement(task.achievementID);
        if (!achieveItemInfo.Item1)
        {
            PassCollectItem item = GetCanUseCollectItem();
            if (item == null)
            {
                TipsMgr.Instance.GetTipsFc().OpenWindow(20025);
                return false;
            }

            Debug.Log(task.achievementID + ":此任务ID未被注册找到！直接完成！");
            item.InitATAndGot(task.achievementID, task);
        }
        else
        {
            achieveItemInfo.Item2.AchieveItemGot();
        }
        
        int moneyCount = LevelSceneMananger.Instance.BaseIDGetAchieveMoney(task.achievementID);

        // The reward is clamped to between 0 and 1000000. For example, a configured -50 adds 0
        // gold, and 2000000 adds 1000000.
        moneyCount=Mathf.Clamp(moneyCount, 0, 1000000);

        DataManager.Instance.localSaveStruct.PlayerDataAsset.GoldCount += moneyCount;
        // JudgeIsAllGameOver is passed to the reward window, so the end-of-level check runs
        // through that window.
        LevelCommonEffectMgr.Instance.GetSouvemirGotTC_YJTc().OpenWindow(LevelSceneMananger.Instance.BaseIDGetAchieveSprite(task.achievementID), task.taskName , moneyCount, JudgeIsAllGameOver);
        LevelSceneMananger.Instance.BaseIDSetAchieveIsComplete(task.achievementID, true);

        return true;
    }

    public bool isGameEnd;

    /// <summary>
    /// Ends the level early and passes only the completed slots to GameFinish. The full-completion
    /// path in JudgeIsAllGameOver passes every slot.
    /// </summary>
    public void PreFinishGame()
    {
        List<PassCollectItem> collects = new List<PassCollectItem>();

        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].isItemComplete)
                collects.Add(items[i]);
        }

        StatisticsMgr.Instance.SetEvent("ditu_sdtc", LevelSceneMananger.Instance.levelID.ToString());
        GameFinish(collects);
    }


    /// <summary>
    /// Builds one (collected, id, ...) entry per slot, plus a matching show flag. A non-collect
    /// slot is always shown. A collect slot is shown only the first time its key is added to the
    /// level's saved set.
    /// </summary>
    private void GameFinish(List<PassCollectItem> itemsRes)
    {
        isGameEnd = true;
        List<(bool, int, int)> infos = new List<(bool, int, int)>();
        List<bool> isShow = new List<bool>();
        for (int i = 0; i < itemsRes.Count; i++)
        {
            isShow.Add(false);
            infos.Add(itemsRes[i].IsCollectElement());
            if (infos[i].Item1)
            {
                // The key is id plus levelID times 8. For example, id 5 in level 3 gives 5 + 24 =
                // 29.
                if (!DataManager.Instance.BaseIDGetLevelData(LevelSceneMananger.Instance.levelID).AlreadyCollectedSpecialProductsIDs.Contains(infos[i].Item2+ LevelSceneMananger.Instance.levelID*8))
                {

                    DataManager.Instance.BaseIDGetLevelData(LevelSceneMananger.Instance.levelID).AlreadyCollectedSpecialProductsIDs.Add(infos[i].Item2+LevelSceneMananger.Instance.levelID*8);
                    isShow[i] = true;
                }
            }
            else
            {
                isShow[i] = true;
            }
        }

        LevelCommonEffectMgr.Instance.GetSettlementResultTC_YJTc().OpenSucWindow(infos,isShow);
    }

    public void Z_BtnCLick_IsPreFinishGame()
    {
        // JudgeIsAllComplete returns true when some slot with a base is still incomplete. In that
        // case the not-yet-collected prompt opens; otherwise the confirm window opens with 0.
        if (JudgeIsAllComplete())
        {
            LevelCommonEffectMgr.Instance.GetPreFinishGame_SouIsNotGet_IssueTC().OpenWindow();
           
        }
        else
        {
            LevelCommonEffectMgr.Instance.GetPreFinishGameIsSure_YJTc().OpenWindow(0);
        }
        
        
        Singleton<AudioSourceManager>.Instance.PlaClickAudioClip();
    }

    private bool JudgeIsAllComplete()
    {

        for (int i = 0; i < items.Count; i++)
        {
            // Slots without a base are skipped, so empty slots never count as incomplete.
            if (items[i].GetItemBase()!=null)
                if (items[i].isItemComplete==false)
            {
                return true;
            }
        }

        return false;


    }
    #endregion

    #region 背包开启与关闭

    /// <summary>
    /// The slot currently raised by a click, or null when none is raised.
    /// </summary>
    private PassCollectItem nowChooseModel;

    /// <summary>
    /// Clicking the raised slot again lowers it if it is empty, or reopens its info window if it
    /// holds something. Clicking another slot lowers the previous one, raises the new one, and
    /// opens its window if it holds something.
    /// </summary>
    public void ClickModel(PassCollectItem _collectModel)
    {
        if (nowChooseModel == _collectModel)
        {
            if (_collectModel.itemType == CollectType.None)
            {
                nowChooseModel.Down();
                nowChooseModel = null;
            }
            else if (_collectModel.itemType == CollectType.collectElement)
            {
                //弹窗
                LevelCommonEffectMgr.Instance.GetCollectInfoTC_LevelTC().OpenWindow(nowChooseModel.GetCollectID(), AniCallBack);
            }
            else if (_collectModel.itemType == CollectType.achieveElement)
            {
                LevelCommonEffectMgr.Instance.GetSouInfoTC_LevelTC().OpenWindow(nowChooseModel.GetAchieveELementID(), AniCallBack);
            }
        }
        else
        {
            if (nowChooseModel != null)
            {
                nowChooseModel.Down();
                nowChooseModel = _collectModel;
            }
            else
            {
                nowChooseModel = _collectModel;
            }

            nowChooseModel.Up();
            if (_collectModel.itemType != CollectType.None)
            {
                if (_collectModel.itemType == CollectType.collectElement)
                {
                    //弹窗
                    LevelCommonEffectMgr.Instance.GetCollectInfoTC_LevelTC().OpenWindow(_collectModel.GetCollectID(), AniCallBack);
                }
                else if (_collectModel.itemType == CollectType.achieveElement)
                {
                    LevelCommonEffectMgr.Instance.GetSouInfoTC_LevelTC().OpenWindow(_collectModel.GetAchieveELementID(), AniCallBack);
                }
            }
        }

      
    }

    /// <summary>
    /// Passed to the info windows as their callback. It lowers and clears the current selection.
    /// </summary>
    private void AniCallBack()
    {
        if (nowChooseModel != null)
        {
            nowChooseModel.Down();
            nowChooseModel = null;
        }
    }

    public bool GetIsAchieving(int index)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].GetItemBaseID() == index)
            {
                return items[i].GetAchieveIsTrigger();
            }
        }

        return false;
    }

    //完成成就
    public bool GetAchieveIsFinishAll(int index)
    {
        // Finds the slot by base ID and returns whether it is complete. An unknown ID logs a
        // config error and returns true.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].GetItemBaseID() == index)
            {
                return items[i].isItemComplete;
            }
        }

        Debug.LogError("配置错误 成就错了");
        return true;
    }

    public Transform Trans_Button;

    public Image Img_JianTou, img_TuJian;

    public RectTransform Rect_this;

    public Sprite[] Sprite_JianTou;

    public RectTransform rect_RecommendBox;

    /// <summary>
    /// Sequence for the panel open and close tweens. It is killed before each rebuild so that old
    /// tweens do not fight new ones.
    /// </summary>
    Sequence amSeq;

    /// <summary>
    /// Set when ChangeStateImediate opened a hidden panel on its own, so the panel is closed again
    /// after a delay.
    /// </summary>
    bool isAutoOpenBP = false;

    /// <summary>
    /// Sequence holding the delayed auto-close. It is killed and rebuilt each time so that only the
    /// latest delay runs.
    /// </summary>
    Sequence callBack;

    /// <summary>
    /// Slides the panel to y -140 and flips the button. At 0.3s it swaps in arrow sprite 1 and
    /// lifts the arrow to y 78. When f is true, the recommend box also drops to y 0.
    /// </summary>
    private void CloseBPAni(bool f)
    {
        amSeq.Insert(0, Rect_this.DOAnchorPosY(-140, 0.5f));
        amSeq.Insert(0, Trans_Button.DORotate(Vector3.right * 90, 0.25f));
        if (f)
            amSeq.Insert(0, rect_RecommendBox.DOAnchorPosY(0, 0.5f));
        amSeq.Insert(0.5f, Trans_Button.DORotate(Vector3.zero, 0.25f)).InsertCallback(0.3f, () =>
        {
            Img_JianTou.sprite = Sprite_JianTou[1];
            Img_JianTou.rectTransform.DOAnchorPosY(78, 0.1f);
        });

        // This tween and the arrow tween are not part of amSeq, so killing amSeq does not stop
        // them.
        img_TuJian.rectTransform.DOAnchorPosY(78, 0.2f);
    }

    /// <summary>
    /// Mirror of CloseBPAni. It moves the panel to y 0, uses arrow sprite 0 at y 50, and when f is
    /// true raises the recommend box to y 130.
    /// </summary>
    private void OpenBPAni(bool f)
    {
        amSeq.Insert(0, Rect_this.DOAnchorPosY(0, 0.5f));
        amSeq.Insert(0, Trans_Button.DORotate(Vector3.left * 90, 0.25f));
        if (f)
            amSeq.Insert(0, rect_RecommendBox.DOAnchorPosY(130, 0.5f));
        amSeq.Insert(0.5f, Trans_Button.DORotate(Vector3.zero, 0.25f)).InsertCallback(0.3f, () =>
        {
            Img_JianTou.sprite = Sprite_JianTou[0];
            Img_JianTou.rectTransform.DOAnchorPosY(50, 0.1f);
        });
        img_TuJian.rectTransform.DOAnchorPosY(50, 0.2f);
    }


    /// <summary>
    /// Manual toggle that always moves the recommend box along with the panel. The new state is
    /// saved through LevelDataAsset.
    /// </summary>
    public void Z_Btnclick_CnageMovingState()
    {
        if ((amSeq != null))
        {
            amSeq.Kill();
        }

        amSeq = DOTween.Sequence();
        if (IsBackPackShow)
        {
            CloseBPAni(true);
        }
        else
        {
            OpenBPAni(true);
        }

        IsBackPackShow = !IsBackPackShow;
        DataManager.Instance.localSaveStruct.LevelDataAsset.SetIsShowCollectBox(IsBackPackShow);
    }


    /// <summary>
    /// Runs the callback first. If the panel was auto-opened and is still shown, the 1s auto-close
    /// is restarted. If it is hidden, it opens without moving the recommend box, is marked as
    /// auto-opened, and closes after 1s.
    /// </summary>
    public void ChangeStateImediate(TweenCallback tweenCallback = null)
    {
        tweenCallback?.Invoke();
        if (isAutoOpenBP && IsBackPackShow)
        {
            if (callBack != null)
            {
                callBack.Kill();
            }

            callBack = DOTween.Sequence();
            // Both callbacks fire at 1s: the panel closes, and the auto-open mark is cleared.
            callBack.InsertCallback(1f,() => { CloseBackPack(); });
                        callBack.InsertCallback(1f,() => { isAutoOpenBP = false; });

        }
        
        if (!IsBackPackShow)
        {
            if ((amSeq != null))
            {
                amSeq.Kill();
            }

            amSeq = DOTween.Sequence();
            
            OpenBPAni(false);

            IsBackPackShow = !IsBackPackShow;
            DataManager.Instance.localSaveStruct.LevelDataAsset.SetIsShowCollectBox(IsBackPackShow);
            isAutoOpenBP = true;
            if (callBack != null)
            {
                callBack.Kill();
            }

            callBack = DOTween.Sequence();
            callBack.InsertCallback(1f,() => { CloseBackPack(); });
                        callBack.InsertCallback(1f,() => { isAutoOpenBP = false; });

        }
    }


    public void InitBackPack()
    {
        // The saved value is read and then replaced by true, so the panel starts shown.
        IsBackPackShow = DataManager.Instance.localSaveStruct.LevelDataAsset.GetIsShowCollectBox();
        IsBackPackShow = true;
        if (!IsBackPackShow)
        {
            if ((amSeq != null))
            {
                amSeq.Kill();
            }

            amSeq = DOTween.Sequence();
            CloseBPAni(true);
        }
    }

    /// <summary>
    /// Opens only when hidden, through the same toggle as the button, so the recommend box moves as
    /// well.
    /// </summary>
    public void OpenBackPack()
    {
        if (!IsBackPackShow)
        {
            Z_Btnclick_CnageMovingState();
        }
    }

    /// <summary>
    /// Closes only when shown and leaves the recommend box in place. The auto-close sequence uses
    /// this.
    /// </summary>
    public void CloseBackPack()
    {
        if (IsBackPackShow)
        {
            if ((amSeq != null))
            {
                amSeq.Kill();
            }

            amSeq = DOTween.Sequence();
            if (IsBackPackShow)
            {
                CloseBPAni(false);
            }
            else
            {
                OpenBPAni(false);
            }

            IsBackPackShow = !IsBackPackShow;
            DataManager.Instance.localSaveStruct.LevelDataAsset.SetIsShowCollectBox(IsBackPackShow);
        }
    }


    #endregion

}
