/*
 * Runs the hall's economic area, where four child buttons open the order, recruitment, warehouse
 * and purchasing windows through the hall room builder. The purchasing and recruitment entries
 * stay hidden and disabled until city 1 has been played at least once. Awake caches the buttons by
 * child index and Start wires their clicks. Init, which is called from outside, fetches the level
 * data and refreshes the unlock state.
 */
using UnityEngine;
using UnityEngine.UI;

public class EconomicAreaService : MonoBehaviour
{
    //按钮
    private Button _btnEnterOrder;
    private Button _btnEnterRecyuitment;
    private Button _btnEnterWareHouse;
    private Button _btnEnterPurchasing;
    //开启显示
    [Header("代购和招聘")]
    public GameObject _purchasingObj;
    public GameObject _RecuritmentObj;


    [Header("数据")]
    private LevelDataAsset _levelData;

    void Awake()
    {
        // Child order is part of the prefab's layout: indices 0 to 3 must be the order,
        // recruitment, warehouse and purchasing buttons, each with a Button, or wiring them in
        // Start fails.
        _btnEnterOrder = transform.GetChild(0).GetComponent<Button>();
        _btnEnterRecyuitment = transform.GetChild(1).GetComponent<Button>();
        _btnEnterWareHouse = transform.GetChild(2).GetComponent<Button>();
        _btnEnterPurchasing = transform.GetChild(3).GetComponent<Button>();

    }


    // Start is called before the first frame update
    void Start()
    {
        _btnEnterOrder.onClick?.AddListener(BtnCLick_EnterOrder);
        _btnEnterRecyuitment.onClick?.AddListener(BtnCLick_EnterRecyuiiment);
        _btnEnterWareHouse.onClick?.AddListener(BtnClick_EnterWareHouse);
        _btnEnterPurchasing.onClick?.AddListener(BtnClick_EnterPurchasing);
    }

    public void Init()
    {
        // The ?? keeps an asset already fetched, so repeated Init calls reuse the first reference.
        _levelData = _levelData ?? MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset;
        
        FlashBtnState();
    }

    #region 按钮点击
    private void BtnCLick_EnterOrder()
    {
        HallRoomBuilder.instance.GetOrderWindow(true).BtnCLick_OpenWindow();
    }
    private void BtnCLick_EnterRecyuiiment()
    {
        HallRoomBuilder.instance.GetRecruitmentWindow().BtnCLick_OpenWindow();
    }
    private void BtnClick_EnterWareHouse()
    {
        //获取ui
       
        HallRoomBuilder.instance.GetWareHourseWindow().BtnCLick_OpenWindow();
    }
    private void BtnClick_EnterPurchasing()
    {
        //获取ui
        HallRoomBuilder.instance.GetPurchasingWindow().BtnCLick_OpenWindow();
    }
    #endregion

    //刷新状态
    void FlashBtnState()
    {
        // Hides both entries first so locked is the default; only a play count above zero for city
        // 1 turns them back on.
        ShowPurAndRecut(false);

        if (MonoSingleton<DataManager>.Instance.localSaveStruct.StatisticsDataAsset.GetFingerCityPlayCount(1) > 0)
        {
            Debug.Log("满足条件");
            ShowPurAndRecut(true);
        }
        
    }

    public void ShowPurAndRecut(bool _isshow)
    {
        _purchasingObj.SetActive(_isshow);
        _RecuritmentObj.SetActive(_isshow);
        // Both the objects and the buttons' interactable flags are toggled, so a hidden entry also
        // cannot be clicked.
        _btnEnterRecyuitment.interactable = _isshow;
        _btnEnterPurchasing.interactable = _isshow;
    }
}
