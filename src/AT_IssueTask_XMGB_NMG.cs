/*
 * Couples this task with a TC_Game3_XiaoMengGuBao_NMG. The door opens game panel 3 from Start, the
 * first accepted trigger click also starts that game with this task, and TaskGot lets its window
 * close. Two helpers read and set a boolean flag in the first level data's LevelInfo JSON.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MiniJSON;
using UnityEngine;

public class AT_IssueTask_XMGB_NMG : AT_IssueTask
{
    public AT_TaskItem_NMG oldMan;
    public AT_TaskItem_NMG door;
    public TC_Game3_XiaoMengGuBao_NMG tc_comp;

    private bool isOpenDoor;

    private void Start()
    {
        door.ElementContent.SetL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
        });
    }

    protected override void ClickTriggerEle()
    {
        // Stays set until the chat's close callback clears isChatAni.
        if (isChatAni) return;
        isChatAni = true;
        // The first click asks the collect box. If accepted, the task triggers, the chat opens,
        // items initialise and the game starts; if refused, FailToCLick runs. Later clicks re-show
        // the chat.
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, true, chatOffset);
                InitATItem();
                
                tc_comp.StartGame(this, true);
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

    public override void TaskGot()
    {
        base.TaskGot();
        tc_comp.isCanCloseWindow = true;
    }

    /// <summary>
    /// Copies the existing keys as strings and adds str as "true" only if it is missing; an
    /// existing value, even false, is kept.
    /// </summary>
    private void InitAndSendJson(string str)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();

        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            var jsonData = Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary;
            foreach (string key in jsonData.Keys)
            {
                data.Add(key, HCUtils.DicToString(jsonData, key));
            }
        }

        if (!data.ContainsKey(str))
        {
            data.Add(str, "true");
        }

        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = Json.Serialize(data);
    }

    /// <summary>
    /// Returns false when no LevelInfo is saved; otherwise returns the key's value as read by
    /// DicToBool.
    /// </summary>
    private bool GetJson(string str)
    {
        if (string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(0).LevelInfo))
        {
            return false;
        }

        return HCUtils.DicToBool(Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary, str);
    }
}
