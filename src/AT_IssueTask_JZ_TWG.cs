/*
 * Opens game panel 0 and the Open_CiZuan game whenever element 0 is clicked, re-arming that
 * element each time through InitATItem.
 */
using UnityEngine;
#pragma warning disable CS0246

public class AT_IssueTask_JZ_TWG : AT_IssueTask
{
    public TC_Game1_CiZuan_TWG tc_Game1_CiZhuan_TWG;

    protected override void InitATItem()
    {
        ATelements[0].ElementContent.SetBoxState(true);
        ATelements[0].ElementContent.AddL_ClickAction(() =>
        {
            ClickAchieveItem(0);
        });
    }
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        InitATItem();
        tc_Game1_CiZhuan_TWG.Open_CiZuan();
    }
}
