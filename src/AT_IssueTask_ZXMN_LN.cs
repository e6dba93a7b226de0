/*
 * Any achievement-item click opens game panel 3 in place of item handling.
 */
using UnityEngine;

public class AT_IssueTask_ZXMN_LN : AT_IssueTask
{
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        //两个传切工作改为静态调用
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
    }
}
