/*
 * Spawns the level's collect items. InitLevelData initializes each group with its index as type,
 * picks a random item count from the level config, draws that many types by weight without
 * replacement, and queues each draw's count into the group named by the config; each group then
 * shows its items, and any group still empty shows one default item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectManangerNew : MonoBehaviour
{
    [InspectorLabelChangeAttribute("特产物分组", true)]
    public CollectItemGroup[] groups;//响应的特产物分组
    #region 数据
    [InspectorLabelChangeAttribute("本次游戏刷出的特产物数量",false)]
    public int nowRandSpecialCount = 0;//当前刷新特产物的数量
    [InspectorAddTileAndStyleAttribute("特产收集物图标", "")]
    public Sprite[] collectSprite;
    [Tooltip("特产物大小调整（美术给图大小不一）\n参考\n北京 0.9 1 0.6\n敦煌 1.2 1.55 1.2")]
    [InspectorLabelChangeAttribute("特产物点击初始大小", true)]
    public float collectScaleShowValue = 1.2f;//特产物点击初始大小
    [InspectorLabelChangeAttribute("特产物点击最大大小", true)]
    public float collectScaleMaxValue = 1.55f;//特产物点击最大大小
    [InspectorLabelChangeAttribute("特产物点击最终大小", true)]
    public float collectScaleMinValue = 1.2f;//特产物点击最终大小
    [InspectorAddTileAndStyleAttribute("本局刷新特产物结果", "")]
    private List<int> collectResult = new List<int>();//本局的刷新结果
    #endregion

    public void InitLevelData(string name)
    {
        // An empty group stops the whole setup, leaving later groups uninitialized and nothing
        // spawned.
        for (int i = 0; i < groups.Length; i++)
        {
            if (groups[i].itemGroups.Count == 0)
            {
                return;
            }

            groups[i].Init(false,i);
        }
        if (groups.Length == 0)
        {
            return;

        }

        LevelInfoCFG nowLevelInfo = MonoSingleton<CFGMananger>.Instance.GetLevelInfo(name);




        //本次刷新特产物数量
        nowRandSpecialCount = UnityEngine.Random.Range(nowLevelInfo.minSpecialCount, nowLevelInfo.maxSpecialCount);

        //刷新特产物权重
        List<int> betweenWeight = new List<int>();//权重值
        // Each type ID is added as many times as its weight: weights 2 and 1 for types 0 and 1
        // give [0, 0, 1], so type 0 is twice as likely per draw. The count above comes from
        // Unity's integer Random.Range, whose max is exclusive.
        for (int i = 0; i < nowLevelInfo.speicalWeight.Count; i++)
        {
            for (int j = 0; j < nowLevelInfo.speicalWeight[i]; j++)
            {
                betweenWeight.Add(nowLevelInfo.specialTypeID[i]);
            }

        }

        //打乱权重值
        HCUtils.ShuffleList(betweenWeight);


        //权重计算特产物种类
        collectResult.Clear();//清空上一次结果
        for (int i = 0; i < nowRandSpecialCount; i++)
        {
            // Removing the drawn value makes draws without replacement, so a weight-1 type appears
            // at most once.
            int getIndex = UnityEngine.Random.Range(0, betweenWeight.Count);

            //统计结果
            collectResult.Add(betweenWeight[getIndex]);

            //删除已获取的结果
            betweenWeight.Remove(betweenWeight[getIndex]);

        }

        //排序，统一id特产物排在一起显示
        collectResult.Sort();


        //结果解析
        for (int i = 0; i < collectResult.Count; i++)
        {
            // The drawn type indexes the config's specialID list to choose the group and its
            // specialCount list for the count queued there.
            groups[nowLevelInfo.specialID[collectResult[i]]].AddSpecialCountList(nowLevelInfo.specialCount[collectResult[i]]);

        }

        for (int i = 0; i < groups.Length; i++)
        {
            groups[i].ShowCollectItem();
        }

        //兜底方法 确保特产物分组不为空
        for (int i = 0; i < groups.Length; i++)
        {
            groups[i].DeaufltShow();
        }
    }

    /// <summary>
    /// ID为从0开始
    /// </summary>
    public Sprite BaseIdGetCollectSprite(int id)
    {
        try
        {
            return collectSprite[id];
        }
        catch
        {
            HCUtils.ELog("收集特产物数组越界");
            HCUtils.ELog("请拖入特产品图标");
            try
            {
                return collectSprite[0];
            }
            catch
            {
                return null;
            }
        }
    }
}
