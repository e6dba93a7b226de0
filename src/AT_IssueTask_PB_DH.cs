using UnityEngine;

/// <summary>
/// The lamp god's task: taking it opens the lamp god quiz panel, and so does every later tap
/// while it runs. The panel completes or fails the task.
/// </summary>
public class AT_IssueTask_PB_DH : AT_IssueTask
{
    [Space(20)]
    public TC_Game6_DengShen_DH tc_DengShen;

    /// <summary>
    /// Seconds between the tap and the panel, so the request can be read first.
    /// </summary>
    private const float OpenPanelDelay = 2f;

    protected override void ClickTriggerEle()
    {
        bool isAni = isChatAni;
        base.ClickTriggerEle();
        // A tap blocked by a running bubble, or refused by the collect box, opens nothing.
        if (isAni || !isTaskTrigger || isTaskEnd)
        {
            return;
        }
        HCUtils.TimeTween(OpenPanelDelay, null, () =>
        {
            if (!isTaskEnd)
            {
                (MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH).Click_OpenGamePanel(tc_DengShen.gameID);
            }
        });
    }

    /// <summary>
    /// A quiz has no count.
    /// </summary>
    protected override string GetChatStr()
    {
        return string.Empty;
    }
}
