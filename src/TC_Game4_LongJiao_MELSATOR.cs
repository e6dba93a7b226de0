/*
 * Runs a colour-link puzzle on the children of btn_parent. data gives each cell's endpoint colour,
 * with 0 for an empty cell, and completeData gives every cell's colour in the solution.
 * ClickBlockOfIndex keeps one path of cell indices per colour in color_dics: a path starts at an
 * endpoint, extends through adjacent cells and closes at the matching endpoint, while seletectType
 * and selectedIdx hold the current selection. The puzzle is solved when all paths together hold as
 * many cells as data; the ad-backed skip button paints the solution instead.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 龙角: 连线
/// </summary>
public class TC_Game4_LongJiao_MELSATOR : BaseGamePanel
{
	public Transform btn_parent;
	public Transform skip_btn;
	public Image tips_img;
	public Sprite[] tips_sps;
	private AT_Issue_LJ_MELSATOR taskComp;
	/// <summary>
	/// For each colour, the path's cells in click order.
	/// </summary>
	private Dictionary<int, List<int>> color_dics;
	[HideInInspector] public int seletectType = 0;
	/// <summary>
	/// Forty-two cells; colours 1 to 5 each appear at exactly two endpoint cells.
	/// </summary>
	private int[] data = new int[]
	{
		1, 0, 0, 0, 0, 2, 0, 0,
		3, 0, 0, 0, 0, 0, 4, 0,
		4, 0, 0, 0, 0, 3, 0, 0,
		0, 0, 0, 1, 0, 0, 0, 5,
		0, 0, 2, 0, 0, 5, 0, 0,
		0, 0
	};
	/// <summary>
	/// -100 means no cell is selected, so no neighbour index can match it.
	/// </summary>
	[HideInInspector] public int selectedIdx = -100;
	private int[] completeData = new int[]
	{
		1, 4, 4, 4, 4, 2, 1, 4,
		3, 3, 4, 2, 1, 4, 4, 3,
		4, 2, 1, 1, 1, 3, 2, 2,
		5, 5, 1, 1, 2, 2, 5, 5,
		2, 2, 2, 2, 5, 5, 2, 2,
		2, 2
	};

	public void TriggerTask(AT_Issue_LJ_MELSATOR comp)
	{
		this.taskComp = comp;
	}


	// Token: 0x060025B0 RID: 9648 RVA: 0x000F3536 File Offset: 0x000F1936
	public override void InitPanel()
	{
		HCUtils.Show(this.skip_btn);
		if (this.isInit)
		{
			return;
		}
		this.isInit = true;
		this.InitData();
	}


	// Token: 0x060025B1 RID: 9649 RVA: 0x000F3558 File Offset: 0x000F1958
	private void InitData()
	{
		for (int i = 0; i < this.btn_parent.childCount; i++)
		{
		    this.btn_parent.GetChild(i).GetComponent<Game4_Item_MELSATOR>().Init(this, this.data[i], i);
		}

	    // Created here, so paths exist only after the first InitPanel.
	    this.color_dics = new Dictionary<int, List<int>>();
	}


    /// <summary>
	/// 点击方块  重新设置颜色
    /// </summary>
    public void ClickBlockOfIndex(int type, int _idx)
    {
        bool isLinked = false;
        Game4_Item_MELSATOR item = this.btn_parent.GetChild(_idx).GetComponent<Game4_Item_MELSATOR>();
	    // 点击方块为起点方块
        if (item.isStartPoint)
        {
            // 已有该种颜色连接
            if (this.color_dics.ContainsKey(type))
            {
                List<int> list = this.color_dics[type]; // 同颜色已点亮的方块索引列表  列表中需有元素
                // 如果之前列表中已有该方块 或者 不是同颜色相邻方块
                if (list.IndexOf(_idx) >= 0 || this.seletectType != type || !this.CheckIsNearby(item))
                {
					// 清空之前颜色方块状态 
                    for (int i = 0; i < list.Count; i++)
                    {
                        // Any of these cases restarts the colour from this endpoint: the endpoint
                        // is already in the path, another colour is selected, or the endpoint is
                        // not next to the path's end.
                        this.btn_parent.GetChild(list[i]).GetComponent<Game4_Item_MELSATOR>().ClearState();
                    }
                    this.color_dics[type].Clear();  // 清空之前颜色方块列表
                    this.color_dics[type].Add(_idx);
                }
                else
                {
                    // The matching endpoint is adjacent to the path's end, so the path closes and
                    // the selection is cleared before checking for a solve.
                    this.color_dics[type].Add(_idx);
                    this.seletectType = 0;
                    this.selectedIdx = -100;
                    this.CheckResult();
                    isLinked = true;
                }
            }
            else if (type > 0)
            {
                MonoBehaviour.print("type: " + type);
                this.color_dics.Add(type, new List<int>
                {
                    _idx
                });
            }
            
            // 如果未完成连接
            if (!isLinked)
            {
                this.seletectType = type;
                this.selectedIdx = _idx;
                // tips_sps is indexed from colour 1, so colour 1 shows tips_sps[0].
                this.tips_img.sprite = this.tips_sps[type - 1];
            }
            item.ShowLight(true);
            item.SetItemType(type);
            return;
        }
		if (item.item_type > 0)
		{
			// Tapping a cell inside a path cuts the path back to the cell before it and continues
			// from there. cutIndex - 1 is -1 if the cell were the list's first entry.
			List<int> path = this.color_dics[item.item_type];
			int cutIndex = path.IndexOf(_idx);
			this.selectedIdx = path[cutIndex - 1];
			this.seletectType = type;
			this.tips_img.sprite = this.tips_sps[type - 1];
			// E.g. the path 27, 26, 18, 19 tapped at 18 gives cutIndex 2, selects 26 again and
			// clears 19 and then 18, leaving 27, 26.
			for (int j = path.Count - 1; j >= cutIndex; j--)
			{
				this.btn_parent.GetChild(path[j]).GetComponent<Game4_Item_MELSATOR>().ClearState();
				path.RemoveAt(j);
			}
			this.color_dics[this.seletectType] = path;
			return;
		}
		// An empty cell joins only the selected colour, and only when it borders selectedIdx.
		if (this.seletectType > 0 && this.CheckIsNearby(item))
		{
			this.selectedIdx = _idx;
			this.color_dics[this.seletectType].Add(_idx);
			item.SetItemType(this.seletectType);
		}
    }

	// Token: 0x060025B4 RID: 9652 RVA: 0x000F3744 File Offset: 0x000F1B44
	private bool CheckIsNearby(Game4_Item_MELSATOR itemComp)
	{
		// Adjacency is read from the item's four neighbour indices, not worked out from cell
		// positions.
		return this.selectedIdx == itemComp.top_idx || this.selectedIdx == itemComp.bottom_idx || this.selectedIdx == itemComp.left_idx || this.selectedIdx == itemComp.right_idx;
	}

	// Token: 0x060025B5 RID: 9653 RVA: 0x000F3788 File Offset: 0x000F1B88
	private void CheckResult()
	{
		int num = 0;
		foreach (KeyValuePair<int, List<int>> keyValuePair in this.color_dics)
		{
			num += keyValuePair.Value.Count;
		}
		// All 42 cells must belong to some path; e.g. 41 filled cells still returns.
		if (num != this.data.Length)
		{
			return;
		}
		MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(delegate
		{
			this.CloseWindow();
			this.taskComp.CompleteTask(Vector3.zero);
		}, -1);
	}

	// Token: 0x060025B8 RID: 9656 RVA: 0x000F37FE File Offset: 0x000F1BFE
	public override void CloseWindow()
	{
		HCUtils.Hide(this.skip_btn);
		base.CloseWindow();
	}


	// Token: 0x060025BA RID: 9658 RVA: 0x000F3836 File Offset: 0x000F1C36
	public void OnClickSkipButton()
	{
		// The skip completes only after PlayAD reports success to SeeAdCallBack.
		MonoSingleton<ADMgr>.Instance.PlayAD(new Action<bool>(this.SeeAdCallBack), 10, HCUtils.ConvertToAbsoluteID(this.taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
	}

	// Token: 0x060025BB RID: 9659 RVA: 0x000F386C File Offset: 0x000F1C6C
	private void SeeAdCallBack(bool f)
	{
		if (!f)
		{
			return;
		}
		for (int i = 0; i < this.btn_parent.childCount; i++)
		{
			// Paints each cell with its solution colour from completeData.
			this.btn_parent.GetChild(i).GetComponent<Game4_Item_MELSATOR>().SetItemType(this.completeData[i]);
		}
		HCUtils.Hide(this.skip_btn.gameObject);
		MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(delegate
		{
			this.CloseWindow();
			this.taskComp.CompleteTask(Vector3.zero);
		}, this.taskComp.achievementID);
	}
}
