/*
 * Runs a dish-sorting minigame. After the task is triggered, dishes are revealed one at a time in
 * a shuffled order, a chef line names each one, and the player sends it to one of three table
 * areas with the buttons. Z_ClickBtn places the dish in the next free slot of the chosen area, and
 * isGameOver checks it against that area's accepted sibling indices. A wrong pick opens fail and
 * retry windows, while eight correct picks save the shuffled order into the level's JSON and
 * complete the task. DialogShow and ShowBtn drive the reveal-and-choose loop, an ad-backed skip
 * fills the areas directly, and IsComplete restores the saved layout.
 */
using DG.Tweening;
using LTA.Lesson.ChapterGame;
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_HPJB_YCL : AT_IssueTask
{
    [Space(20)]
    public Transform[] imaCai;

    /// <summary>
    /// Dishes in the shuffled order built by RandCai; selectCai indexes the dish currently in play.
    /// </summary>
    private List<Transform> cai;
    public Button[] btns;
    /// <summary>
    /// The three slot lists, indexed by button number: button 0 fills pos_1, button 1 fills pos_2
    /// and button 2 fills pos_3. Each posN_index is the next free slot in its list.
    /// </summary>
    private List<List<Transform>> pos;
    public List<Transform> pos_1;
    private int pos1_index;
    public List<Transform> pos_2;
    private int pos2_index;
    public List<Transform> pos_3;
    private int pos3_index;

    public Transform startCaiPos;

    /// <summary>
    /// One entry per button: -1 while its area still has room and 1 once it is full, which stops
    /// ShowBtn from fading that button back in.
    /// </summary>
    private int[] selectIndex = new int[3] { -1, -1, -1 };

    /// <summary>
    /// A permutation of imaCai indices in reveal order; this list is what gets saved under "Pos".
    /// </summary>
    private List<int> randIndex;
    /// <summary>
    /// Sibling indices of the dishes accepted by each area.
    /// </summary>
    public List<int> correct1;
    public List<int> correct2;
    public List<int> correct3;

    /// <summary>
    /// Chef lines indexed by a dish's sibling index; InitTask replaces them from configuration.
    /// </summary>
    private string[] chushiDialog = new string[9] { "七星鱼丸好了~", "沙茶面好了~", "肉片好了~", "姜母鸭好了~", "土笋冻好了~", "海蛎煎好了~", "佛跳墙好了~", "芋子包好了~", "菜上完了" };
    private string[] personDialog = new string[8] { "我点一个汤来喝", "来一个咸味的主食", "我还是喜欢吃猪肉", "来个鸭肉吃吃吧", "想吃这里的特色小吃", "来这里怎么可以不吃海鲜", "上个最贵的菜", "想尝尝特色的客家菜" };

    public ChatElement[] person;
    public ATBaseMananger aTBaseMananger;
    public TC_Game1_HPJB_YCL tC_Game1_HPJB_YCL;
    public Button skipButton;
    private bool isSkip;
    private int selectCai;
    private int clickCount;

    /// <summary>
    /// Gives each person the line at the same index, so person may hold at most as many entries as
    /// personDialog.
    /// </summary>
    public override void Awake()
    {
        for (int i = 0; i < person.Length; i++)
        {
            person[i].chatStr= personDialog[i];
        }
        base.Awake();
    }

    /// <summary>
    /// Rebuilds the finished layout once per instance, when achievement slot 13 is marked finished
    /// and a saved order exists. Each saved number picks both the dish and its area by value: below
    /// 3 goes to pos_1, 3–5 to pos_2 and the rest to pos_3, filling slots in the order read.
    /// </summary>
    public void IsComplete()
    {
        if (aTBaseMananger.isAcieveFinish[13] && !isOne)
        {
            IList ints = GetJson();
            if (null != ints)
            {
                isOne = true;
                for (int i = 0; i < ints.Count; i++)
                {
                    int num = int.Parse(ints[i].ToString());
                    HCUtils.Show(imaCai[num].gameObject);
                    if (num < 3)
                    {
                        imaCai[num].localPosition = pos_1[pos1_index++].localPosition;
                    }
                    else if (num < 6)
                    {
                        imaCai[num].localPosition = pos_2[pos2_index++].localPosition;
                    }
                    else
                    {
                        imaCai[num].localPosition = pos_3[pos3_index++].localPosition;
                    }
                }
            }
        }
    }

    private bool isOne;

    /// <summary>
    /// Uses rejection sampling: it draws random indices and keeps only unseen ones, advancing i
    /// only on a keep, until every index appears once. For example, with three dishes the draws 2,
    /// 2, 0, 1 give randIndex [2, 0, 1]. It needs empty lists, which InitTask provides.
    /// </summary>
    private void RandCai()
    {
        for (int i = 0; i < imaCai.Length;)
        {
            int index = Random.Range(0, imaCai.Length);
            if (!randIndex.Contains(index))
            {
                randIndex.Add(index);
                cai.Add(imaCai[index]);
                i++;
            }
            
        }
    }

    public override void InitTask()
    {
        // Loads the chef lines before base.InitTask runs and before any dish is revealed.
        chushiDialog = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(809, 817).Item1;

        base.InitTask();
        pos = new List<List<Transform>>();
        pos.Add(pos_1);
        pos.Add(pos_2);
        pos.Add(pos_3);

        randIndex = new List<int>();
        cai = new List<Transform>();
        for (int i = 0; i < person.Length; i++)
        {
            person[i].chatStr = personDialog[i];
        }
        RandCai();
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;

        isChatAni = true;

        if (isTaskTrigger == false)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, true, chatOffset);
                // The first dish is revealed three seconds after the trigger chat, and the skip
                // button appears after 0.35 seconds.
                Invoke("DialogShow", 3);
                HCUtils.TimeTween(0.35f, null, () =>
                {
                    HCUtils.Show(skipButton.gameObject);
                });
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }

    /// <summary>
    /// Items here only speak their line; progress comes from the buttons, not from item clicks.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {
       ((AT_TaskItem_HPJB_YCL)ATelements[clickItemIndex]).ShowChat();
    }
    /// <summary>
    /// Performs one reveal step. The first callback shows the current dish and has ATelements[0]
    /// speak its chef line; the second brings the buttons back one second later. Both stand down
    /// once eight choices are made, and the first also stands down after a skip, while ShowBtn
    /// checks the skip itself.
    /// </summary>
    private void DialogShow()
    {
       
        HCUtils.TimeTween(3, () =>
        {
            if (isSkip || clickCount >= 8) return;
            HCUtils.Show(cai[selectCai].gameObject);
            ATelements[0].chatStr = chushiDialog[cai[selectCai].GetSiblingIndex()];
            if(clickCount < 8)
                ((AT_TaskItem_HPJB_YCL)ATelements[0]).ShowChat();
           
        }, () =>
        {
            if (clickCount < 8)
            {
                HCUtils.TimeTween(1f, null, () => { ShowBtn(); });
            }
        });
    }

    /// <summary>
    /// Handles a press of the button for area index. The buttons fade out first, so no second
    /// choice lands mid-step. The dish goes into the area's next slot, and the areas hold 3, 3 and
    /// 2 dishes; for example, the third dish sent to area 0 makes pos1_index 3 and marks
    /// selectIndex[0]. Both counters advance before the check, and the loop continues only when the
    /// choice was correct.
    /// </summary>
    public void Z_ClickBtn(int index)
    {
        CloseBtn();
        switch (index)
        {
            case 0:
                cai[selectCai].localPosition = pos[index][pos1_index++].localPosition;
                if (pos1_index >= 3)
                    selectIndex[index] = 1;
                break;
            case 1:
                cai[selectCai].localPosition = pos[index][pos2_index++].localPosition;
                if (pos2_index >= 3)
                    selectIndex[index] = 1;
                break;
            case 2:
                cai[selectCai].localPosition = pos[index][pos3_index++].localPosition;
                if (pos3_index >= 2)
                    selectIndex[index] = 1;
                break;
        }
        selectCai++;
        clickCount++;
        if (isGameOver(index))
        {
            DialogShow();
        }
    }

    /// <summary>
    /// Checks the dish just placed, at selectCai - 1 because the counter has already moved, by its
    /// sibling index against the chosen area's list. A miss opens the fail window, whose callback
    /// opens the retry window wired to GameAgain or CloseGame, and returns false to halt the loop.
    /// After the eighth dish, the order is saved, the close object hidden, the task completed and
    /// each person started. True is still returned, but DialogShow then shows nothing because
    /// clickCount is 8.
    /// </summary>
    private bool isGameOver(int index)
    {
        int siblingIndex = cai[selectCai-1].GetSiblingIndex();
        switch (index)
        {
            case 0:
                if (!correct1.Contains(siblingIndex))
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame,849, achievementID);
                    },850, achievementID);
                    return false;
                }
                break;
            case 1:
                if (!correct2.Contains(siblingIndex))
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, 849, achievementID);
                    },850, achievementID);
                    return false;
                }
                break;
            case 2:
                if (!correct3.Contains(siblingIndex))
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame,849, achievementID);
                    },850, achievementID);
                    return false;
                }
                break;
            
        }
        if (selectCai >= 8)
        {
            InitAndSendJson(randIndex);
            HCUtils.Hide(tC_Game1_HPJB_YCL.obj_Close);
            CompleteTask(Vector3.zero);
            for (int i = 0; i < person.Length; i++)
            {
                person[i].Start();
            }

        }
        return true;
    }
    /// <summary>
    /// Restarts in the same shuffled order, since cai is not rebuilt. The counters and the three
    /// area flags are reset, every dish returns hidden to startCaiPos, and the reveal loop starts
    /// at once without the initial three-second wait.
    /// </summary>
    private void GameAgain()
    {
        selectCai = 0;
        clickCount = 0;
        pos1_index = 0;
        pos2_index = 0;
        pos3_index = 0;
        for (int i = 0; i < imaCai.Length; i++)
        {
            if (i < 3)
            {
                selectIndex[i] = -1;
            }
            imaCai[i].localPosition = startCaiPos.localPosition;
            HCUtils.Hide(imaCai[i].gameObject);
        }
        DialogShow();
        InitATItem();
    }
    private void CloseGame()
    {
        TaskManualFail();
    }

    /// <summary>
    /// Merges into the level's saved JSON. Every existing key is copied back through
    /// HCUtils.DicToList, then "Pos" is set or added with the given list, and the whole dictionary
    /// is serialized back into LevelInfo, so other keys survive.
    /// </summary>
    private void InitAndSendJson(List<int> index)
    {
        Dictionary<string, IList> keyValuePairs = new Dictionary<string, IList>();
        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[MonoSingleton<LevelSceneMananger>.Instance.levelID].LevelInfo))
        {
            IDictionary dictionary = Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[MonoSingleton<LevelSceneMananger>.Instance.levelID].LevelInfo) as IDictionary;
            foreach (string key in dictionary.Keys)
            {
                keyValuePairs.Add(key, HCUtils.DicToList(dictionary, key));
            }
        }
        if (keyValuePairs.ContainsKey("Pos"))
        {
            keyValuePairs["Pos"]= index;
        }
        else
        {
            keyValuePairs.Add("Pos",index);
        }
        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[MonoSingleton<LevelSceneMananger>.Instance.levelID].LevelInfo = Json.Serialize(keyValuePairs);
    }

    /// <summary>
    /// Returns the saved "Pos" list, or null when the level has no saved info.
    /// </summary>
    private IList GetJson()
    {
        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[MonoSingleton<LevelSceneMananger>.Instance.levelID].LevelInfo))
        {
            IDictionary idic = Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[MonoSingleton<LevelSceneMananger>.Instance.levelID].LevelInfo) as IDictionary;
            return HCUtils.DicToList( idic,"Pos");
        }

        return null;
    }
    /// <summary>
    /// Fades each button out over one second and disables it when the fade starts.
    /// </summary>
    private void CloseBtn()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            // A copy is needed per iteration, because a lambda capturing btns[i] would read i
            // after the loop ends, one past the last index.
            Button tempBtn = btns[i];
            btns[i].image.DOFade(0, 1).OnPlay(() =>
            {
                tempBtn.enabled = false;
            });
        }
    }

    /// <summary>
    /// Fades back only the buttons whose area still has room, and enables each one only after its
    /// fade completes so it cannot respond while half visible.
    /// </summary>
    private void ShowBtn()
    {
        if (isSkip) return;
        for (int i = 0; i < btns.Length; i++)
        {
            if (selectIndex[i] == -1)
            {
                Button tempBtn = btns[i];
                btns[i].image.DOFade(1, 1).OnComplete(() =>
                {
                    tempBtn.enabled = true;
                });

            }
        }
    }
    /// <summary>
    /// Replaces the base completion: it marks the task ended, reports it finished, closes any open
    /// chat and gives the trigger element its closing line.
    /// </summary>
    public override void CompleteTask(Vector3 completePos)
    {
        isTaskEnd = true;
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.FinishTask(achievementID);
        if (chatModel != null)
            chatModel.EndChat();
        triggerEle.TaskEnd(true, "下次再来帮我把！");
        HCUtils.Hide(tC_Game1_HPJB_YCL.obj_Close);
    }
    /// <summary>
    /// Stops if the collect box refuses the item; otherwise it shows the close object again, flags
    /// the item as taken and hides the finish element.
    /// </summary>
    public override void TaskGot()
    {
        Debug.Log("任务物品收集");
        if (!MonoSingleton<LevelSceneMananger>.Instance.CollectBox.GotAchieveItem(this))
        {
            Debug.Log("收集失败！");
            return;
        }
        Debug.Log("收集成功！");
        HCUtils.Show(tC_Game1_HPJB_YCL.obj_Close);
        isTaskGet = true;
        finishElement.Hide();
        finishElement.KillTween();
    }

    private void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    public void OnClickSkipButton()
    {
        SeeAd();
    }
    /// <summary>
    /// f reports whether the ad succeeded; only then is the game skipped.
    /// </summary>
    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            SkipGame();
            return;
        }
        Debug.Log("看广告失败，无法跳过");
    }
    /// <summary>
    /// Completes the task without playing it. isSkip makes pending reveal and button callbacks do
    /// nothing. Counters are reset first so each area fills from slot 0, and dishes are then placed
    /// by their array index with the same split as IsComplete (0–2, 3–5, the rest). The shuffled
    /// order is still saved, so a later IsComplete rebuilds the same areas.
    /// </summary>
    private void SkipGame()
    {
        if (skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(skipButton.gameObject);
        }
        isSkip = true;
        selectCai = 0;
        clickCount = 0;
        pos1_index = 0;
        pos2_index = 0;
        pos3_index = 0;
        ATelements[0].chatStr = MonoSingleton<CFGMananger>.Instance.GetDynamicText(817).Item1;
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = false;
            btns[i].image.DOFade(0, 1);
        }
        for (int i = 0; i < imaCai.Length; i++)
        {

            HCUtils.Show(imaCai[i]);
            if (i < 3)
            {
                imaCai[i].localPosition = pos_1[pos1_index ++].localPosition;
            }
            else if (i < 6)
            {
                imaCai[i].localPosition = pos_2[pos2_index++].localPosition;
            }
            else
            {
                imaCai[i].localPosition = pos_3[pos3_index++].localPosition;
            }
        }
        InitAndSendJson(randIndex);
        HCUtils.Hide(tC_Game1_HPJB_YCL.obj_Close);
        CompleteTask(Vector3.zero);
    }
}
