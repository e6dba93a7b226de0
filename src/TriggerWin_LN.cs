/*
 * Opens the level's game panel for sceneindex when Z_Door is invoked.
 */
using UnityEngine;

public class TriggerWin_LN : MonoBehaviour
{
    public int sceneindex;
    public void Z_Door()
    {
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(sceneindex);
    }
}
