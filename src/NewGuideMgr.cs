/*
 * Runs guide sequences. StartGuide picks a NewGuideNav by id from guideData.NavDic. ReSet
 * refreshes the canvas and wires the UI's click action back to CompliteStepGuide. StepGuide waits
 * each step's delay before handing its data to guideUi. Each click advances the nav with MoveNext,
 * and when no step remains, EndGuide runs the caller's callback and closes the UI. Before each
 * step's delay, CheckIsTriggerLastGuide applies scene changes tied to particular nav ids and step
 * indexes, and the static instance, kept across scene loads, lets other classes reach the manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewGuideMgr : MonoBehaviour
{
    public static NewGuideMgr instance;
    [HideInInspector]
    public NewGuideUI guideUi;
    [HideInInspector]
    public NewGuideData guideData;
    [HideInInspector]
    public Canvas guideCanvas;
    [HideInInspector]
    public RectTransform guideUiCanvasRTran;

    [HideInInspector]
    public float guideUiWidth;
    [HideInInspector]
    public float guideUiHight;


    /// <summary>
    /// These defaults hold only until the first ReSet, which replaces them with the real screen
    /// size in pixels.
    /// </summary>
    [HideInInspector]
    public float RealScreenWidth = 720;
    [HideInInspector]
    public float RealScreenHight = 1280;
    [HideInInspector]
    public float RealScreenRatio = 1;


    /// <summary>
    /// This is the nav being played. GuideError sets it to null, so the next CompliteStepGuide ends
    /// the guide at once.
    /// </summary>
    private NewGuideNav nowNav;


    /// <summary>
    /// Replaced on every StartGuide call, even when the id is missing, and invoked only from
    /// EndGuide; GuideError closes the UI without calling it.
    /// </summary>
    private Action callBack;

    #region Mono

    public void Awake()
    {
        // The first instance becomes the global one and survives scene loads; a later instance
        // destroys this component, while the Find calls below run in both cases.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(this);
        }

        // These paths must exist under this object; if one is missing, Find returns null and the
        // GetComponent call on it throws.
        guideUi = transform.Find("Guide/guideUI").GetComponent<NewGuideUI>();
        guideData = transform.Find("GuideData").GetComponent<NewGuideData>();
        guideUiCanvasRTran = GetComponent<RectTransform>();
        guideCanvas = GetComponent<Canvas>();
    }


    private void Start()
    {
        ReSet();
    }

    #endregion

    #region Utils

    /// <summary>
    /// Runs on Start and again on every StartGuide, so the canvas follows whichever camera is
    /// Camera.main at that moment and the current screen size.
    /// </summary>
    public void ReSet()
    {
        guideCanvas.worldCamera = Camera.main;
        guideCanvas.sortingLayerName = "NewGuide";
        guideCanvas.planeDistance = 3;

        RealScreenHight = Screen.height;
        RealScreenWidth = Screen.width;

        // For example, a 720 by 1280 screen gives 720 / 1280 = 0.5625.
        RealScreenRatio = RealScreenWidth / RealScreenHight;

        guideUiWidth = guideUiCanvasRTran.sizeDelta.x;
        guideUiHight = guideUiCanvasRTran.sizeDelta.y;

        guideUi.Reset();
        // A click on the guide UI calls CompliteStepGuide, which is how the sequence moves from
        // one step to the next.
        guideUi.SetL_clickedAction(CompliteStepGuide);
    }

    /// <summary>
    /// 外部开始引导
    /// </summary>
    /// <param name="navId"></param>
    public void StartGuide(int navId,Action _callBack = null)
    {
        HCUtils.DLog(navId);
        callBack = _callBack;

        // An unknown id logs and returns, leaving nowNav and the UI as they were and starting no
        // step.
        if (!guideData.NavDic.ContainsKey(navId))
        {
            HCUtils.DLog("nav is null");
            return;
        }

        nowNav = guideData.NavDic[navId];
        //Reset
        ReSet();

        //第一次开始
        StartCoroutine(StepGuide());
    }

    /// <summary>
    /// Called by the UI's click action. It advances the current nav, and it ends the guide when
    /// there is no nav or no later step.
    /// </summary>
    public void CompliteStepGuide()
    {
        if (nowNav == null)
        {
            EndGuide();
            return;
        }

        // MoveNext returns false on the last step, so a three-step nav ends on the click after
        // step index 2.
        if (!nowNav.MoveNext())
        {
            EndGuide();
            return;
        }

        //下一个引导
        StartCoroutine(StepGuide());
    }
    /// <summary>
    /// 执行当前步骤引导
    /// </summary>
    /// <returns></returns>
    public IEnumerator StepGuide()
    {
        // A null step entry aborts the guide through GuideError instead of loading the UI.
        NewGuideNavData data = nowNav.GetNavData();
        if (data == null)
        {
            GuideError();
            yield break;
        }

        // Scene side effects for this step happen before the delay, so they are visible while the
        // player waits for the step's UI.
        CheckIsTriggerLastGuide();

        yield return new WaitForSeconds(data.delayTime);

        // The UI receives the nav id and step index along with the data, so it can tell which step
        // it is showing.
        guideUi.LoadNavNode(data,nowNav.navId, nowNav.GetNavaDataIndex());
    }

    public void EndGuide()
    {
        // The callback runs before the UI closes, and it runs on the end of every guide that was
        // started through StartGuide.
        callBack?.Invoke();
        guideUi.EndGuideUI();
    }
    #endregion


    public void GuideError()
    {
        Debug.Log("guideError");
        guideUi.EndGuideUI();
        nowNav = null;
    }

    /// <summary>
    /// Applies scene changes keyed on the current nav id and step index. It reads nowNav, so it
    /// must only run after StepGuide has confirmed the step data exists.
    /// </summary>
    private void CheckIsTriggerLastGuide()
    {
        if (nowNav.navId == 0)
        {
            // The cast assumes the level manager is a LevelMananger_NewGuide while nav 0 is
            // playing.
            var levelComp = MonoSingleton<LevelSceneMananger>.Instance as LevelMananger_NewGuide;
            if (nowNav.GetNavaDataIndex() == 2)
            {
                levelComp.ShowThinkObject();
            }
        }
        else if (nowNav.navId == 2)
        {
            if (nowNav.GetNavaDataIndex() == 6)
            {              
                // On nav 2 step 6, each level service whose city id is 1 gets its lock object
                // registered as the HALL_CHOOSE_SY guide target.
                List<LevleModuelService> jieKuaiList= MonoSingleton<HallRoomService>.Instance._ChooseLevelsService.GetLevelMoudleServices;
                for (int i = 0; i < jieKuaiList.Count; i++)
                {
                    var  service= jieKuaiList[i];
                    if (service._cityID == 1)
                    {
                        // Any exception while fetching or registering the node is ignored, so the
                        // guide step still loads.
                        try
                        {
                            NewGuideNavNode jiekuaiLockNode = service._lockObj.GetComponent<NewGuideNavNode>();
                            jiekuaiLockNode.guideName = GuideNavNodeName.HALL_CHOOSE_SY;
                            // AddNavNodeInDic keeps the first registration for a name, so if
                            // several services match, the first one in the list becomes the
                            // target.
                            NewGuideNavNode.AddNavNodeInDic(jiekuaiLockNode.guideName,jiekuaiLockNode);
                        }
                        catch { }
                    }
                }
            }
        }
        else if (nowNav.navId == 10)
        {
            // The cast assumes a LevelSceneMananger_DH scene while nav 10 is playing.
            var levelComp = MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH;

            // Step indexes listed with only a break, and any index not listed, leave the scene
            // untouched.
            switch (nowNav.GetNavaDataIndex())
            {
                // Step 1 turns off the box state of the PB task trigger, its task icon, and the
                // first chest element.
                case 1:
                    levelComp.aT_IssueTask_PB_DH.triggerEle.ElementContent.SetBoxState(false);
                    levelComp.aT_IssueTask_PB_DH.triggerEle.TaskIconElement.SetBoxState(false);
                    levelComp.aT_TaskBase_SFGX_DH.elementContent_baoxiang[0].SetBoxState(false);
                    break;
                case 8:
                    levelComp.ty_issueTask.TaskManualTrigger();
                    break;
                // Step 10 opens game panel 1 only if it is not already open, then turns off the
                // box state of eleContent_zhangpang2.
                case 10:
                    if (!levelComp.isOpenTC_1)
                    {
                        levelComp.Click_OpenGamePanel(1);
                    }
                    levelComp.aT_IssueTask_YGB_DH.eleContent_zhangpang2.SetBoxState(false);
                    break;
                case 11:
                    levelComp.ty_issueTask.HideChat();
                    break;

                case 16:
                    levelComp.IsOpenHoeClick(false);
                    // Step 17 does the same for panel 0 and eleContent_zhangpang1.
                    break;
                case 17:
                    if (!levelComp.isOpenTC_0)
                    {
                        levelComp.Click_OpenGamePanel(0);
                    }
                    levelComp.ty_issueTask.eleContent_zhangpang1.SetBoxState(false);
                    break;
                case 19:
                    levelComp.ty_issueTask.ATelements[0].ElementContent.Click(false);
                    break;
                case 21:
                    levelComp.ty_issueTask.triggerEle.ElementContent.SetBoxState(false);
                    levelComp.ty_issueTask.triggerEle.TaskIconElement.SetBoxState(false);
                    break;
                // Step 22 clicks the trigger element, turns its box states back on, and turns off
                // the finish element's box.
                case 22:
                    levelComp.ty_issueTask.triggerEle.ElementContent.Click(false);
                    levelComp.ty_issueTask.triggerEle.ElementContent.SetBoxState(true);
                    levelComp.ty_issueTask.triggerEle.TaskIconElement.SetBoxState(true);
                    levelComp.ty_issueTask.finishElement.ElementContent.SetBoxState(false);
                    break;
                case 23:
                    levelComp.ty_issueTask.finishElement.ElementContent.Click(false);
                    break;
                case 15:
                    break;
                case 24:
                    // Steps 24 of nav 10 and 3 of nav 17 make the same camera scale call, with 0.2
                    // and 0.02.
                    Camera.main.GetComponent<MobileTouchCamera>().ScaleCameTo(0.2f, 0.02f);
                    break;
              
                case 9:
                    break;
                case 12:
                    break;
                case 13:
                    break;
                case 14:
                    break;
                case 18:
                    break;
                case 20:
                    break;
            }
        }
        else if (nowNav.navId == 11)
        {
            var levelComp = MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH;
            var navNodeIndex = nowNav.GetNavaDataIndex();
            // On nav 11, step 6 calls ScaleCameTo with 1 and 0.2 instead.
            if (navNodeIndex == 6)
            {
                Camera.main.GetComponent<MobileTouchCamera>().ScaleCameTo(1f, 0.2f);
            }
            else if (navNodeIndex == 9 && !levelComp.isOpenTC_2)
            {
                levelComp.Click_OpenGamePanel(2);
                HCUtils.TimeTween(0.36f, null, () => 
                {
                    HCUtils.Hide(levelComp.tc_shiKuComp.obj_Close);
                });
            }
        }
        else if (nowNav.navId == 13)
        {
            var levelComp = MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH;
            // On nav 13, steps 8 and 10 to 15 call CollectGuideSpecial with 0 to 6 in order, so
            // step 8 maps to 0 and step 15 to 6, while step 9 calls nothing.
            if (nowNav.GetNavaDataIndex() == 8)
            {
                levelComp.CollectGuideSpecial(0);
            }
            else if (nowNav.GetNavaDataIndex() == 10)
            {
                levelComp.CollectGuideSpecial(1);
            }
            else if (nowNav.GetNavaDataIndex() == 11)
            {
                levelComp.CollectGuideSpecial(2);
            }
            else if (nowNav.GetNavaDataIndex() == 12)
            {
                levelComp.CollectGuideSpecial(3);
            }
            else if (nowNav.GetNavaDataIndex() == 13)
            {
                levelComp.CollectGuideSpecial(4);
            }
            else if (nowNav.GetNavaDataIndex() == 14)
            {
                levelComp.CollectGuideSpecial(5);
            }
            else if (nowNav.GetNavaDataIndex() == 15)
            {
                levelComp.CollectGuideSpecial(6);
            }
        }
        else if (nowNav.navId == 14)
        {
            var levelComp = MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH;
            // On nav 14, step 1 triggers the sj task and then re-initialises all tasks; steps 2
            // and 4 hide chats; step 3 shows the ftpp limit text.
            if (nowNav.GetNavaDataIndex() == 1)
            {
                levelComp.sj_issueTask.ClickTriggerTask();

                levelComp.aTMananger_DH.InitAllTask();
            }
            else if (nowNav.GetNavaDataIndex() == 2)
            {
                levelComp.sj_issueTask.HideChat();
            }
            else if (nowNav.GetNavaDataIndex() == 3)
            {
                levelComp.ftpp_issueTask.LimitTriggerShowStr();
            }
            else if (nowNav.GetNavaDataIndex() == 4)
            {
                levelComp.ftpp_issueTask.HideChat();
            }
        }
        else if (nowNav.navId == 17)
        {
            if (nowNav.GetNavaDataIndex() == 3)
            {
                Camera.main.GetComponent<MobileTouchCamera>().ScaleCameTo(0.2f, 0.02f);
            }
        }
        else if (nowNav.navId == 24)
        {
            // On nav 24, step 1 shows the button that leads to the DH level.
            if (nowNav.GetNavaDataIndex() == 1)
            {
                var levelComp = MonoSingleton<LevelSceneMananger>.Instance as LevelMananger_NewGuide;
                levelComp.ShowGoDHButton();
            }
        }
    }
}
