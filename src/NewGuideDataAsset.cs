using UnityEngine;


//新手引导相关的数据
[System.Serializable]
public class NewGuideDataAsset : BaseLocalData
{
    //是否第一次进入大厅
    public bool isFirstEnterHall = false;

    //是否第二次进入大厅
    public bool isSecondEnterHall = false;

    //是否第三次进入大厅
    public bool isThirdEnterHall = false;

    //是否第一次进入仓库
    public bool isFirstEnterWareHourse = false;


    //是否第一次介绍代购功能
    public bool isIntroduceDaigou = false;



    //是否获得了第一个宝箱
    public bool isGetBox = false;

    /// <summary>
    /// 精品
    /// </summary>
    public bool isFirstSeeVideo_Special = false;

    /// <summary>
    /// 精品出现时有小手指引点击
    /// </summary>
    public bool isFirstEnterNewScene = false;

    /// <summary>
    /// 主场景-DH-第一次-小刘地图
    /// </summary>
    public bool isEnterDHFirst = false;

    /// <summary>
    /// 主场景新手引导:小刘找刘大哥而不得
    /// </summary>
    public bool isEnterDHFirst_guide1 = false;

    /// <summary>
    /// 主场景新手引导:小刘去明大村
    /// </summary>
    public bool isEnterDHFirst_guide2 = false;

    /// <summary>
    /// 主场景新手引导:黑屏
    /// </summary>
    public bool isShowBlackScreen = false;

    /// <summary>
    ///  主场景-DH-第2次-小刘地图
    /// </summary>
    public bool isEnterDHSecond = false;

    /// <summary>
    /// 主场景-DH-第三次完成-小刘遇到加工厂舒婕
    /// </summary>
    public bool isEnterDHThird = false;

    /// <summary>
    /// 主场景-DH-第三次完成-小刘遇到加工厂舒婕-舒婕回返时的对话是否完毕
    /// </summary>
    public bool isEnterDHThird_SJ_Succ = false;

    /// <summary>
    /// 主场景-DH-第三次完成-小刘遇到加工厂舒婕-舒婕全部对话是否完毕
    /// </summary>
    public bool isEnterDHThird_SJ_End = false;

    /// <summary>
    /// 已经背包满了
    /// </summary>
    public bool isBagFull = false;

    /// <summary>
    /// 完成新手引导一的完成
    /// </summary>
    public bool isCompleteNewGuideBase1 = false;

    /// <summary>
    /// 完成新手引导二的完成
    /// </summary>
    public bool isCompleteNewGuideBase2 = false;

}
