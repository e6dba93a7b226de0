/*
 * Marks scene objects that guide steps point at and keeps a static registry from GuideNavNodeName
 * to node, read through GetNavNode or CheckNode. On Awake, a node registers itself only for names
 * at or above DH_MINER, then caches its RectTransform or Transform according to its guide type.
 * OnDestroy removes its name from the registry again. Other code can register any name through
 * AddNavNodeInDic, and the first registration for a name is the one kept.
 */
using System.Collections.Generic;
using UnityEngine;
using LH.Uitls;
using LH.Uitls.Texts;

/// <summary>
/// Values start at 1, so UiGuide is 2 and TriggerGuide is 5; a field left at 0 matches no member
/// and falls to the default branch in Init.
/// </summary>
public enum NewGuideType
{
    None = 1,
    UiGuide,
    TouchGuide,
    WalkGuide,
    TriggerGuide,
}

public class NewGuideNavNode : MonoBehaviour
{
    public GuideNavNodeName guideName;
    public NewGuideType guideType;


    /// <summary>
    /// The registry is static, so entries outlive scene loads until RmNavNodeFromDic or other code
    /// removes them.
    /// </summary>
    public static Dictionary<GuideNavNodeName, NewGuideNavNode> guideNavNodeDic = new Dictionary<GuideNavNodeName, NewGuideNavNode>();

    public static NewGuideNavNode GetNavNode(GuideNavNodeName id)
    {
        if (guideNavNodeDic.ContainsKey(id))
        {
            return guideNavNodeDic[id];
        }
        else
        {
            return null;
        }
    }

    public static bool CheckNode(GuideNavNodeName id)
    {
        return guideNavNodeDic.ContainsKey(id);
    }


    /// <summary>
    /// A name that is already present is ignored silently, so a later node cannot replace an
    /// earlier one here.
    /// </summary>
    public static void AddNavNodeInDic(GuideNavNodeName guideName,NewGuideNavNode navNode)
    {
        if (guideNavNodeDic.ContainsKey(guideName))
        {
            return;
        }
        guideNavNodeDic.Add(guideName, navNode);
    }

    //加载NodeToDic
    private void AddNavNodInToDic()
    {
        // Only names at or above 1000 self-register on Awake; lower names must be added through
        // AddNavNodeInDic.
        if (guideName != GuideNavNodeName.None && guideNavNodeDic.ContainsKey(guideName) == false && guideName >= GuideNavNodeName.DH_MINER) // >= 1000
        {
            guideNavNodeDic.Add(guideName, this);
        }
    }
    private void RmNavNodeFromDic()
    {
        // This removes whatever entry holds this node's name, even when it was registered for a
        // different node of the same name.
        if (guideNavNodeDic.ContainsKey(guideName))
        {
            guideNavNodeDic.Remove(guideName);
        }
    }


    #region Touch

    [Header("ugui")]
    [HideInInspector]
    public RectTransform targetRTran;

    [Header("touch")]
    public Vector2 guideAreaSize;//navNode范围大小
    public Vector3 guideAreaOffset;//navNode中心肚起点偏移坐标
    [HideInInspector]
    public Transform targetTran;
    public Color guideAreaGizmosColor = Color.red;

    public void Awake()
    {
        // Registration comes before Init, so the node is findable by name from Awake onward, even
        // before its target transform is cached.
        AddNavNodInToDic();
        Init();
    }



    public void Init()
    {
        switch (guideType)
        {
            case NewGuideType.UiGuide:
                InitUguiGuid();
                break;
            case NewGuideType.TouchGuide:
                InitTouchGuid();
                break;
            case NewGuideType.WalkGuide:
                break;
            case NewGuideType.TriggerGuide:
                break;
            default:
                break;
        }
    }

    void InitUguiGuid()
    {
        targetRTran = gameObject.GetComponent<RectTransform>();
    }

    void InitTouchGuid()
    {
        targetTran = transform;
    }


    public void OnDestroy()
    {
        RmNavNodeFromDic();
    }
    #endregion

}
