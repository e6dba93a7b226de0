/*
 * Task base whose extra element, when clicked, hides itself and opens game panel 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class AT_TaskBase_BQLJS_HZ : AT_TaskBase
{
    [Space(20)]
    public ElementContent elementContent;
    void Start() {
        elementContent.AddL_ClickAction(()=> {
            HCUtils.Hide(elementContent.gameObject);
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
        });
    }

}
