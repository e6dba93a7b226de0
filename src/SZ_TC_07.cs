/*
 * Shows a box that opens SZ_TC_07_ChooseNumberPanel when clicked. It passes along the SZ_AT07 task
 * given to Init, and itself, so the panel can update the box afterwards. Closing the window is
 * allowed only when the task's CheckingIsCanCloseTC returns true.
 */
using UnityEngine;
using UnityEngine.UI;

public class SZ_TC_07 : BaseGamePanel
{
    [Space(20)]

    [Header("box 点击")] 
    public Button boxButton;
    public GameObject boxClose;
    public GameObject boxOpen;

    [Header("选择数字面板")] 
    public SZ_TC_07_ChooseNumberPanel Tc07ChooseNumberPanel;
    public SZ_AT07 At07 { get; set; }

    public override void InitPanel()
    {
        base.InitPanel();
        
        boxButton?.onClick.RemoveAllListeners();
        boxButton?.onClick.AddListener(Btn_BoxClick);
    }

    public void Init(SZ_AT07 _at)
    {
        At07 = _at;
    }

    private void Btn_BoxClick()
    {
        Tc07ChooseNumberPanel.InitPanel(At07,this);
        
        Tc07ChooseNumberPanel.OpenPanel();
    }

    public void FlashBox(bool _isshow, bool _isclick)
    {
        // The closed and open box images are always opposite; _isclick separately sets whether the
        // box can be clicked again.
        boxClose.SetActive(!_isshow);
        boxOpen.SetActive(_isshow);
        
        boxButton.interactable = _isclick;
    }

    public override void CloseWindow()
    {
        if (At07.CheckingIsCanCloseTC())
        {
            base.CloseWindow();
        }
    }
}
