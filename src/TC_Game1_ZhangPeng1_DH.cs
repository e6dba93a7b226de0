/*
 * The tent game panel. The collect click forwards item 0 to the TY task only while that task is
 * triggered. IsOpenClick enables or disables both the button and the item's click box.
 */
using UnityEngine;
using UnityEngine.UI;

public class TC_Game1_ZhangPeng1_DH : BaseGamePanel
{
    public AT_IssueTask_TY_DH taskComp;
    public Button clickBtn;

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
    }

    public void ClickCollectItem()
    {
        if (taskComp.isTiggerTask)
        {
            taskComp.ClickAItem(0);
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    public void IsOpenClick(bool isOpen)
    {
        clickBtn.enabled = isOpen;
        // The button's first child must carry an AT_TaskItem.
        clickBtn.transform.GetChild(0).GetComponent<AT_TaskItem>().ElementContent.SetBoxState(isOpen);
    }

    
}
