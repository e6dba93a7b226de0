/*
 * Links the task to a separate game panel. The entry button opens panel 0, and triggering hands
 * this task to tc_comp. The panel's close button is disabled on completion and enabled again in
 * TaskGot.
 */
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_XQ_TT : AT_IssueTask
{
    public ElementContent entryButton;
    public TC_Game0_XiuQiu_TT tc_comp;

    private void Start()
    {
        entryButton.SetL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        });
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        tc_comp.TriggerTask(this);
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        tc_comp.obj_Close.GetComponent<Button>().interactable = false;
    }

    public override void TaskGot()
    {
        base.TaskGot();
        tc_comp.obj_Close.GetComponent<Button>().interactable = true;
    }
}
