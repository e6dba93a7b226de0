/*
 * Shows the children of items one per achievement click, in index order. If completion flag 3 is
 * already set at Start, all of them are shown at once.
 */
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_MGWW_NMG : AT_IssueTask
{
    public Transform items;
    private int totalNum;

    private void Start()
    {
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[3])
        {
            for (int i = 0; i < items.childCount; i++)
            {
                HCUtils.Show(items.GetChild(i));
            }
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);

        HCUtils.Show(items.GetChild(totalNum));
        totalNum++;
    }
}
