/*
 * Debug panel handlers that edit saved player state directly. Most of them parse an InputField
 * with HCUtils.StringToInt, write the result into DataManager's localSaveStruct, and then confirm
 * the change in TipsMgr's cheat window. Another resets the ad count, and two switch scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Cheat : MonoBehaviour
{
    public InputField inputGold;
    public InputField input_Stre;
    public InputField input_Sou;
    public Toggle toggle;
    public InputField input_SouCity;
    public Toggle toggleCity;
    public InputField input_CollectID;
    public InputField input_CollectCount;
    public InputField input_changeGlod;

    /// <summary>
    /// 金币修改
    /// </summary>
    public void Z1_BtnCLick_GoldCHnage()
    {
        int count = HCUtils.StringToInt(inputGold.text);
        // Sets an absolute value, unlike Z7_ChangeGold, which adds to the current amount.
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.GoldCount = count;
        MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenCheatWindow(string.Format("修改金币为{0}", count));
    }

    /// <summary>
    /// 体力修改
    /// </summary>
    public void Z2_BtnCLick_StreChange()
    {
        int count = HCUtils.StringToInt(input_Stre.text);
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.PhysicalStrengthCount = count;
        MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenCheatWindow(string.Format("修改体力为{0}", count));
    }

    /// <summary>
    /// 设置单个纪念品获得状态
    /// </summary>
    public void Z3_ChangeSouSingle()
    {
        int souID = HCUtils.StringToInt(input_Sou.text);
        // The entered ID goes through HCUtils twice: first to get its city, then, together with
        // that city, to get the index into that city's SouvenirIsGet.
        int cityID = HCUtils.BaseRelativeIDGetCityID(souID);
        int realSouID = HCUtils.ConvertToRelativeID(souID, cityID);
        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(cityID).SouvenirIsGet[realSouID] = toggle.isOn;
        MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenCheatWindow(string.Format("设置city:{0},souID:{1}的纪念品获得状态为{2}", cityID, realSouID, toggle.isOn));
    }

    //修改一个城市内所有收集品的获得状态（用于不在TodaySou内的city）
    public void Z4_ChangeSouCity()
    {
        int levelID = HCUtils.StringToInt(input_SouCity.text);
        // Applies the toggle state to every souvenir of the level whose ID is entered.
        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetLevelDataForID(levelID).SetAllSouGetState(toggleCity.isOn);
        MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenCheatWindow(string.Format("设置关卡:{0}的所有纪念品状态为{1}", levelID, toggleCity.isOn));
    }

    /// <summary>
    /// 增加特产品个数
    /// </summary>
    public void Z5_AddCollectCount()
    {
        int id = HCUtils.StringToInt(input_CollectID.text);
        int count = HCUtils.StringToInt(input_CollectCount.text);
        MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset.ADDItemsSingle(id, count);
        MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenCheatWindow(string.Format("增加特产品 ID:{0},个数{1}", id, count));
    }

    /// <summary>
    /// 刷新广告次数
    /// </summary>
    public void Z6_FlashAdCOunt()
    {
        // The message reads the old count before the reset on the next line, so these two lines
        // must stay in this order.
        MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenCheatWindow(string.Format("刷新广告次数成功，刷新前前次数{0},现在次数0", MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.GetTodaySeeAdCount()));
        MonoSingleton<DataManager>.Instance.localSaveStruct.PersistenceDataAsset.SetTodaySeeAdCount(0);
    }

    /// <summary>
    /// 测试场景返回
    /// </summary>
    public void Z0_BackHome()
    {
        MonoSingleton<SceneTranslation>.Instance.LoadScene(LevelNameDic.LevleNameDictionary[-1]);

    }

    /// <summary>
    /// 修改金币
    /// </summary>
    public void Z7_ChangeGold()
    {
        int count = HCUtils.StringToInt(input_changeGlod.text);
        // Adds the entered amount; for example, 100 gold and an input of -30 leave 70.
        MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.GoldCount += count;
        MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenCheatWindow(string.Format("修改{0},修改后金币为{1}", count, MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.GoldCount));
    }


    public void Z_GoTOteTest()
    {
        // Loads the scene named test directly through SceneManager, bypassing the SceneTranslation
        // path that Z0_BackHome uses.
        SceneManager.LoadScene("test");
    }
}
