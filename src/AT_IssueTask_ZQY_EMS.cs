/*
 * Records element positions at start. Once the game is done, either now or from saved completion
 * flag 14, element i is moved to the recorded spot of element 5−i, reversing the order of six
 * elements. Until then, item clicks open game panel 3.
 */
using System.Collections.Generic;
using UnityEngine;

public class AT_IssueTask_ZQY_EMS : AT_IssueTask
{
    private bool isComplete;
    List<Vector3> poss = new List<Vector3>();

    void Start()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            poss.Add(ATelements[i].transform.localPosition);
        }

        isComplete = LevelSceneMananger.Instance.GetATAchieveIsCompleteInfo()[14];
        if (isComplete)
        {
            CompleteGame();
        }
    }
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isComplete) return;

        LevelSceneMananger.Instance.Click_OpenGamePanel(3);
    }

    public void CompleteGame()
    {
        isComplete = true;

        for (int i = 0; i < ATelements.Count; i++)
        {
            // poss[5 - i] stays in range only when there are exactly six elements.
            ATelements[i].transform.localPosition = poss[5 - i];
        }
    }
}
