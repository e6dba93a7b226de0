/*
 * On Start, adds a click action to the assigned element content that asks the level scene manager
 * to open the game panel numbered tcIndex.
 */
using UnityEngine;
using DG.Tweening;
using QFramework;

public class AT_TaskBase_SCBGL_HZ : AT_TaskBase
{
    [Space(20)]
    public ElementContent elementContent;
    public int tcIndex;
    private void Start()
    {
        elementContent.AddL_ClickAction(() => MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(tcIndex));
    }
}
