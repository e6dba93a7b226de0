/*
 * Clicking any task item opens game panel 0 instead of collecting.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_CJBBT_HYS : AT_IssueTask
{
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        LevelSceneMananger.Instance.Click_OpenGamePanel(0);
    }
}
