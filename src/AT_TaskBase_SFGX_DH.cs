/*
 * Handles a chest task. Clicking the chest element opens game panel 6, and OpenBaoXiang shows
 * finishElement and switches from visual 0 to visuals 1 and 2. If achievement 12 is already
 * complete on level load, only visual 2 shows and the click box is disabled.
 */
using UnityEngine;

public class AT_TaskBase_SFGX_DH : AT_TaskBase
{
    [Space(20)]
    public ElementContent[] elementContent_baoxiang;
    public GameObject[] baoxiang;
    void Start()
    {
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() =>
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[12])
            {
                HCUtils.Hide(baoxiang[0]);
                HCUtils.Hide(baoxiang[1]);
                HCUtils.Show(baoxiang[2]);
                elementContent_baoxiang[0].SetBoxState(false);
            }
        });
        elementContent_baoxiang[0].AddL_ClickAction(()=> {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(6);
        });
    }

    public void OpenBaoXiang()
    {
        finishElement.Show();
        HCUtils.Hide(baoxiang[0]);
        HCUtils.Show(baoxiang[1]);
        HCUtils.Show(baoxiang[2]);
    }

}
