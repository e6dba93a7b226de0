/*
 * Holds a pool of collect items placed onto CollectPosInfo markers found in the scene, plus the
 * sprites for collect items. SetElementPos takes the next pooled item, cloning the first one when
 * the pool runs out, and positions it on the given marker.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpriteIconGroup
{
    public Sprite[] sprites;
}

/// <summary>
/// 本局特产物收集管理器
/// </summary>
public class CollectMananger : MonoBehaviour
{
    [InspectorAddTileAndStyleAttribute("收集特产物Item", "")]
    public List<CollectElement> normalCollects = new List<CollectElement>();
    [InspectorAddTileAndStyleAttribute("收集特产物生成位置", "")]
    private List<CollectPosInfo> collectPos = new List<CollectPosInfo>();

    [InspectorLabelChangeAttribute("本次游戏刷出的特产物数量", true)]
    public int nowRandSpecialCount = 0;

    [InspectorAddTileAndStyleAttribute("本局刷新特产物结果", "")]
    private List<int> collectResult = new List<int>();

    [Header("特产收集物图标")]
    public Sprite[] collectSprite;
    [Header("特产物小图图标 0-1个 1-2个 2-3个")]
    public SpriteIconGroup[] spriteGroup;

    private LevelInfoCFG level;

    Vector3 generatePos = new Vector3(-30, 0f, 0f);

    private void Awake()
    {
        collectPos = new List<CollectPosInfo>(FindObjectsOfType<CollectPosInfo>());
    }

    public void InitLevelData(int levelID)
    {

    }

    int nowGenerateIndex;

    public void SetElementPos(CollectPosInfo pos, bool isSetSprite)
    {

        GetCollectItem().SetCollectElementPos(pos, isSetSprite);

    }


    /// <summary>
    /// nowGenerateIndex only grows here; normalCollects needs at least one item to clone from.
    /// </summary>
    CollectElement GetCollectItem()
    {
        if (nowGenerateIndex >= normalCollects.Count)
        {
            normalCollects.Add(Instantiate(normalCollects[0].gameObject, generatePos, Quaternion.identity, transform).GetComponent<CollectElement>());

        }
        return normalCollects[nowGenerateIndex++];
    }

    /// <summary>
    /// ID为从0开始
    /// </summary>
    public Sprite BaseIdGetCollectSprite(int id)
    {
        // An out-of-range id logs an error and falls back to sprite 0, e.g. id 5 with three
        // sprites returns collectSprite[0]; an empty or null array returns null.
        try
        {
            return collectSprite[id];
        }
        catch
        {
            HCUtils.ELog("收集特产物数组越界");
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
