/*
 * Drives a souvenir detail popup for the current level. OpenWindow converts the level-relative ID
 * to an absolute one and loads its config. It then hides every optional element and shows only the
 * subset that matches the saved ad flags and the task state reported by the level scene manager.
 * Buttons lead to ads that reveal the trigger hint or the completion tip, to navigation toward the
 * trigger object, or to claiming the reward. nowSouID and callBack persist between OpenWindow and
 * the button handlers. Each close path resets nowSouID to -1 and runs callBack, but only the two
 * close buttons open the find effect first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Text.RegularExpressions;

/// <summary> 纪念品解锁界面
/// </summary>
public class SouInfoTC_Level : MonoBehaviour
{
    public GameObject main;//主界面
    public GameObject zhezhao;
    [InspectorAddTileAndStyle("委托人头像","")]
    public Image img_HeadQuestion;//委托人头像 问号
    public Image img_Head;//委托人头像
    [InspectorAddTileAndStyle("触发人对话","")]
    public Text txt_triggerChat;//触发人对话

    [InspectorAddTileAndStyle("任务中..","")]
    public GameObject obj_Tasking;//正在任务中

    [InspectorAddTileAndStyle("领取按钮","")]
    public RectTransform btn_HuiGet;//最下方 领取成就
    public RectTransform btn_LiangGet;//最下方 等级完成, 领取成就

    public CanvasGroup canvansGroup;
    public GameObject obj_Close;//关闭按钮
    public Text txt_Des;//内心话
    public Image img_Sou;//成就图片
    public Text txt_SouName;//简化话的成就名
    public Text txt_State;//成就的进度
    public Text txt_GoldCount;//成就解锁金额
    public GameObject obj_Get;//已领取
    [Header("前往触发人")]
    public CanvasGroup group_GoTriggers;//导航到触发点
    [Header("广告相关")]
    public CanvasGroup group_TriggerTipsBtn;//广告按钮 触发人头像历程
    public Text txt_TriggerTips;//广告按钮 触发人头像历程
    public CanvasGroup group_TipsBtn;//广告按钮 下方完成状态
    public Text txt_Tips;//广告按钮 下方完成状态


    /// <summary>
    /// These defaults are replaced from config on the first OpenWindow. Index 0 prefixes the gold
    /// cost, 1 stands in for a trigger info of "0", 2 is the claimed state text and 3 the unclaimed
    /// one.
    /// </summary>
    string[] info = new string[] { "额外奖励", "无", "已领取", "未获得" };

    /// <summary>
    /// Set by OpenWindow and invoked whenever the popup closes or navigates to the trigger.
    /// </summary>
    System.Action callBack;

    SouvenirCFG cfg;
    /// <summary>
    /// Absolute ID of the shown souvenir. It is -1 after any close.
    /// </summary>
    int nowSouID = -1;

    ElementContent triggerEle;

    private void Awake()
    {
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
        achieveWaitToGetList = new List<int>();
    }

    bool isInit = false;
    public void OpenWindow(int souID, System.Action _callBack = null)
    {
        // Fonts and the info texts are applied only on the first open; later opens reuse them.
        if (!isInit) {
            isInit = true;
            txt_triggerChat.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
            txt_Des.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
            txt_SouName.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
            txt_State.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
            txt_GoldCount.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
            txt_TriggerTips.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
            txt_Tips.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
            info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(20057, 20060).Item1;
        }


        // Blocks closing from the backdrop until the fade in OpenAni completes.
        isCanClose = false;
        callBack = _callBack;
        // The config table and the saved ad flags are indexed by the absolute nowSouID. The level
        // scene manager queries below take the relative souID instead.
        nowSouID = HCUtils.ConvertToAbsoluteID(souID, MonoSingleton<LevelSceneMananger>.Instance.levelID,true);

        //按钮状态初始化
        cfg = MonoSingleton<CFGMananger>.Instance.GetGameCFG<SouvenirCFGDataAsset>()._SouvenirCfgs[nowSouID];
        txt_GoldCount.text = info[0] + cfg.souvenirCost;
        // Every optional element starts hidden so that nothing shown for a previous souvenir
        // remains visible.
        HCUtils.Hide(txt_TriggerTips.gameObject);
        HCUtils.Hide(txt_Tips.gameObject);
        HCUtils.Hide(group_TriggerTipsBtn.gameObject);
        HCUtils.Hide(group_TipsBtn.gameObject);
        HCUtils.Hide(img_HeadQuestion.gameObject);
        HCUtils.Hide(img_Head.gameObject);
        HCUtils.Hide(txt_triggerChat.gameObject);
        HCUtils.Hide(obj_Tasking);
        HCUtils.Hide(btn_HuiGet.gameObject);
        HCUtils.Hide(btn_LiangGet.gameObject);
        HCUtils.Hide(group_GoTriggers.gameObject);
        HCUtils.Hide(obj_Get);

        // Once the completion ad has been watched, the tip text shows directly. Otherwise the ad
        // button is offered.
        if (MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.GetSouIsSeeAdv(nowSouID)) {
            HCUtils.Show(txt_Tips.gameObject);
        } else {
            SetGroupState(group_TipsBtn, true);
        }

        txt_Des.font = txt_Tips.font = txt_SouName.font = txt_TriggerTips.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
        txt_Des.text = cfg.souvenirDescription;
        txt_Tips.text = cfg.souvenirTips;
        txt_SouName.text = cfg.souvenirName;
        txt_TriggerTips.text = cfg.triggerInfo;
        // A trigger info of exactly "0" is saved as seen and displays info[1] instead. Because the
        // flag is now set, the not-started branch below never shows the trigger ad button for it.
        if (string.Equals("0", cfg.triggerInfo) ) {
            MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.SetSouIsSeeTriggerAdv(nowSouID);
            txt_TriggerTips.text = info[1];
        } 

        img_Sou.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(souID);
        img_Head.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetIssueHead(souID);

        // Three cases follow: claimed, in progress, and not started. The not-started case splits
        // again on whether the trigger hint flag is saved.
        if (MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveIsComplete(souID))
        {//判断是否已领取成就
            SetStateTxtShow(true, false);
        }
        else
        {
            SetStateTxtShow(false, false);
            HCUtils.Show(btn_HuiGet.gameObject);
            if (MonoSingleton<LevelSceneMananger>.Instance.GetAchieveIsAchieving(souID))
            {
                HCUtils.Show(img_Head.gameObject);
                // When GetAchievingIsComplete is false and this relative ID was registered through
                // AddAchieveFinishInfo, the bright claim button replaces the grey one and the
                // reward line is shown.
                if (!MonoSingleton<LevelSceneMananger>.Instance.GetAchievingIsComplete(souID)&& achieveWaitToGetList.Contains(souID))
                {
                    HCUtils.Show(btn_LiangGet.gameObject);
                    HCUtils.Hide(btn_HuiGet.gameObject);
                    HCUtils.Show(obj_Get);
                    AT_IssueTask at=MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAT(souID) as AT_IssueTask;
                    txt_triggerChat.text = at.rewardTankWord;
                    HCUtils.Show(txt_triggerChat.gameObject);
                }
                else
                {
                    try
                    {
                        string tmp= (MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAT(souID) as AT_IssueTask).GetTriggerChatStr();//获取对话
                        if (!string.IsNullOrEmpty(tmp))
                        {
                            // Removes every carriage return and line feed before display.
                            tmp = Regex.Replace(tmp, @"[\r\n]", "");
                            txt_triggerChat.text = tmp;
                            HCUtils.Show(txt_triggerChat.gameObject);
                        }
                        else
                        {
                            HCUtils.Show(obj_Tasking);
                        }
                    }
                    catch
                    {
                        // Any exception in the lookup, including a null from the AT_IssueTask
                        // cast, falls back to the in-task indicator.
                        HCUtils.Show(obj_Tasking);
                    }

                }
            }
            else if (MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.GetSouIsSeeTriggerAdv(nowSouID))
            {//七言 true 不是七言 0是不可触发
                HCUtils.Show(txt_TriggerTips.gameObject);
                HCUtils.Show(img_Head.gameObject);
                triggerEle = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAT(souID).GetTriggerPosInfo();
                // The navigation button appears only when the task returns a trigger element.
                if (triggerEle != null)
                {
                    SetGroupState(group_GoTriggers, true);
                }
            }
            else
            {

                HCUtils.Show(img_HeadQuestion.gameObject);
                // The question-mark head is set to alpha 1 because SeeTriggerAdvResult fades it to
                // 0.
                img_HeadQuestion.color = HCUtils.alpha1Color;
                SetGroupState(group_TriggerTipsBtn, true);
            }
        }

        OpenAni();
    }

    /// <summary>
    /// Stores the relative souvenir ID that OpenWindow checks with Contains to offer the bright
    /// claim button.
    /// </summary>
    public void AddAchieveFinishInfo(int index) {
        achieveWaitToGetList.Add(index);
    }

    List<int> achieveWaitToGetList = new List<int>();

    /// <summary>
    /// Starts at 85% scale and zero alpha with input off. The 0.3 s scale and the 0.35 s fade run
    /// together, and input, the close button and backdrop closing return only when the fade ends.
    /// </summary>
    void OpenAni() {
        HCUtils.Hide(obj_Close);
        main.transform.localScale = Vector3.one * 0.85f;
        canvansGroup.alpha = 0;
        canvansGroup.interactable = false;
        HCUtils.Show(main);
        HCUtils.Show(zhezhao);
        main.transform.DOScale(1, 0.3f);
        canvansGroup.DOFade(1, 0.35f).OnComplete(() => {
            canvansGroup.interactable = true;
            HCUtils.Show(obj_Close);
            isCanClose = true;
        });
    }
    #region GoCall 前往触发人
    /// <summary>
    /// Closes without the find effect. triggerEle still holds the element from the last OpenWindow
    /// or trigger ad, and it is passed to HelpFind after callBack has run.
    /// </summary>
    public void Z_GoToTriggers() {
        SetGroupState(group_GoTriggers, false);

        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
        nowSouID = -1;
        if (callBack != null) {
            callBack();
        }
        MonoSingleton<LevelSceneMananger>.Instance.HelpFind(triggerEle);
    }
    #endregion

    #region 关闭窗口
    public void Z_BtnClick_CLoseWindow() {
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
        JuadeIsOpenTips();
        nowSouID = -1;
        if (callBack!=null) {
            callBack();
        }
    }

    bool isCanClose = false;//是否能通过点白色关闭界面 在最后一个动态完成后

    /// <summary>
    /// Closes from the backdrop. It is ignored until the open animation completes and clears the
    /// flag so a repeated tap does nothing.
    /// </summary>
    public  void Z_CLoseWinowWhite() {
        if(!isCanClose) {
            return;
        }
        isCanClose = false;
        HCUtils.Hide(main);
        HCUtils.Hide(zhezhao);
        JuadeIsOpenTips();
        nowSouID = -1;
        if (callBack != null)
        {
            callBack();
        }
    }

    #endregion
    #region 看触发人广告
    public  void Z_BtnCLick_SeeTriggerTips() {
        //#5.所有界面 3.2.3 回归：看广告功能bug#746(内部编号362)
        if (nowSouID==2) {
            SeeTriggerAdvResult(true);
            return;
        }
        // The handler receives the ad result. A failed result leaves the popup unchanged.
        MonoSingleton<ADMgr>.Instance.PlayAD(this.SeeTriggerAdvResult,7, nowSouID);
    }

    void SeeTriggerAdvResult(bool isSuc)
    {
        if (isSuc)
        {
            //隐藏按钮
            SetGroupState(group_TriggerTipsBtn, false);
            //头像淡化
            img_HeadQuestion.DOFade(0, 0.2f);
            img_Head.color = HCUtils.alpha0Color;
            HCUtils.Show(img_Head.gameObject);
            img_Head.DOFade(1, 0.3f);
            //显示头像和触发语句
            group_TriggerTipsBtn.DOFade(0, 0.2f).OnComplete(() =>
            {
                HCUtils.Show(txt_TriggerTips.gameObject);
                HCUtils.Hide(group_TriggerTipsBtn.gameObject);
                txt_TriggerTips.DOFade(1, 0.2f);
            });
            //显示触发人按钮
            int relativeID = MonoSingleton<LevelSceneMananger>.Instance.GetSouRelativeID(nowSouID);
            triggerEle = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAT(relativeID).GetTriggerPosInfo();
            if (triggerEle != null)
            {
                SetGroupState(group_GoTriggers, true);
            }
            // Saving the flag makes later opens take the branch that shows the hint and the head
            // without the ad.
            MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.SetSouIsSeeTriggerAdv(nowSouID);
        }
    }


    #endregion
    #region 看完成按钮广告


    public  void Z_BtnCLick_SeeFinishTips() {
        if (nowSouID==6) {
            SeeAdvResult(true);
            return;
        }
        MonoSingleton<ADMgr>.Instance.PlayAD(this.SeeAdvResult,8, nowSouID);
    }

    void SeeAdvResult(bool isSuc) {
        if (isSuc) {
            SetGroupState(group_TipsBtn, false);
            group_TipsBtn.DOFade(0, 0.2f).OnComplete(() => {
                // Keeps the tip's text colour but sets alpha to 0 so the fade that follows can
                // bring it to full alpha.
                txt_Tips.color = new Color(120/255f, 86 / 255f, 60 / 255f, 0);
                HCUtils.Show(txt_Tips.gameObject);
                HCUtils.Hide(group_TipsBtn.gameObject);
                txt_Tips.DOFade(1, 0.2f);
            });
            // Saved so that the next OpenWindow shows txt_Tips directly.
            MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.SetSouIsSeeAdv(nowSouID);
        }
    }

    #endregion

    /// <summary>
    /// Disabling only turns off input and raycasts. Alpha and visibility are left to the caller,
    /// which fades and hides the group afterwards.
    /// </summary>
    void SetGroupState(CanvasGroup group, bool isCanUse)//设置按钮能否点击 显示
    {
        group.interactable = isCanUse;
        group.blocksRaycasts = isCanUse;
        if (isCanUse) {
            group.alpha = 1;
            HCUtils.Show(group.gameObject);
        }
    }

    void SetStateTxtShow(bool isfinish, bool isAni = false) {
        if (isfinish) {
            txt_State.text = info[2];
            img_Sou.color = new Color(1, 1, 1, 1);
            HCUtils.Show(img_Head.gameObject);
            img_Head.color = HCUtils.alpha1Color;
            HCUtils.Show(txt_TriggerTips.gameObject);
            HCUtils.Show(img_Head.gameObject);
        } else {
            txt_State.text = info[3];
            // Dark and partly transparent while unclaimed. Z_BtnClick_GetSou tweens every channel
            // back to 1.
            img_Sou.color = new Color(0.2f, 0.2f, 0.2f, 0.2f);
        }
    }

    #region 领取成就
    public void Z_BtnClick_GetSou() {
        HCUtils.Hide(btn_LiangGet.gameObject);
        HCUtils.Hide(btn_HuiGet.gameObject);
        HCUtils.Hide(obj_Get);
        // temp goes from 0.2 to 1 over 0.6 s and is copied into all four colour channels, which
        // removes the unclaimed tint.
        float temp = 0.2f;
        txt_State.text = info[2];
        DOTween.To(  //让一个数值在一段时间内从A变化到B的动画
               () => { return temp; },//起始的数据
                x => temp = x,//赋值操作
                1f, 0.6f).OnUpdate(() => {
                    img_Sou.color = new Color(temp, temp, temp, temp);

                });
        HCUtils.Hide(txt_triggerChat.gameObject);
        HCUtils.Hide(obj_Tasking.gameObject);

        HCUtils.Show(txt_TriggerTips.gameObject);
        // AchieveTaskFinish is looked up with the relative ID converted back from the absolute
        // nowSouID.
        int relativeID = HCUtils.ConvertToRelativeID(nowSouID,MonoSingleton<LevelSceneMananger>.Instance.levelID, true);
        MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAT(relativeID).AchieveTaskFinish();
    }
    #endregion


    void JuadeIsOpenTips() {
        // Reads nowSouID, so the close paths call this before resetting it to -1.
        MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(HCUtils.ConvertToRelativeID(nowSouID,MonoSingleton<LevelSceneMananger>.Instance.levelID,true));
    }

    public void OpenTips(int id) {
        // Sets nowSouID without opening the popup, only to run the find effect for that souvenir.
        nowSouID = HCUtils.ConvertToAbsoluteID(id, MonoSingleton<LevelSceneMananger>.Instance.levelID,true);
        JuadeIsOpenTips();
    }
}
