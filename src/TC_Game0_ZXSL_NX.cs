using UnityEngine;

/// <summary>
/// The ZXSL pop-up (game 0), where the golden hoop is found. Taking the hoop closes it, so the box
/// is looked for in the level; when the task times out an open pop-up closes, and when it is done
/// the pop-up stays, its close button hidden until the reward is got.
/// </summary>
public class TC_Game0_ZXSL_NX : BaseGamePanel
{
    public AT_IssueTask_ZXSL_NX aT_IssueTask_ZXSL_NX;

    public void ClickJinGuZhou()
    {
        if (main.activeSelf)
        {
            CloseWindow();
        }
    }

    public void TaskOver()
    {
        if (aT_IssueTask_ZXSL_NX.taskFail && main.activeSelf)
        {
            CloseWindow();
        }
    }
}
