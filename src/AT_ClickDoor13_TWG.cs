/*
 * Handles a door click: it plays the click sound, swaps the closed-door object for the open one
 * and opens the level game panel numbered openIndex.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable CS0246

public class AT_ClickDoor13_TWG : MonoBehaviour
{
    public GameObject door;
    public GameObject closeDoor;
    public int openIndex;
    /// <summary>
    /// For openIndex 4, the first click only swaps the doors and returns. From count 1 onward,
    /// clicks open panel 4 directly.
    /// </summary>
    private int count = 0;
    public void ClickDoor()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        if (openIndex == 4 && count == 0)
        {
            count++;
            closeDoor.Hide();
            door.Show();
            return;
        }
        if (openIndex != 4)
            HCUtils.TimeTween(1, () =>
            {
                closeDoor.Hide();
                door.Show();
            }, () =>
            {
                closeDoor.Show();
                door.Hide();
            });

        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(openIndex);
    }
}
