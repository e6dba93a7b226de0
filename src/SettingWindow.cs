/*
 * Builds the settings window. It binds the music and effect sliders to the saved hall data and the
 * audio manager, and the language toggles to the config manager's language switch. It also wires
 * buttons for the device ID, player ID, redemption codes, privacy page and quitting. InitWindow
 * loads the saved values and registers the toggle listeners, while CaptureWindow and ReleaseWindow
 * add and remove the button and slider listeners in pairs. Changing language re-fetches the
 * version text and refreshes the fonts of other hall elements.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
public class SettingWindow : HallWindowBase
{
    private HallDataAsset _hallData;
    /// <summary>
    /// 声音设置
    /// </summary>
    [Header("Sliders")]
    public Slider _volumeSlider;
    public Slider _soundSlider;

    /// <summary>
    /// 隐私配置
    /// </summary>
    [Header("隐私策略")]
    public Button privacyBtn;
    public string privacyUrl;
    /// <summary>
    /// 显示设备信息
    /// </summary>
    [Header("设备信息")]
    public Text _didInfo;
    public Button _didButton;
    public CanvasGroup _didinfoGroup;
    /// <summary>
    /// 当前版本
    /// </summary>
    [Header("版本号")]
    public Text _gameVersion;
    [Header("PlayerID")]
    public Text _playerID;
    public Button _cotyPlayerIDButton;
    public Button _RedemptionCodeButton;
    public InputField _InputField;
    [Header("兑换码测试")]
    public string _addGold;
    public string _closeAD;
    public string _openAD;
    //语言选择
    public Toggle[] toggles;
    public ToggleGroup group;
    [Header("退出按钮")]
    public Button _quitGameButton;
    //内部数据
    private string _deviceId;

    /// <summary>
    /// Fills the device ID label and fades its group from the alpha 0 set in InitWindow to fully
    /// visible over 0.3 s.
    /// </summary>
    private void Btn_ShowDID()
    {
        _didInfo.text = $"DeviceID:\n{_deviceId}";
        _didInfo.gameObject.SetActive(true);
        _didinfoGroup.DOFade(1, 0.3f);
    }
    /// <summary>
    /// Every toggle change calls this; the off event is ignored, so a switch is handled once, for
    /// the toggle that turned on.
    /// </summary>
    private void OnValueChnaged(bool ison)
    {
        if (!ison) return;
        int selectIndex = MonoSingleton<CFGMananger>.Instance.GetNowLanguageID();
        // Starts from the current language and takes the first toggle that is on at a different
        // index; if none differs, the current language is reapplied. With current 0 and toggle 2
        // on, it switches to 2.
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].isOn && selectIndex != i)
            {
                selectIndex = i;
                break;
            }
        }
        MonoSingleton<CFGMananger>.Instance.ChangeLanguage(selectIndex);
        FlashAllDnFontData();
    }

    /// <summary>
    /// Re-reads localized text and fonts after a language change for the version label, the sign-in
    /// icon and the level chooser.
    /// </summary>
    private void FlashAllDnFontData()
    {
        SetGameVersion();
        MonoSingleton<HallRoomService>.Instance.signIn_Icon.FlashFontData();
        MonoSingleton<HallRoomService>.Instance._ChooseLevelsService.Init();
    }

    protected override void InitWindow()
    {
        int index = MonoSingleton<CFGMananger>.Instance.GetNowLanguageID();
        Debug.Log(index);
        // Setting isOn before AddListener keeps the initial selection from firing OnValueChnaged;
        // the listeners are added again on each InitWindow call.
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].isOn = i == index;
            toggles[i].onValueChanged.AddListener(OnValueChnaged);
        }
        base.InitWindow();
        _playerID.text = MonoSingleton<GameConfig>.Instance.GetGameInfo().GetUUID();
        // Cached for Btn_ShowDID; the label stays hidden until that button is pressed.
        _deviceId = SystemInfo.deviceUniqueIdentifier;
        _hallData = MonoSingleton<DataManager>.Instance.localSaveStruct.HallDataAsset;
        InirSliderData();
        _didinfoGroup.alpha = 0;
        _didInfo.text = "";
        _didInfo.gameObject.SetActive(false);
        SetGameVersion();
    }

    /// <summary>
    /// One-slot buffer that SetGameVersion overwrites with the localized prefix; the literal is
    /// only its starting value.
    /// </summary>
    private string[] versionInfo = new[] { "版本号" };

    protected override void OpenWindow()
    {
        MonoSingleton<StatisticsMgr>.Instance.SetEvent("shezhi");
        base.OpenWindow();
    }

    protected override void ReleaseWindow()
    {
        base.ReleaseWindow();
        // Sliders and the device, copy and code buttons drop all their listeners, while privacy
        // and quit remove only the method they added, using null-conditional access on the button
        // itself.
        _volumeSlider.onValueChanged?.RemoveAllListeners();
        _soundSlider.onValueChanged?.RemoveAllListeners();
        _didButton.onClick.RemoveAllListeners();
        _cotyPlayerIDButton.onClick?.RemoveAllListeners();
        _RedemptionCodeButton.onClick?.RemoveAllListeners();
        privacyBtn?.onClick.RemoveListener(Btn_JumpPrivacyUrl);
        _quitGameButton?.onClick.RemoveListener(Btn_QuitGame);
    }


    protected override void CaptureWindow()
    {
        base.CaptureWindow();
        _volumeSlider.onValueChanged?.AddListener(OnVolumeChange);
        _soundSlider.onValueChanged?.AddListener(OnSoundChange);
        _didButton.onClick.AddListener(Btn_ShowDID);
        _cotyPlayerIDButton.onClick?.AddListener(Btn_CopyPlayerID);
        _RedemptionCodeButton.onClick?.AddListener(Btn_RedemptionCode);
        privacyBtn?.onClick.AddListener(Btn_JumpPrivacyUrl);
        _quitGameButton?.onClick.AddListener(Btn_QuitGame);
    }


    /// <summary>
    /// Stores the slider value in the saved hall data and applies it to the music volume at once.
    /// </summary>
    void OnVolumeChange(float _size)
    {
        _hallData.VolumeSize = _size;
        Singleton<AudioSourceManager>.Instance.OnMusicVChange(_size);
    }
    /// <summary>
    /// Same as OnVolumeChange, but for the effect volume.
    /// </summary>
    void OnSoundChange(float _size)
    {
        _hallData.SoundSize = _size;
        Singleton<AudioSourceManager>.Instance.OnEffectVChange(_size);
    }

    /// <summary>
    /// Loads the saved music and effect levels into the sliders.
    /// </summary>
    void InirSliderData()
    {
        _volumeSlider.value = _hallData.VolumeSize;
        _soundSlider.value = _hallData.SoundSize;
    }
    private void SetGameVersion()
    {
        // Returns the localized version prefix and its font; the label shows the prefix followed
        // by Application.version.
        var versionText = MonoSingleton<CFGMananger>.Instance.GetDynamicText(10009);
        versionInfo[0] = versionText.Item1;
        _gameVersion.font = versionText.Item2;
        _gameVersion.text = versionInfo[0] + Application.version;
    }

    private void Btn_CopyPlayerID()
    {
        HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20021);
    }
    /// <summary>
    /// Compares the input with three inspector-set codes in order. The first adds 100000 gold; the
    /// other two set ADMgr.isShowAd to true or false respectively and apply it with SetAdState. Any
    /// other text shows tip 20022. The comparison is an exact string match, so case and spaces
    /// count.
    /// </summary>
    private void Btn_RedemptionCode()
    {
        if (_InputField.text.Equals(_addGold))
        {
            MonoSingleton<HallRoomService>.Instance.ChangeGold(100000, null, true);
            return;
        }

        if (_InputField.text.Equals(_closeAD))
        {
            MonoSingleton<ADMgr>.Instance.isShowAd = true;
            MonoSingleton<ADMgr>.Instance.SetAdState();
            return;
        }
        if (_InputField.text.Equals(_openAD))
        {
            MonoSingleton<ADMgr>.Instance.isShowAd = false;
            MonoSingleton<ADMgr>.Instance.SetAdState();
            return;
        }
        HallRoomBuilder.instance.GetTipsPopUpsWindow().ShowTipsPopUpsWindow(20022);
    }

    private void Btn_QuitGame()
    {
        QuitGameFunctionDistribution.QuitGame();
    }

    public void Z_EnterCheatGame()
    {
        // Loads the scene that LevelNameDic maps to ToCheatGameScene.
        MonoSingleton<SceneTranslation>.Instance.LoadScene(LevelNameDic.LevleNameDictionary[(int)TranslationLevelState.ToCheatGameScene]);
    }

    private void Btn_JumpPrivacyUrl()
    {
        Application.OpenURL(privacyUrl);
    }

    /// <summary>
    /// 调用OPPO休闲游戏
    /// </summary>
    public void Z_ClickOPPOMoreGame()
    {
        // Gets the current activity from Unity's Android player class and passes it to a static
        // method on a plugin class; any exception is caught and logged instead of propagating.
        try
        {
            Debug.Log("开始调用-------");
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass pluginClass = new AndroidJavaClass("zjy.juhe.LoginService");

            pluginClass.CallStatic("JumpLeisureSubject", jo);
            Debug.Log("调用完成-------");
        }
        catch
        {
            HCUtils.DLog("没调到");
        }
    }

}
