using UnityEngine;

/// <summary>
/// The box game of the YZ task: the photo in the scene (and, until the game is over, the task's box)
/// opens it. The first click on the box inside ends the game: the photo changes, the marks turn to
/// yes and the person comes out. Once over, the box gives the souvenir.
/// </summary>
public class TC_Game2_YZ_YCL : BaseGamePanel
{
    [Space(20)]
    public AT_IssueTask_YZ_YCL aT_IssueTask_YZ_YCL;

    public void OpenBox()
    {
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
    }

    public void Z_ClickBox()
    {
        AT_IssueTask_YZ_YCL task = aT_IssueTask_YZ_YCL;
        if (task.isTCOver)
        {
            task.CompleteTask(task.ATelements[0].ChatPos.position);
            return;
        }
        task.isTCOver = true;
        HCUtils.Hide(task.photo);
        HCUtils.Show(task.tcPhoto);
        for (int i = 0; i < task.canvasYes.Length; i++)
        {
            HCUtils.Show(task.canvasYes[i].gameObject);
            HCUtils.Hide(task.canvasNo[i].gameObject);
        }
        CloseWindow();
        task.TriggerShow();
    }
}
