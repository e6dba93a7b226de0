using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's achievement tasks, one per souvenir: it reads which are done from the save, gives
/// the tasks their texts and settings, and starts the unfinished ones. It also limits how many
/// tasks may run at once.
/// </summary>
public class ATBaseMananger : MonoBehaviour
{
    [InspectorAddTileAndStyleAttribute("成就任务(按纪念品ID)", "")]
    public List<AT_TaskBase> baseItems = new List<AT_TaskBase>();
    [InspectorAddTileAndStyleAttribute("纪念品图片", "")]
    public Sprite[] sprite_Achieve;
    [InspectorAddTileAndStyleAttribute("发布者头像", "")]
    public Sprite[] sprite_HeadIcon;
    [InspectorAddTileAndStyleAttribute("隐藏可接任务标记的任务", "")]
    public List<int> hideMarkList = new List<int>();
    [InspectorAddTileAndStyleAttribute("物品名称颜色", "")]
    public Color nameColor = Color.white;
    [InspectorAddTileAndStyleAttribute("寻物光效类型", "")]
    public EffectType effect = EffectType.Deafult;
    [InspectorAddTileAndStyleAttribute("同时进行的发布任务上限", "")]
    public int maxTriggerCount = 3;
    [InspectorAddTileAndStyleAttribute("任务上限时发布员的对话", "")]
    public List<string> triggerLimitStrs = new List<string>
    {
        "你手上的事情太多了，先去忙完再来找我吧！",
        "先把其他人的事情办完，再来帮我吧！",
    };

    /// <summary>
    /// Per souvenir, whether it was got: the level's own list in the save, so setting an entry is
    /// saved with it.
    /// </summary>
    [HideInInspector]
    public List<bool> isAcieveFinish = new List<bool>();

    /// <summary>
    /// Reads the save, sets the tasks' texts (isUseLocalization) and settings (isUseCFG) and starts
    /// the tasks.
    /// </summary>
    public void GetDataAndInit(bool isUseLocalization, bool isUseCFG)
    {
        int levelID = MonoSingleton<LevelSceneMananger>.Instance.levelID;
        isAcieveFinish = MonoSingleton<DataManager>.Instance.BaseIDGetLevelData(levelID).SouvenirIsGet;
        while (isAcieveFinish.Count < baseItems.Count)
        {
            isAcieveFinish.Add(false);
        }

        if (isUseLocalization)
        {
            WLocalLizationAsset.PassLevelLanguage language = MonoSingleton<CFGMananger>.Instance.GetLanguageDefine().GetNowLevelConfig(levelID);
            if (language != null)
            {
                for (int i = 0; i < baseItems.Count; i++)
                {
                    if (baseItems[i] == null) continue;
                    WLocalLizationAsset.ATLanguageInfo.ATInfo info = language.atLanguageInfo.ATinfos.Find(x => x.taskId == baseItems[i].achievementID);
                    if (info != null)
                    {
                        baseItems[i].SeTAtInfo(info);
                    }
                }
            }
        }

        if (isUseCFG && LevelNameDic.LevleNameDictionary.TryGetValue(levelID, out string levelName))
        {
            LevelInfoCFG levelInfo = MonoSingleton<CFGMananger>.Instance.GetLevelInfo(levelName);
            if (levelInfo != null)
            {
                for (int i = 0; i < baseItems.Count; i++)
                {
                    if (baseItems[i] != null)
                    {
                        baseItems[i].SetAtCFGInfo(levelInfo.atConfigs);
                    }
                }
            }
        }

        InitTask();
    }

    /// <summary>
    /// Starts every task whose souvenir is not got yet, then hides the T marks of hideMarkList.
    /// </summary>
    public virtual void InitTask()
    {
        for (int i = 0; i < baseItems.Count && i < isAcieveFinish.Count; i++)
        {
            if (baseItems[i] == null) continue;
            if (!isAcieveFinish[i])
            {
                baseItems[i].InitTask();
            }
        }

        for (int i = 0; i < hideMarkList.Count; i++)
        {
            int index = hideMarkList[i];
            if (index >= 0 && index < baseItems.Count && baseItems[index] is AT_IssueTask issueTask && issueTask.triggerEle != null)
            {
                issueTask.triggerEle.CloseTMark();
            }
        }
    }

    /// <summary>
    /// Whether the task may start: one already under way may, another only below the limit.
    /// </summary>
    public bool IsCanContinue(int achieveID)
    {
        PassCollectBox box = MonoSingleton<LevelSceneMananger>.Instance.CollectBox;
        if (box.GetIsAchieving(achieveID))
        {
            return true;
        }
        return maxTriggerCount <= 0 || GetTriggerCount() < maxTriggerCount;
    }

    /// <summary>
    /// One of the "busy" lines, for a character whose task cannot start now.
    /// </summary>
    public string RandomFindStr()
    {
        if (triggerLimitStrs.Count == 0)
        {
            return string.Empty;
        }
        return triggerLimitStrs[Random.Range(0, triggerLimitStrs.Count)];
    }

    /// <summary>
    /// At the limit the characters whose task has not started lose their T mark; below it they
    /// get it back.
    /// </summary>
    public void JudgeIsTriggerMax()
    {
        bool isLimit = maxTriggerCount > 0 && GetTriggerCount() >= maxTriggerCount;
        for (int i = 0; i < baseItems.Count; i++)
        {
            if (baseItems[i] is AT_IssueTask issueTask && issueTask.triggerEle != null)
            {
                issueTask.triggerEle.SetTMarkLimit(isLimit);
            }
        }
    }

    /// <summary>
    /// Tasks under way: in a collect box slot and not collected.
    /// </summary>
    private int GetTriggerCount()
    {
        PassCollectBox box = MonoSingleton<LevelSceneMananger>.Instance.CollectBox;
        int count = 0;
        for (int i = 0; i < baseItems.Count; i++)
        {
            if (baseItems[i] != null && box.GetIsAchieving(baseItems[i].achievementID))
            {
                count++;
            }
        }
        return count;
    }

    protected void Show(GameObject go)
    {
        HCUtils.Show(go);
    }

    protected void Hide(GameObject go)
    {
        HCUtils.Hide(go);
    }
}
