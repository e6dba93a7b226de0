/*
 * One toggleable cell of the SZ_TC_03 grid. InitModule wires its Button, caches three child
 * objects (default, selected, correct) with the Images on their first children, and assigns the
 * sprites. Clicking flips isModuleShow and shows or hides the selected child; the parent reads
 * isModuleShow when checking the answer, and calls CorrectData and FlashCurrectObj to reset or
 * reveal the cell.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SZ_TC_03_ClickModule : MonoBehaviour
{
    public int moduleID { get; private set; }

    private Button _clickButton;
    
    private Image _selectImg;
    private Image _currectImg;
    private Image _defaultImg;

    private GameObject _selectObj;
    private GameObject _currectObj;
    private GameObject _defaultObj;
    public bool isModuleShow { get; private set; }
    
    private void Awake()
    {
    }

    public void InitModule(int _id,Sprite _fontselect,Sprite _fontcurrect)
    {
        // Expects a Button on this object and at least three children, in default/selected/correct
        // order, each with an Image on its first child.
        _clickButton = GetComponent<Button>();
        
        _clickButton.onClick.RemoveAllListeners();
        _clickButton.onClick.AddListener(Btn_ClcikModule);

        _defaultImg = transform.GetChild(0).GetChild(0).GetComponent<Image>();
        _selectImg = transform.GetChild(1).GetChild(0).GetComponent<Image>();
        _currectImg = transform.GetChild(2).GetChild(0).GetComponent<Image>();
        
        _defaultObj = transform.GetChild(0).gameObject;
        _selectObj = transform.GetChild(1).gameObject;
        _currectObj = transform.GetChild(2).gameObject;

        isModuleShow = false;
        FlashSelectObj(isModuleShow);
        FlashCurrectObj(false);
        
        moduleID = _id;
        // Default and selected share the same sprite; only the correct child gets the second one.
        _defaultImg.overrideSprite = _fontselect;
        _selectImg.overrideSprite = _fontselect;
        _currectImg.overrideSprite = _fontcurrect;
    }

    private void Btn_ClcikModule()
    {
        // Each click flips the state, so a second click leaves the cell unselected.
        isModuleShow = !isModuleShow;
        FlashSelectObj(isModuleShow);
    }

    public void FlashSelectObj(bool _isshow)
    {
        _selectObj.gameObject.SetActive(_isshow);
    }

    public void FlashCurrectObj(bool _ishow)
    {
        _currectObj.SetActive(_ishow);
    }

    public void CorrectData()
    {
        // Unlike FlashSelectObj, this clears the logical toggle as well as the visual.
        isModuleShow = false;
        FlashSelectObj(isModuleShow);
    }
}
