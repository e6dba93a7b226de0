/*
 * Runs one task in three rounds, each with its own trigger NPC, chat texts and mini-game. count
 * selects the round: setInfo copies that round's NPC and texts into the base fields, and
 * InitATItem starts the round's game. CompleteTask advances count after rounds 0 and 1 and calls
 * the base completion only after round 2. A manual failure also writes a Lotus entry into the
 * level's saved LevelInfo JSON.
 */
using UnityEngine;
using System.Collections.Generic;
#pragma warning disable CS0246

public class AT_IssueTask_RCZB_TWG : AT_IssueTask
{
    [Space(10)]
    [InspectorLabelChangeAttribute("发布员对话")]
    public string[] triggerChatStr_TWG;
    [InspectorLabelChangeAttribute("奖励界面发布员长对话")]
    public string[] rewardTankWord_TWG;
    [InspectorLabelChangeAttribute("任务失败发布员对话(有就写)")]
    public string[] taskFailChatStr_TWG;
    [InspectorLabelChangeAttribute("任务发布NPC")]
    public AT_TriggerElement[] triggerEle_TWG;

    public TC_Game2_L1_TWG tC_Game2_L1_TWG;
    public TC_Game2_L2_TWG tC_Game2_L2_TWG;
    public TC_Game2_L3_TWG tC_Game2_L3_TWG;
    public GameObject[] btns;
 

    /// <summary>
    /// isOne makes ClickATTask run only until a trigger click is accepted. Its result in gameTrue
    /// is reused for all three rounds.
    /// </summary>
    private bool isOne = false;

    private bool gameTrue = false;
    /// <summary>
    /// Round index 0–2. setInfo, InitATItem and CompleteTask all branch on it.
    /// </summary>
    private int count = 0;
   /// <summary>
   /// Per-round flags. Each is set when its round's game starts, and all are cleared when a round
   /// ends, the task fails or the task completes.
   /// </summary>
   public bool[] isTrigger = new bool[3];
    private void setInfo()
    {
        triggerEle = triggerEle_TWG[count];
        triggerChatStr = triggerChatStr_TWG[count];
        taskFailChatStr = taskFailChatStr_TWG[count];
        rewardTankWord = rewardTankWord_TWG[count];
    }
    public override void Awake()
    {
        base.Awake();
    }

    public override void InitTask()
    {
        triggerChatStr_TWG = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(629, 631).str;
        rewardTankWord_TWG = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(632, 634).str;
        taskFailChatStr_TWG = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(635, 637).str;
        // setInfo must run first so that triggerEle is round 0's NPC before it is initialised and
        // wired to ClickTriggerEle.
        setInfo();
        finishElement.isInit = true;
        ChangeATElementState(true);
        // A round ends when nowCount reaches this element count.
        setCount = ATelements.Count;
        triggerEle.InitTriggerState(finishElement, this, true);
        triggerEle.ElementContent.SetL_ClickAction(ClickTriggerEle);
        for(int i = 0; i < btns.Length; i++)
        {
            btns[i].SetActive(false);
        }
    }
    protected override void ClickTriggerEle()
    {

        if (isChatAni)
            return;
        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (!isOne)
            {
                isOne = true;
                gameTrue = MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
            }
            if (gameTrue)
            {
                // Reloads the current round's NPC and texts, which CompleteTask advanced through
                // count.
                setInfo();
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                Debug.Log(triggerChatStr + "741");
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    Debug.Log(triggerChatStr + "147");
                    isChatAni = false;
                },true);
                InitATItem();
            }
            else
            {
                FailToCLick();
                // A refused click is asked again next time; setInfo sets triggerEle back then.
                isOne = false;
                triggerEle = null;
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    /// <summary>
    /// Starts the round's mini-game and shows its skip button. For example, count 1 activates the
    /// L2 buttons and sets isTrigger[1].
    /// </summary>
    protected override void InitATItem()
    {
        switch (count)
        {
            case 0:
                tC_Game2_L1_TWG.ActiveKettle();
                tC_Game2_L1_TWG.skipButton.gameObject.Show();
                isTrigger[0] = true;
                break;
            case 1:
                tC_Game2_L2_TWG.ActiveBtns();
                tC_Game2_L2_TWG.skipButton.gameObject.Show();
                isTrigger[1] = true;
                break;
            case 2:
                tC_Game2_L3_TWG.SetNote();
                tC_Game2_L3_TWG.skipButton.gameObject.Show();
                isTrigger[2] = true;
                break;
            default:
                break;
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        // Each pick closes the element's box and updates the collect box and chat. The round ends
        // once nowCount equals a non-zero setCount.
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        AddTaskInfo();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(),true);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        // Rounds 0 and 1 end locally, and the task stays open. isTaskTrigger is cleared so that
        // the next trigger click takes the start path again, and because isOne stays set it skips
        // ClickATTask. For example, finishing with count 1 sets it to 2, and the next completion
        // calls base.CompleteTask.
        if(count< 2)
        {
            isTaskEnd = false;
            isChatAni = false;
            if (chatModel != null)
            {
                chatModel.EndChat();
            }
            triggerEle.TaskEnd(true, "下次再来帮我把！");
            isTaskTrigger = false;
            // triggerEle still refers to the finished round's NPC here, because setInfo runs only
            // on the next trigger click. Its local Z becomes -2.
            count++;
            ((Transform)this.triggerEle.transform).SetLocalPositionZ(-2);
            for(int i = 0;i < isTrigger.Length; i++)
            {
                isTrigger[i] = false;
            }

            return;
        }
        for (int i = 0; i < isTrigger.Length; i++)
        {
            isTrigger[i] = false;
        }
        base.CompleteTask(Vector3.zero);
    }
    public override void TaskManualFail()
    {
        base.TaskManualFail();
        // Called with no argument, so the Lotus entry is written as null.
        InitAndSendJson();
        for (int i = 0; i < isTrigger.Length; i++)
        {
            isTrigger[i] = false;
        }
    }
    /// <summary>
    /// Rebuilds the current level's LevelInfo JSON. Existing keys are read back as strings through
    /// HCUtils.DicToString, and Lotus is set or added with str. The result is serialized into the
    /// level data found by GetLevelDataForID.
    /// </summary>
    private void InitAndSendJson(string str = null)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();

        // A null or empty LevelInfo starts from an empty dictionary, so the result holds only
        // Lotus.
        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[MonoSingleton<LevelSceneMananger>.Instance.levelID].LevelInfo))
        {
            System.Collections.IDictionary tempDic = MiniJSON.Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[MonoSingleton<LevelSceneMananger>.Instance.levelID].LevelInfo) as System.Collections.IDictionary;
            foreach (string key in tempDic.Keys)
            {
                dic.Add(key, HCUtils.DicToString(tempDic, key));
            }
        }

        if (dic.ContainsKey("Lotus"))
        {
            dic["Lotus"] = str;
        }
        else
        {
            dic.Add("Lotus", str);
        }


        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(MonoSingleton<LevelSceneMananger>.Instance.levelID).LevelInfo = MiniJSON.Json.Serialize(dic);

    }
}
