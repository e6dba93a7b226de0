/*
 * Shows and grants one city's reward. Init opens the window, stores the level service, enables the
 * button from IsCanGetReward and looks up the city config by the level's _cityID. SetValue writes
 * the config's gold, stamina and recruitment amounts and hides the rows whose amount is not
 * positive. Clicking the button adds those amounts to the player, plays value flashes from the
 * button's position, marks the box as received and closes the window. Init must run before a
 * click, since the click reads _tempCFG and _tempLevle, and InitWindow and ReleaseWindow set both
 * back to null.
 */
using DG.Tweening;
using SDK.Lib;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class GetRewardWindow : HallWindowBase
{
    /// <summary>
    /// 领取关卡奖励按钮
    /// </summary>
    public Button _getRewardButton;

    

   [Header("数据")] private LevelDataAsset _LevelDataAsset; //关卡数据表
    private CityCFGDataAsset _cityCfg; //地图配置表
    private PlayerDataAsset _playerData; //角色数据表
    [Header("UI")] [Space(20)] public Text _goldVlaueText; //金币数值Text
    public Text _spValueText; //体力数值Text
    public Text _recuritmentText; //英雄招募令数值Text
    public GameObject _goldObj; //金币展示节点
    public GameObject _spObj; //体力展示节点
    public GameObject _recutitementObj; //英雄招募令展示节点
    /// <summary>
    /// City config shown by the last Init; the reward click reads its amounts.
    /// </summary>
    private CityCFG _tempCFG;
    /// <summary>
    /// Level whose reward box the click switches to Receive.
    /// </summary>
    private LevleModuelService _tempLevle;
    [Header("UI")] [Space(20)] public ParticleSystem _goldEffect; //金币粒子特效


    /// <summary>
    /// 数值变化
    /// </summary>
    /// <param name="_cfg"></param>
    private void SetValue(CityCFG _cfg)
    {
        // Kept so FlashTextState and Btn_ClickGetReward use the same config.
        _tempCFG = _cfg;
        //设置值
        _goldVlaueText.text = "+" + HCUtils.ConventUnits_K(_cfg._getGoldCount);
        _spValueText.text = "+" + HCUtils.ConventUnits_K(_cfg._getPhysicalStrengthCount);
        _recuritmentText.text = "+" + HCUtils.ConventUnits_K(_cfg._getRecuritmentCount);
        //显示调整
        FlashTextState();
    }


    /// <summary>
    /// A row stays visible only for a positive amount; for example, _getGoldCount 0 hides _goldObj
    /// while stamina 5 keeps _spObj shown.
    /// </summary>
    private void FlashTextState()
    {
        _goldObj.SetActive(_tempCFG._getGoldCount > 0);
        _spObj.SetActive(_tempCFG._getPhysicalStrengthCount > 0);
        _recutitementObj.SetActive(_tempCFG._getRecuritmentCount > 0);
    }


    protected override void InitWindow()
    {
        base.InitWindow();
        // Data assets are fetched only while null, so they are looked up once and reused on later
        // opens.
        _LevelDataAsset =
            _LevelDataAsset ?? MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset;
        _cityCfg = _cityCfg ?? MonoSingleton<CFGMananger>.Instance.GetGameCFG<CityCFGDataAsset>();
        _playerData = _playerData ?? MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset;
        _tempCFG = null;
        _tempLevle = null;
        _goldEffect.gameObject.SetActive(false);
        _goldEffect.transform.localPosition = Vector3.zero;
    }


    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        _getRewardButton.onClick.AddListener(Btn_ClickGetReward);
    }

    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        // Removes every click listener, so the AddListener in CaptureWindow does not stack on
        // reopen.
        _getRewardButton.onClick.RemoveAllListeners();
        _tempCFG = null;
        _tempLevle = null;
    }


    public void Init(LevleModuelService _levle)
    {
        OpenWindow();
        this._tempLevle = _levle;
        // The button still shows when the reward can't be taken, but it can't be clicked.
        _getRewardButton.interactable = _levle.IsCanGetReward();
        CityCFG _tempCityCfg = _cityCfg._cityCfgs[_levle._cityID];
        SetValue(_tempCityCfg);
    }

    private void ADDRecuritmentCount(int _count)
    {
        MonoSingleton<HallRoomService>.Instance.ChangeRecuritmentCount(_count);
    }

    public void Btn_ClickGetReward()
    {
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("tsd_bxlq", _tempCFG._cityID.ToString());
        // Gold and stamina go straight into player data, while recruitment goes through
        // HallRoomService.
        _playerData.GoldCount += _tempCFG._getGoldCount;
        _playerData.PhysicalStrengthCount += _tempCFG._getPhysicalStrengthCount;
        ADDRecuritmentCount(_tempCFG._getRecuritmentCount);

        // Flashes run only for amounts above zero, which matches the rows FlashTextState shows.
        if (_tempCFG._getPhysicalStrengthCount > 0)
            MonoSingleton<HallRoomService>.Instance._PlayerInfoService.FlashPSVlaue(_getRewardButton.transform.position);
        if (_tempCFG._getGoldCount > 0)
            MonoSingleton<HallRoomService>.Instance._PlayerInfoService.FlashGoldValue(_getRewardButton.transform.position);
        // The box state is set before CloseWindow, and ReleaseWindow then clears _tempLevle.
        _tempLevle.ChangeRewardState(RewardBoxState.Receive);
        CloseWindow();
    }
}
