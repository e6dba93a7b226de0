using UnityEngine;

/// <summary>
/// Platform task: once taken, the platforms open panel 3, where the player walks the lit path.
/// </summary>
public class AT_IssueTask_BZX_YN : AT_IssueTask
{
    [Space(20)]
    public ElementContent trigger;

    [HideInInspector]
    public bool isTriggerTask;

    public override void TriggerTask()
    {
        base.TriggerTask();
        isTriggerTask = true;
        trigger.SetL_ClickAction(() => { MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3); });
    }

}
