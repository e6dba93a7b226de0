/*
 * Wires each button to open the game panel whose number sits at the same index in idxs, so idxs
 * must be at least as long as buttons. While AT_6_State is 0, the first click on button 0 swaps
 * two AT_6 objects instead of opening a panel.
 */
using UnityEngine;

public class Game_EMS : MonoBehaviour
{
    [SerializeField]
    public ElementContent[] buttons;

    [SerializeField]
    public int[] idxs;

    public GameObject[] AT_6_Gameobjects;
    /// <summary>
    /// 0 means achievement 6 is not complete and button 0 has not been clicked. 1 means button 0
    /// has been clicked once. 2 means the achievement was complete at start, with every AT_6 object
    /// hidden.
    /// </summary>
    private int AT_6_State;

    void Start()
    {
        InitEvents();

        AT_6_State = LevelSceneMananger.Instance.GetATAchieveIsCompleteInfo()[6] ? 2 : 0;
        if (AT_6_State == 2)
            AT_6_OpenState();
    }

    private void InitEvents()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // Copied on each pass so that each closure keeps its own index.
            int idx = i;
            if (i == 0)
            {
                //手绘第一张的点击
                buttons[i].SetL_ClickAction(() =>
                {
                    if (AT_6_State == 0)
                    {
                        AT_6_Gameobjects[0].SetActive(false);
                        AT_6_Gameobjects[1].SetActive(true);
                        AT_6_State = 1;
                    }
                    else
                    {
                        LevelSceneMananger.Instance.Click_OpenGamePanel(idxs[idx]);
                    }
                });
            }
            else
            {
                buttons[i].SetL_ClickAction(() => { LevelSceneMananger.Instance.Click_OpenGamePanel(idxs[idx]); });
            }
        }
    }
    public void AT_6_OpenState()
    {
        for (int j = 0; j < AT_6_Gameobjects.Length; j++)
        {
            AT_6_Gameobjects[j].SetActive(false);
        }
    }
}
