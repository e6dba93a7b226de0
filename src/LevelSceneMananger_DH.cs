/*
 * Scene manager for this level. It sequences the new-guide steps using persisted flags in
 * NewGuideDataAsset and exposes hooks that tasks and panels call. Awake starts the first
 * unfinished main guide (10, 13 or 14), and each guide's callback sets its flag so the next load
 * moves one stage on. Most of the other guide methods check and set their own flag, so they run
 * once per save. The class also records which game panels were opened.
 */
using DG.Tweening;
using UnityEngine;

public class LevelSceneMananger_DH : LevelSceneMananger
{
    public ATMananger_DH aTMananger_DH;
    public TC_Game3_ShiKu_DH tc_shiKuComp;
    public AT_IssueTask_TY_DH ty_issueTask;
    public AT_IssueTask_SJ_DH sj_issueTask;
    public AT_Task_0_FTPP_DH ftpp_issueTask;
    public TC_Game1_ZhangPeng1_DH tc_zhangPengComp;
    public AT_TaskBase_SFGX_DH aT_TaskBase_SFGX_DH;
    public AT_IssueTask_PB_DH aT_IssueTask_PB_DH;
    public AT_IssueTask_YGB_DH aT_IssueTask_YGB_DH;
    public CollectElement_Newguide[] specials;

    [HideInInspector]
    public bool isOpenTC_1;
    [HideInInspector]
    public bool isOpenTC_0;
    [HideInInspector]
    public bool isOpenTC_2;
    [HideInInspector]
    public bool isClickFTPP;

    protected override void Start()
    {
        // The join statistic is recorded only for levelIDs 0 through 60. Two seconds later the
        // touch controller's newGuideStartLimited flag is turned on.
        if(levelID>=0 && levelID <= 60)
        {
            MonoSingleton<DataManager>.instance.localSaveStruct.StatisticsDataAsset.AddPlayerJoinCityCount(levelID);
        }
        HCUtils.TimeTween(2, null,()=> {
            Camera.main.GetComponent<TouchElementContentController>().newGuideStartLimited = true;
          
        });
    }   
   
    protected override void Awake()
    {
        // The guide is chosen before base.Awake runs.
        StartGuide();
        base.Awake();
    }


    public void StartGuide()
    {
        if (NewGuideMgr.instance != null)
        {
            // Each stage zooms the camera first. Its flag is set only in the guide's completion
            // callback, so leaving mid-guide replays that stage on the next load.
            if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst)
            {
                Camera.main.GetComponent<MobileTouchCamera>().ScaleCameTo(0.25f, 0.02f);

                NewGuideMgr.instance.StartGuide(10, () =>
                {
                    MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst = true;
                });



                MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.SetSouIsSeeAdvToFalse(6);
            }
            else if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHSecond)
            {


                Camera.main.GetComponent<MobileTouchCamera>().ScaleCameTo(0.25f, 0.02f);


                NewGuideMgr.instance.StartGuide(13, () =>
                {
                    MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHSecond = true;
                });
            }
            else if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird)
            {
                Camera.main.GetComponent<MobileTouchCamera>().ScaleCameTo(0.25f, 0.02f);

                NewGuideMgr.instance.StartGuide(14, () => {
                    MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird = true;
                });

            }
            else
            {                
                HCUtils.DLog("已经完成所有新手指引");
            }
        }
        else
        {
            HCUtils.DLog("当前场景无新手指引");
        }
    }

    public override void StartSCTSGuide()
    {
        if (NewGuideMgr.instance != null)
        {
            if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst_guide1)
            {
                //每个场景的秘境指引，引导id不同，回调不同
                NewGuideMgr.instance.StartGuide(11, () =>
                {
                    MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst_guide1 = true;
                    tc_shiKuComp.StartCountTime();
                });
            }
            else if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst_guide2)
            {
                NewGuideMgr.instance.StartGuide(12);
            }
        }
    }

    public void StartGuide16()
    {
        // This runs only while isEnterDHFirst_guide2 is unset and no black screen is showing. The
        // flag is set before the isFirstEnterHall check, so guide 16 is used up even when that
        // check skips it.
        if (NewGuideMgr.instance != null && !MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst_guide2&& !MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isShowBlackScreen)
        {
            MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst_guide2 = true;

            if (!MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isFirstEnterHall)
            {
                NewGuideMgr.instance.StartGuide(16, () =>
                {
                   
                });
            }
        }
    }

    public void StartGuideSuccSJ()
    {
        // Disables the PB task's click and icon boxes while guide 17 runs. The completion callback
        // finishes the SJ task and chains into StartGuideEndSJ. TaskGotSJ re-enables the boxes.
        if (NewGuideMgr.instance != null && !MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird_SJ_Succ)
        {
            aT_IssueTask_PB_DH.triggerEle.ElementContent.SetBoxState(false);
            aT_IssueTask_PB_DH.triggerEle.TaskIconElement.SetBoxState(false);

            NewGuideMgr.instance.StartGuide(17, () =>
            {
                MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird_SJ_Succ = true;
                sj_issueTask.TaskGot();
                sj_issueTask.triggerEle.TaskFinish();
                StartGuideEndSJ();
            });
        }
    }
    /// <summary>
    /// 回调生成可收集物
    /// </summary>
    public void TaskGotSJ()
    {
        HCUtils.TimeTween(0.1f,null, () => {
            aT_IssueTask_PB_DH.triggerEle.ElementContent.SetBoxState(true);
            aT_IssueTask_PB_DH.triggerEle.TaskIconElement.SetBoxState(true);
        });
    }


    /// <summary>
    /// 结束引导 生成隐藏道具
    /// </summary>
    public void StartGuideEndSJ()
    {
        // The flag is set before the capacity check, so guide 18 is never offered if the collect
        // box was already full.
        if (NewGuideMgr.instance != null && !MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird_SJ_End)
        {
            MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird_SJ_End = true;

            //装满了就不走折光引导了
            if (!CollectBox.JudgeIsFullItem())
            {
                NewGuideMgr.instance.StartGuide(18);
            }
        }
    }

    /// <summary>
    /// 当生成所有可收集物时 触发折光引导
    /// </summary>
    public void StartGuideCompleteCollect()
    {
        // Runs once, and only after the third main guide has completed.
        if (NewGuideMgr.instance != null && MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird && !MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isBagFull)
        {
            MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isBagFull = true;

            NewGuideMgr.instance.StartGuide(19);
        }
    }

    /// <summary>
    /// This is a new method, not an override, so only callers holding a LevelSceneMananger_DH reach
    /// it. It passes through to the base first, then records panels 0, 1 and 2 as opened; other IDs
    /// are only passed through.
    /// </summary>
    public void Click_OpenGamePanel(int gameID)
    {
        base.Click_OpenGamePanel(gameID);

        if (gameID == 1)
        {
            isOpenTC_1 = true;
        }
        else if (gameID == 0)
        {
            isOpenTC_0 = true;
        }
        else if(gameID == 2)
        {
            isOpenTC_2 = true;
        }
    }

    public void CollectGuideSpecial(int idx)
    {
        // idx must be a valid index into specials.
        specials[idx].ClickCollectElment();
    }

    public void IsOpenHoeClick(bool isOpen)
    {
        tc_zhangPengComp.IsOpenClick(isOpen);
    }
}
