/// <summary>
/// Trigger click opens mini game gameID once a bag slot is won. isChatAni is never cleared here, so
/// it runs only once.
/// </summary>
public class AT_Task_4_LJ_Sy : AT_IssueTask
{
    public int gameID = 2;
    public override void Awake()
    {
        base.Awake();
    }
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        // isChatAni stays true on the success path; FailToCLick clears it on the failure path.
        isChatAni = true;
        if (!this.isTaskTrigger)
        {
            //加入背包
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, this.GetTaskCountInfo(false)))
            {
                isTaskTrigger = true;
                this.triggerEle.TriggerGame();
                LevelSceneMananger.Instance.Click_OpenGamePanel(this.gameID);
            }
            else
            {
                this.FailToCLick();
            }
        }
    }
}
