/*
 * Runs a panel with a trigger element and two character chats. On first opening the trigger shows
 * its text, and its first click starts the task and makes each character open the second popup.
 * While that popup is open, the characters' boxes, the trigger's box and the close button are
 * turned off, and the popup's close callback restores the close button and the character boxes.
 * GameSuc shows the stairs, swaps the texts and hides the second character, and the stairs lead to
 * panel 8.
 */
using DG.Tweening;
using System;
using UnityEngine;


public class TC_Game4_4_SCBGL_HZ : BaseGamePanel
{
    [Space(20)]
    public AT_TaskBase_SCBGL_HZ aT_TaskBase_SCBGL_HZ;

    public TC_Game4_4_SecondTc_SCBGL_HZ _SecondTc;

    public AT_TriggerElement_SCBGL_HZ triggerEle;

    public ChatElement[] bainiangzi;

    public GameObject staris;

    private bool isOnlyOne = true;

    private bool isTrigger = false;

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);


        if(isOnlyOne)
        {
            isOnlyOne = false;

            triggerEle.Init_Chat(1, true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1825).Item1);
            triggerEle.ElementContent.AddL_ClickAction(delegate 
            {
                if(!isTrigger)
                {
                    isTrigger = true;
                    triggerEle.TriggerTask();
                    for (int i = 0; i < bainiangzi.Length; i++)
                    {
                        int temp = i;
                        // Both handlers address bainiangzi[0] and [1] directly, so the array needs
                        // at least two entries.
                        bainiangzi[temp].ElementContent.AddL_ClickAction(delegate 
                        {
                            bainiangzi[0].ElementContent.SetBoxState(false);
                            bainiangzi[1].ElementContent.SetBoxState(false);

                            // The close callback does not turn the trigger box back on; GameSuc
                            // re-enables it.
                            triggerEle.ElementContent.SetBoxState(false);

                            HCUtils.Hide(obj_Close);
                            _SecondTc.OpenWindow(delegate 
                            { 
                                HCUtils.Show(obj_Close);
                                bainiangzi[0].ElementContent.SetBoxState(true);
                                bainiangzi[1].ElementContent.SetBoxState(true);
                            });
                        });
                    }
                }
            });
        }
    }

    public void GameSuc()
    {
        HCUtils.Show(staris);
        triggerEle.HideAllMark();
        triggerEle.Init_Chat(1, true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1826).Item1);
        triggerEle.ElementContent.SetBoxState(true);

        bainiangzi[0].ElementContent.SetBoxState(true);
        bainiangzi[0].Init_Chat(1, true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1827).Item1);
        HCUtils.Hide(bainiangzi[1].gameObject);
    }

    public void Z_ClickStairs()
    {
        CloseWindow();
        HCUtils.TimeTween(0.35f, null, delegate
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(8);
            aT_TaskBase_SCBGL_HZ.tcIndex = 8;

        });
    }
}
