/*
 * Holds one guide sequence: an id, a display name, and an ordered list of step data with a cursor
 * over it. NewGuideMgr reads the current step through GetNavData and GetNavaDataIndex and moves
 * forward with MoveNext. Init puts the cursor back on the first step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class NewGuideNav : MonoBehaviour
{
    public string navName = "";
    public int navId = -1;
    [InspectorLabelChange("插入ID", true)]
    public int inSertNavID = -1;
    [InspectorLabelChange("删除ID", true)]
    public int deleteNavID=-1;

    public List<NewGuideNavData> navDataList = new List<NewGuideNavData>();

    [InspectorLabelChange("Apply",true)]
    public bool isApplay;

    /// <summary>
    /// The cursor only moves forward, through MoveNext, or back to 0, through Init.
    /// </summary>
    private int nowDataIndex = 0;

    #region Utils
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        nowDataIndex = 0;     
    }

    /// <summary>
    /// 获取当前temp数据
    /// </summary>
    /// <returns></returns>
    public NewGuideNavData GetNavData()
    {
        // Throws when navDataList is empty, because index 0 does not exist.
        return navDataList[nowDataIndex];
    }

    public int GetNavaDataIndex()
    {
        return nowDataIndex;
    }


    /// <summary>
    /// 前进一步
    /// </summary>
    /// <returns></returns>
    public bool MoveNext()
    {
        // The cursor moves only if a next entry exists. With 3 steps, 0 goes to 1 and 1 goes to 2
        // with true returned; at 2 the test 3 < 3 fails, so the call returns false and the index
        // stays at 2.
        if (nowDataIndex + 1 < navDataList.Count)
        {
            nowDataIndex++;
            return true;
        }

        return false;
    }
    #endregion
}



/// <summary>
/// Holds the settings of one guide step, serialized so each step can be edited in the Inspector.
/// NewGuideData.ChangeStrInfo overwrites contentStr by step position from the localized text.
/// </summary>
[System.Serializable]
public class NewGuideNavData
{
    public float delayTime = 0;//延时
    public float newGuideContentPos;
    public GuideNavNodeName nodeName; //UI名称
    public string contentStr = ""; //内容文本
    public NewGuideFingerPos fingerPos = NewGuideFingerPos.Top; //手指位置
    public bool isTouch = false; //是否需要点击屏幕
    public bool isHideYuan =false;
    public bool isNeedShowScaleFinger;//是否需要Pinch
    public bool isNeedShowNarrowFinger;//是否需要narrow
    public bool isNeedShowPhoneMessage; //是否需要显示phonemessage
    public bool isShowBlackScreen;//是否显示黑屏
    public bool isShowNextGuide = true;//是否展示下一个引导

    [Range(0,5)]
    public int iconIdx = 0;//icon资源索引
}
