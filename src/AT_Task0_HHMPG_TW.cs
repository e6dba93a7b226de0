/*
 * Serves as the entry point for the first mini-game. Clicking ele_GeLou opens game panel 0 unless
 * achievement 0 is already complete. Completing the task moves the finish element to endPos at
 * once and shows it one second later.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Task0_HHMPG_TW : AT_TaskBase
{
    public Transform endPos;

    public ElementContent ele_GeLou;

    public override void Awake()
    {
        base.Awake();
        ele_GeLou.SetL_ClickAction(OpenGeLouTC0);
    }

    /// <summary>
    /// Overrides the base completion without calling it. completePos is ignored in favour of
    /// endPos.
    /// </summary>
    public override void CompleteTask(Vector3 completePos)
    {
        HCUtils.TimeTween(1f, null, () =>
        {
            finishElement.Show();
        });
        finishElement.transform.position = endPos.position;
    }

    public void CloseOpenTC()
    {
        ele_GeLou.SetBoxState(false);
    }

    void OpenGeLouTC0()
    {
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[0])
            return;

        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
    }
}
