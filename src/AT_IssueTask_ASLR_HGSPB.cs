using UnityEngine;

/// <summary>
/// The sorting task: once taken, its entry opens game panel 2; giving the game up closes the entry.
/// </summary>
public class AT_IssueTask_ASLR_HGSPB : AT_IssueTask
{
    public ElementContent entry_button;
    public TC_Game2_AnShunLaRan_HGSPB tc_comp;
    bool isOver;

    void Start()
    {
        tc_comp.InitGame(this);
        entry_button.SetL_ClickAction(() =>
        {
            if (!isTaskTrigger || isOver) return;
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
        });
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        gameOver();
    }

    public void gameOver()
    {
        isOver = true;
    }
}
