/*
 * Game panel for a door scene. The first ClickDoor swaps the closed door for the open one,
 * IntoScene opens game panel 0, and opening the window also calls IsComplete on the linked issue
 * task.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game1_HPJB_YCL : BaseGamePanel
{
    [Space(20)]
    public GameObject openDoor;
    public GameObject closeDoor;
    public AT_IssueTask_HPJB_YCL aT_IssueTask_HPJB_YCL;
    public Button skipButton;

    bool isOpen;

    public void ClickDoor()
    {
        if (!isOpen)
        {
            isOpen = true;
            HCUtils.Show(openDoor);
            HCUtils.Hide(closeDoor);
        }
    }

    public void IntoScene()
    {
        LevelSceneMananger.Instance.Click_OpenGamePanel(0);
    }

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        aT_IssueTask_HPJB_YCL.IsComplete();
    }

    public void CloseBtnShow()
    {
        HCUtils.Show(obj_Close);
    }
}
