/*
 * Runs a merge puzzle on content's children. A click selects a tile; a second click on a
 * neighbouring tile with the same PicType hides the first and raises the second one level. Merging
 * two level-3 tiles completes taskComp. InitData(baseComp) must run before any click, because it
 * builds adjacentList. After each merge, CheckCanSynthesis looks for a remaining same-level
 * neighbour pair and, if none exists, offers a retry or fails the task. A rewarded ad from the
 * skip button hides every tile and completes the task.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game0_XiangShui_HGSPB : BaseGamePanel
{
    public Transform skip_button;
    public Transform content;
    /// <summary>
    /// Row i lists up to four neighbour indexes of tile i; negative entries only pad short rows and
    /// are dropped by InitData.
    /// </summary>
    private int[,] adjacentItems = new int[16, 4]{{1,4,-1, -2},{0,2,5,-1},{1,6,-1, -2},{4,8,-1,-2},
                                                    {3,0,5,9},{4,1,6,10},{5,2,7,11},{6,12,-1,-2},
                                                    {3,9,-1,-2},{8,4,10,13},{9,5,11,14},{10,6,12,15},
                                                    {11,7,-1,-2},{9,14,-1,-2},{10,13,15,-1},{14,11,-1,-2}};

    private List<List<int>> adjacentList = new List<List<int>>();

    /// <summary>
    /// -1 means no selection. The selected tile is drawn at scale 0.8 and the others at 0.6.
    /// </summary>
    private int selectIdx = -1;
    bool isComplete;
    AT_BaseTask_XS_HGSPB taskComp;

    /// <summary>
    /// Row i of adjacentList keeps only the non-negative entries, for example row 0 becomes [1, 4].
    /// </summary>
    public void InitData(AT_BaseTask_XS_HGSPB baseComp)
    {
        taskComp = baseComp;
        for (int i = 0; i < adjacentItems.GetLength(0); i++)
        {
            List<int> indxs = new List<int>();
            for (int j = 0; j < adjacentItems.GetLength(1); j++)
            {
                if (adjacentItems[i, j] >= 0) indxs.Add(adjacentItems[i, j]);
            }
            adjacentList.Add(indxs);
        }
    }

    public override void InitPanel()
    {
        HCUtils.Show(skip_button);
        base.InitPanel();
    }

    void Start()
    {
        // Buttons are only hooked up while achievement 2 is incomplete, so a finished puzzle
        // ignores clicks.
        if (!MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[2])  //未完成
        {
            for (int i = 0; i < content.childCount; i++)
            {
                Transform child = content.GetChild(i);
                // A fresh copy of i per iteration, so each listener keeps its own tile index.
                int idx = i;
                child.GetComponent<Button>().onClick.AddListener(() => {
                    ClickItem(idx);
                });
            }
        }
    }

    /// <summary>
    /// Resets every tile to level 0 and shows it again; the retry choice in CheckCanSynthesis calls
    /// this.
    /// </summary>
    private void InitData()
    {
        for (int i = 0; i < content.childCount; i++)
        {
            Transform child = content.GetChild(i);
            child.GetComponent<Game0_XiangShui_Item>().PicType = 0;
            HCUtils.Show(child);
        }
    }

    //当前节点和点击的节点都不为空，才能进行下一步判定，否则就更换选中的元素
    private void ClickItem(int idx)
    {
        // isComplete blocks input after a win, after an ad skip, or after the task is declined.
        if (isComplete) return;
        Transform child_click = content.GetChild(idx);
        if (selectIdx < 0)
        {
            selectIdx = idx;
            child_click.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        else if (selectIdx == idx)
        {
            selectIdx = -1;
            child_click.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
        else
        {
            Transform child_select = content.GetChild(selectIdx);
            child_select.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            // A tile that is not a neighbour takes over the selection instead of merging.
            if (adjacentList[selectIdx].IndexOf(idx) < 0)  //不是相邻的块
            {
                selectIdx = idx;
                child_click.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                return;
            }

            int type_select = child_select.GetComponent<Game0_XiangShui_Item>().PicType;
            Game0_XiangShui_Item item_comp = child_click.GetComponent<Game0_XiangShui_Item>();
            int type_click = item_comp.PicType;
            // For example, two level-1 neighbours leave one level-2 tile at the clicked position.
            if (type_select == type_click)  //是相邻的块
            {
                HCUtils.Hide(child_select);
                selectIdx = -1;
                
                // Two level-3 tiles finish the game at the clicked tile's position instead of
                // producing level 4.
                if (item_comp.PicType >= 3)
                {
                    HCUtils.Hide(skip_button);
                    isComplete = true;
                    taskComp.CompleteTask(child_click.position);
                    HCUtils.Hide(child_click);
                    return;
                }
                item_comp.PicType += 1;
                // Only run after a merge, since only a merge changes the board.
                CheckCanSynthesis();
            }
            else
            {
                selectIdx = idx;
                child_click.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            }
        }
    }

    /// <summary>
    /// Scans each active tile against its active neighbours and returns at the first equal-level
    /// pair. With no pair left, it opens the fail window. That window's callback opens the retry
    /// window: retry resets the board through InitData, and declining fails the task and locks
    /// input.
    /// </summary>
    private void CheckCanSynthesis()
    {
        for (int i = 0; i < content.childCount; i++)
        {
            Transform child = content.GetChild(i);
            if (!child.gameObject.activeSelf) continue;

            List<int> adjIdxs = adjacentList[i];
            for (int j = 0; j < adjIdxs.Count; j++)
            {
                Transform childAdj = content.GetChild(adjIdxs[j]);
                if (!childAdj.gameObject.activeSelf) continue;
                int type_Child = child.GetComponent<Game0_XiangShui_Item>().PicType;
                int type_ChildAdj = childAdj.GetComponent<Game0_XiangShui_Item>().PicType;
                if (type_Child == type_ChildAdj)
                {
                    return;
                }
            }
        }
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(()=> {
                isComplete = false;
                InitData();
            }, () => {
                taskComp.TaskManualFail();
                isComplete = true;
            }, 910, taskComp.achievementID);
        }, 911, taskComp.achievementID);
    }

    /// <summary>
    /// Hides the skip button whenever the panel closes.
    /// </summary>
    public override void CloseWindow()
    {
        HCUtils.Hide(skip_button);
        base.CloseWindow();
    }

    public void OnClickSkipButton()
    {
         // Requests an ad using an absolute ID built from the achievement and level IDs;
         // SeeAdCallBack acts only when it receives true.
         MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }

    void SeeAdCallBack(bool f)
    {
        // On success, hides all tiles, locks input, shows the success window and completes at the
        // content position without waiting for that window.
        if (f)
        {
            AutoFindHole();
            HCUtils.Hide(skip_button);
            isComplete = true;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(null, taskComp.achievementID);
            taskComp.CompleteTask(content.position);
        }
    }

    private void AutoFindHole()
    {
        for (int i = 0; i < content.childCount; i++)
        {
            Transform child = content.GetChild(i);
            HCUtils.Hide(child);
        }
    }
}
