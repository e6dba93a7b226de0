/*
 * Decides which achievement tasks start when the task phase begins, using the new-guide progress
 * flags saved in NewGuideDataAsset. InitTask starts a single guided task (index 6 before the first
 * flag is set, index 13 between the second and third flags) and returns early. Once that task is
 * finished or absent, InitTask sets the matching flag and falls through to base.InitTask.
 * InitAllTask and InitSKTask start tasks without this gate. baseItems and isAcieveFinish are read
 * with the same index.
 */
using UnityEngine;


public class ATMananger_DH : ATBaseMananger
{

    /// <summary>
    /// 开始成就玩法
    /// </summary>
    public override void InitTask()
    {
        if (NewGuideMgr.instance != null)
        {
            var idx_bhsj = 6;
            var idx_xstx = 13;

            // Before the first flag is set, task 6 runs on its own if it exists and is unfinished.
            // Otherwise the flag is set here and execution continues to base.InitTask.
            if (!MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst)
            {
                //补火神殿
                if (baseItems[idx_bhsj] != null && !isAcieveFinish[idx_bhsj])
                {
                    baseItems[idx_bhsj].InitTask();
                    return;
                }
                else
                {
                    MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst = true;
                }
            }
            else
            {
                if (!MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHSecond)
                {
                    // The first flag is set but the second is not, so nothing starts at all, not
                    // even the base tasks.
                    return;// 等待解锁
                }
                else
                {
                    if (!MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird)
                    {
                        // This mirrors the first stage for task 13. Its flag is set once the task
                        // is finished or missing, so later calls skip straight to the base start.
                        if (baseItems[idx_xstx] != null && !isAcieveFinish[idx_xstx])
                        {
                            baseItems[idx_xstx].InitTask();
                            return;
                        }
                        else
                        {
                            MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird = true;
                        }
                    }
                }
            }
        }
        // This is reached when no guide manager exists, when a stage above has just set its flag,
        // or when all three flags are already set.
        base.InitTask();
    }

    //震5结束 开始所有任务
    public void InitAllTask()
    {
        // The loop is bounded by isAcieveFinish.Count, so baseItems must hold at least that many
        // entries. Null items are skipped.
        for (int i = 0; i < isAcieveFinish.Count; i++)
        {
            if (baseItems[i] == null) continue;
            if (!isAcieveFinish[i])
            {
                baseItems[i].InitTask();
                // For indices in hideMarkList, the trigger mark is closed after the task starts.
                // If the item is not an AT_IssueTask, the access throws and the index is logged
                // instead.
                if (hideMarkList.Contains(i))
                {
                    try
                    {
                        (baseItems[i] as AT_IssueTask).triggerEle.CloseTMark();
                    }
                    catch
                    {
                        Debug.LogError(i + ":无法准换为任务 请检查!");
                    }
                }
                continue;
            }
        }
    }

    //通关后手动解锁战棋 已完成任务
    public void InitSKTask()
    {
        // Only index 2 is touched, and only while it is unfinished.
        if (!isAcieveFinish[2])
        {
            baseItems[2].InitTask();
        }
    }
}
