/*
 * Scroll-view item data that stores an item ID set at construction and an index set later through
 * its property, returning both through the interface getters.
 */
using UnityEngine;

public class LevelsItemData : IScrollViewItemDataBase
{
    public int _itemID { get; set; }
    public int _itemIndex { get; set; }

    public LevelsItemData(int levleID)
    {
        this._itemID = levleID;
        ConstructOneself(this._itemID);
    }

    public int GetItemID()
    {
        return this._itemID;
    }

    /// <summary>
    /// 
    /// 构建函数
    /// </summary>
    /// <param name="_id">所属城市ID</param>
    public void ConstructOneself(int _id)
    {

    }


    public int GetIndex()
    {
        return this._itemIndex;
    }
}
