/*
 * When the task starts, shows the first task element. On a click, plays the item sound and asks
 * the level manager to open game panel 2.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class AT_IssueTask_FZZS_YCL : AT_IssueTask
{
   
    public override void InitTask()
    {
        base.InitTask();
        HCUtils.Show(ATelements[0].gameObject);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        LevelSceneMananger.Instance.Click_OpenGamePanel(2);
    }
}
