/*
 * A spawn marker for a collect item that stores the assigned type, ID and count and can restrict
 * what it shows. InitCollectPos records these values; with limits enabled in OnlyCanShow mode it
 * picks the sprite matching the item's ID and count, and in OnlyCanotShow mode it hides itself
 * when the ID is listed as excluded.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 徽章生成位置
/// </summary>
public class CollectPosInfo : MonoBehaviour
{
    [HideInInspector]
    public int specialTypeID = -1;//出现物品的TypeID
    [HideInInspector]
    public int specialID = -1;//出现物品的ID
    [HideInInspector]
    public int specialCount = -1;//出现物品的个数

    [InspectorLabelChangeAttribute("是否打开限制特殊物品", true)]
    public bool isEnablePosLimitInfo;//是否打开了限制特殊物品
    [InspectorLabelChangeAttribute("限制类型", true)]
    public LimitState limit = LimitState.OnlyCanShow;

    public List<CollectIlmitInfo> limitIndex;//仅显示
    public List<int> limitCannotShowSIndex;//一定不显示

    public int orderInlayer = 20;

    private Sprite sprite_Special;
    public Sprite GetSpecialSprite()
    {
        // A missing sprite is only logged; null is still returned.
        if(sprite_Special == null)
        {
            Debug.LogError("图片引用丢失，名称："+gameObject.name);
        }
        return sprite_Special;
    }

    public enum LimitState
    {
        OnlyCanShow = 0,
        OnlyCanotShow,
    }

    public void InitCollectPos(int _specialTypeID, int _specialID, int _specialCount)
    {
        specialTypeID = _specialTypeID;
        specialID = _specialID;
        specialCount = _specialCount;

        if (isEnablePosLimitInfo)
        {
            if (isEnablePosLimitInfo && limit == LimitState.OnlyCanShow)//仅允许显示
            {
                // OnlyCanShow needs at least one limitIndex entry; without one it logs and leaves
                // sprite_Special unset.
                if (limitIndex.Count == 0)
                {
                    Debug.LogError("CollctPos未正确设置信息！名字为：" + gameObject.name);
                    return;
                }

                int indexID = -1;
                // The first entry whose indexLimitID equals the item ID is used.
                for (int i = 0; i < limitIndex.Count; i++)
                {
                    if (limitIndex[i].indexLimitID == specialID)
                    {
                        indexID = i;
                        break;
                    }
                }

                if (indexID != -1)
                {
                    int indexCountID = -1;
                    // This loop does not break, so when several entries share the count the last
                    // one wins; with no match the first entry's sprite is taken and an error
                    // logged.
                    for (int j = 0; j < limitIndex[indexID].limitAreaInfo.Count; j++)
                    {
                        if (specialCount == limitIndex[indexID].limitAreaInfo[j].numCount)
                        {

                            indexCountID = j;
                        }
                    }

                    if (indexCountID != -1)
                    {
                        sprite_Special = limitIndex[indexID].limitAreaInfo[indexCountID].sprite_Content;
                    }
                    else
                    {
                        sprite_Special = limitIndex[indexID].limitAreaInfo[0].sprite_Content;
                        Debug.LogError(gameObject.name + "图片丢失自动选用第一张！");
                    }
                }
                else
                {
                    HCUtils.ELog("理论上不可能走到这一条路的");
                }

            }
            else if (limitCannotShowSIndex.Contains(specialID))//不允许显示
            {
                // Reached when limits are on and the mode is OnlyCanotShow; a listed ID hides the
                // whole marker.
                HCUtils.Hide(gameObject);
            }

        }
    }

    /// <summary>
    /// Matches the value against each limitIndex entry's indexLimitID; limitCannotShowSIndex is not
    /// consulted.
    /// </summary>
    public bool isContainsPos(int typeID)
    {
        for (int i = 0; i < limitIndex.Count; i++)
        {
            if (limitIndex[i].indexLimitID == typeID)
            {
                return true;
            }
        }

        return false;
    }
}

/// <summary>
/// 限制特产物显示种类
/// </summary>
[System.Serializable]
public class CollectIlmitInfo
{
    /// <summary>
    /// Maps an item count to the sprite shown for that count.
    /// </summary>
    [Serializable]
    public class NumAndObjInfo
    {
        public int numCount;
        public Sprite sprite_Content;
    }



    public int indexLimitID;//所限制的特殊物品种类编号

    public List<NumAndObjInfo> limitAreaInfo;
}
