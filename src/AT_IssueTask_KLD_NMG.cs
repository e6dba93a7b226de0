/*
 * Opens game panel 0 from entryButton once InitATItem has wired the click. After CompleteTask or
 * CloseTask sets isOver, clicks do nothing.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_KLD_NMG : AT_IssueTask
{
    public ElementContent entryButton;

    private bool isOver;

    protected override void InitATItem()
    {
        base.InitATItem();

        entryButton.SetL_ClickAction(() =>
        {
            if (isOver) return;
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        });
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        isOver = true;
    }

    public override void CloseTask()
    {
        base.CloseTask();
        isOver = true;
    }
}
