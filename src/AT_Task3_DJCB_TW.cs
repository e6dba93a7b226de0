/*
 * Opens game panel 2 when ele is clicked, unless achievement 3 is already complete. On completion
 * it moves the finish element to endPos and shows it one second later, without calling the base
 * completion.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class AT_Task3_DJCB_TW : AT_TaskBase
{
    public Transform endPos;

    public ElementContent ele;

    public override void Awake()
    {
        base.Awake();
        ele.SetL_ClickAction(EnterScene);
    }

    void EnterScene()
    {
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[3])
            return;

        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
    }

    /// <summary>
    /// completePos is ignored. The finish element is placed at endPos right away and appears after
    /// a one-second delay.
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
        ele.SetBoxState(false);
    }
}
