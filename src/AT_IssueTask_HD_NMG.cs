/*
 * Opens this task only on some visits. InitTask reads a counter from the JSON in the first level
 * data's LevelInfo and raises it on early calls; once the counter passes 3, the task opens on a
 * random half of calls. While open (isHowl), Update replays the howl clip at random intervals,
 * each clicked achievement item collects itself and two sheep_group entries after one second, and
 * ten distinct items complete the task. While not open, the trigger only shows its chat string.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class AT_IssueTask_HD_NMG : AT_IssueTask
{
    public GameObject wolf;
    public AT_TaskItem[] sheep_group;

    private bool isHowl;
    private float d_t;
    private float howlTime;

    private List<int> collectGrop = new List<int>();

    public override void InitTask()
    {
        base.InitTask();
        wolf.SetActive(false);

        // GetJson gives 1 when no info is saved, so the calls go: 1 stores 2, 2 stores 3, 3 stores
        // 4, and from 4 on the random branch runs without writing.
        int j = GetJson("entry_nmg_third");
        if (j > 3)
        {
            RandomOpenTheTask();
            return;
        }

        InitAndSendJson("entry_nmg_third", (j + 1).ToString());
    }

    private void RandomOpenTheTask()
    {
        // The int overload of Random.Range excludes the max, so this yields 0 or 1: a 50% chance
        // the task stays closed.
        if (Random.Range(0, 2) < 1)
        {
            triggerEle.CloseTMark();
            wolf.SetActive(false);
            return;
        }

        wolf.SetActive(true);
        howlTime = Random.Range(10, 20);
        isHowl = true;
    }

    protected override void ClickTriggerEle()
    {
        // Not open: show the trigger's chat string in a pooled bubble instead of starting the
        // task; isChatAni blocks overlapping bubbles until the callback clears it.
        if (!isHowl)
        {
            if (isChatAni) return;
            isChatAni = true;
            var tempObj = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>
                .Instance.ChatModelMidTran);

            tempObj.chatStrDuringTime = 2f;
            tempObj.ShowChat(triggerEle.ChatPos.position, triggerEle.chatStr, (mod) =>
            {
                isChatAni = false;
                mod.InPool(0f);
            }, null, 0, chatOffset);
        }
        else
        {
            base.ClickTriggerEle();
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_GouJiao_NMG");
        // The animation on child 3 replays on every click, including repeat clicks.
        ATelements[clickItemIndex].MainObj.transform.GetChild(3).GetComponent<Spine.Unity.SkeletonAnimation>()
            .state.SetAnimation(0, "animation", false);

        // The index is recorded before the one-second wait, so repeat clicks during or after it
        // stop here and the reward runs once per item.
        if (collectGrop.IndexOf(clickItemIndex) >= 0) return;
        collectGrop.Add(clickItemIndex);

        HCUtils.TimeTween(1f, null, () =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_YangJiao_NMG");
            var indexGrop = new List<int>();
            // Item k owns sheep_group entries 2k and 2k+1 (item 3 takes 6 and 7), so sheep_group
            // needs 2 × largest index + 2 entries.
            indexGrop.Add(clickItemIndex * 2);
            indexGrop.Add(clickItemIndex * 2 + 1);
            for (int i = 0; i < indexGrop.Count; i++)
            {
                sheep_group[indexGrop[i]].ElementContent.SetBoxState(false);
                MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
                chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
                sheep_group[indexGrop[i]].TaskMoveUp(Vector3.zero);
                sheep_group[indexGrop[i]].ShowEffect();
            }

            // Each sheep and the item itself call ClickATTask, but AddTaskInfo runs only once per
            // item.
            ATelements[clickItemIndex].ElementContent.SetBoxState(false);
            AddTaskInfo();
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
            chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
            ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
            CheckResult();
        });
    }

    private void CheckResult()
    {
        if (!isHowl) return;

        // Counts distinct items, not sheep. Clearing isHowl stops Update's howls and blocks a
        // second completion.
        if (collectGrop.Count >= 10)
        {
            CompleteTask(Vector3.zero);
            isHowl = false;
        }
    }

    private void Update()
    {
        if (!isHowl) return;
        d_t += Time.deltaTime;
        // Accumulates frame time and fires once d_t reaches the current interval, then draws a new
        // interval of 10 to 19 seconds.
        if (d_t >= howlTime)
        {
            d_t = 0f;
            howlTime = Random.Range(10, 20);
            MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_LangJiao_NMG");
        }
    }

    private void InitAndSendJson(string str, string value)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();

        // Starts from the existing LevelInfo JSON so other keys survive; every value is rewritten
        // through DicToString as a string.
        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            var jsonData = Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary;
            foreach (string key in jsonData.Keys)
            {
                data.Add(key, HCUtils.DicToString(jsonData, key));
            }
        }

        // Adds the key or overwrites it, then serializes the whole dictionary back into LevelInfo.
        if (!data.ContainsKey(str))
        {
            data.Add(str, value);
        }
        else
        {
            data[str] = value;
        }

        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = Json.Serialize(data);
    }

    private int GetJson(string str)
    {
        if (string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(0).LevelInfo))
        {
            return 1;
        }

        return HCUtils.DicToInt(Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary, str);
    }
}
