/*
 * A collectible item: when clicked it asks the collect box to take it, passing a callback that
 * hides the item's main object, and on acceptance plays a sound and disables further clicks. Items
 * are placed either by SetCollectItemShow with a count or by SetCollectElementPos from a position
 * marker.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 收集徽章
/// </summary>
public class CollectElement : IElmement
{
    public int collectItemSpecialID=0;//所属物品id
    public int collectItemCount;//物品的个数

    public bool isAutoInit;//是否开启自动初始化

    public override void Awake()
    {
        base.Awake();

        // With isAutoInit the click is bound in Awake, after base initialization.
        if (isAutoInit)
        {
            Init_CollectItem();
        }



    }

    public void Init_CollectItem()
    {
        if (ElementContent != null)
        {
            this.ElementContent.SetL_ClickAction(()=> { ClickCollectElment(); });
        }
    }

    /// <summary>
    /// 调用拿个物体
    /// </summary>
    void ClickCollectElment()
    {
        if (LevelSceneMananger.Instance.CollectBox.ClickCollectModel(this,()=> { HCUtils.Hide(MainObj); }))
        {
            Singleton<AudioSourceManager>.Instance.PlayAduioSpecialEffect();
            ElementContent.SetClickState(false);
        }
    }

    /// <summary>
    /// 设置物体个数
    /// </summary>
    /// <param name="itemCount">物体个数</param>
    public void SetCollectItemShow(int itemCount)
    {
        //更新特产物数据
        collectItemCount = itemCount;

        //显示特产物
        HCUtils.Show(gameObject);

                
        Init_CollectItem();
    }

    public void SetCollectElementPos(CollectPosInfo pos, bool isSetSprite = true)
    {
 
        collectItemSpecialID= pos.specialID;
        collectItemCount = pos.specialCount;

        ElementContent.SprteR.sortingOrder = pos.orderInlayer;

        // The sprite is replaced from the marker only when isSetSprite is false; true keeps the
        // current sprite.
        if (!isSetSprite)
        {
            ElementContent.SprteR.sprite = pos.GetSpecialSprite();
        }

        ElementContent.RestImgeSize();
        ElementContent.RestBoxSize();
        // Parents to the marker and zeroes local position and rotation so the item sits exactly on
        // it.
        transform.SetParent(pos.transform);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        Init_CollectItem();
    }
}
