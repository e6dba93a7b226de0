/*
 * A group of collect slots for one item type: Init sets their visibility and type and clears
 * queued counts, AddSpecialCountList queues one count per item to spawn, and ShowCollectItem shows
 * that many randomly chosen slots carrying those counts.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CollectItemGroup中组
/// </summary>
public class CollectItemGroup : MonoBehaviour
{
    public List<CollectElement> itemGroups;//本组音调格子
    ItemGroupType groupType;
    private List<int> specialCountList = new List<int>();//本局要刷新的特产物个数
    private List<int> randomList = new List<int>();//本组随机key
    bool isFlash = false;

    /// <summary>
    /// 初始化これは隠すかどうかを決める
    /// </summary>
    /// <param name="isShow"></param>
    public void Init(bool isShow,int typeID=-1)
    {
        for (int i = 0; i < itemGroups.Count; i++)
        {
            itemGroups[i].gameObject.SetActive(isShow);
            if (typeID != -1)
            {
                groupType = (ItemGroupType)typeID;
                itemGroups[i].collectItemSpecialID = typeID;
                itemGroups[i].transform.SetLocalPositionZ(-3f);
            }
        }

        specialCountList.Clear();
    }

    /// <summary>
    /// 统计要刷新的特产物图片
    /// </summary>
    /// <param name="id"></param>
    public void AddSpecialCountList(int id)
    {
        specialCountList.Add(id);
    }

    public void ShowCollectItem()
    {
        if(specialCountList.Count!=0)
        {
            isFlash = true;
        }
        HCUtils.SetNormalIntListValue(randomList, itemGroups.Count);
        // One slot index is picked per queued count, and the i-th picked slot shows the i-th
        // count.
        randomList = HCUtils.GetRandomChilds(randomList, specialCountList.Count);

        for (int i = 0; i < randomList.Count; i++)
        {
            itemGroups[randomList[i]].SetCollectItemShow(specialCountList[i]);
        }
    }


    public void DeaufltShow()
    {
     // If no count was ever queued, slot 0 shows with count 1 so the group is not empty; Init does
     // not reset isFlash.
     if(!isFlash)
        itemGroups[0].SetCollectItemShow(1);
    }
}
