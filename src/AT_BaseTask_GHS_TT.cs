/*
 * Hooks up an entry button that, when clicked, asks the level scene manager to open the
 * ACT2_BaseTaskTC game panel.
 */
using System;
using UnityEngine;

public class AT_BaseTask_GHS_TT : AT_TaskBase
{
    public ElementContent entry_btn;
    private void Start()
    {
        entry_btn.SetL_ClickAction(new Action(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel((int)GamePanelState.ACT2_BaseTaskTC);

        }));

    }
}
