/*
 * Adds a mini-game to the task. Clicking elementContent opens game panel 6, and the element
 * appears when the items are set up. On timeout the game window is closed if open, the game is
 * ended and the element is hidden.
 */
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_JMMO_NX : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent;
    public TC_Game6_JMMO_NX tC_Game6_JMMO_NX;

    private void Start()
    {
        elementContent.AddL_ClickAction(() => 
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(6);
        });
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        HCUtils.Show(elementContent.gameObject);
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        if (tC_Game6_JMMO_NX.isInOpen)
        {
            tC_Game6_JMMO_NX.CloseWindow();
        }
        tC_Game6_JMMO_NX.GameOver();

        HCUtils.Hide(elementContent.gameObject);
    }
}
