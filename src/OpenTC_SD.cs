/*
 * Passes a UI event's index to the level scene manager to open that game panel.
 */
using UnityEngine;

public class OpenTC_SD : MonoBehaviour
{

    public void Z_Open(int index)
    {
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(index);
    }
}
