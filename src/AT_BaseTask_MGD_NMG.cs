/*
 * Ties a task to game panel 1. InitTask hides the button sprite and clears isSucc, so a click
 * passes this task to panelComp and opens the panel. TaskSuccess shows the sprite and
 * finishElement and sets isSucc, after which clicks do nothing.
 */
using UnityEngine;

public class AT_BaseTask_MGD_NMG : AT_TaskBase
{
    public TC_Game1_MengGuDao_NMG panelComp;
    public ElementContent button;

    /// <summary>
    /// Starts true, so clicks are ignored until InitTask runs.
    /// </summary>
    bool isSucc = true;

    void Start()
    {
        button.GetComponent<SpriteRenderer>().enabled = true;
        button.SetL_ClickAction(() =>
        {
            if (isSucc)
                return;

            panelComp.InitData(this, isSucc);
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
        });
    }

    public override void InitTask()
    {
        base.InitTask();

        isSucc = false;

        button.GetComponent<SpriteRenderer>().enabled = false;
    }

    public void TaskSuccess()
    {
        button.GetComponent<SpriteRenderer>().enabled = true;
        finishElement.Show();
        isSucc = true;
    }
}
