/*
 * Runs a swap puzzle over four man and four woman items. Start records each side's starting index
 * values. A click then does one of three things: it selects an item and scales it up by 1.1, it
 * deselects the selected item, or, when the second item is on the same side, it swaps the two
 * items' index and position. After each non-first click, IsGameOver checks whether every woman
 * item now carries its man partner's starting index and vice versa. If so, it completes the task
 * and turns off all boxes.
 */
using DG.Tweening;
using HCSDK;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_PD_SD : AT_IssueTask
{
    private int[] manIndex = new int[4];
    private int[] womanIndex = new int[4];

    public AT_TaskItem_PD_SD lastItem;
    public AT_TaskItem_PD_SD[] man, woMan;

    /// <summary>
    /// man and woMan must each hold at least four items; their starting index values are copied
    /// here before any swap can change them.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < 4; i++)
        {
            manIndex[i] = man[i].index;
            womanIndex[i] = woMan[i].index;
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        var temp = ATelements[clickItemIndex] as AT_TaskItem_PD_SD;

        // The first click only selects and enlarges the item and returns, so no win check follows
        // it.
        if (lastItem == null)
        {
            lastItem = ATelements[clickItemIndex] as AT_TaskItem_PD_SD;
            ATelements[clickItemIndex].transform.DOScale(ATelements[clickItemIndex].transform.localScale * 1.1f, 0.5f);
            return;
        }
        else
        {
            if (lastItem == temp)
            {
                ATelements[clickItemIndex].transform.DOScale(ATelements[clickItemIndex].transform.localScale / 1.1f, 0.5f);
                lastItem = null;
            }
            else
            {
                // Items from different sides are not swapped, and lastItem stays selected and
                // enlarged.
                if (lastItem.isMan == temp.isMan)
                {
                    // Swap trace: if temp has index 2 at A and lastItem has index 5 at B,
                    // afterwards temp has 5 at B and lastItem has 2 at A. Only lastItem is scaled
                    // back, because temp was never enlarged.
                    int lastIndex = temp.index;
                    Vector3 tempPos = temp.transform.position;

                    temp.index = lastItem.index;
                    temp.transform.position = lastItem.transform.position;

                    lastItem.index = lastIndex;
                    lastItem.transform.position = tempPos;

                    lastItem.transform.DOScale(lastItem.transform.localScale / 1.1f, 0.5f);
                    lastItem = null;
                }
            }
        }

        IsGameOver();
    }

    private void IsGameOver()
    {
        bool isWin = true;
        for (int i = 0; i < 4; i++)
        {
            // A win needs, for all four i, woMan[i] to hold man[i]'s starting index and man[i] to
            // hold woMan[i]'s.
            if (manIndex[i] != woMan[i].index)
            {
                isWin = false;
                break;
            }
            else
            {
                if (womanIndex[i] != man[i].index)
                {
                    isWin = false;
                    break;
                }
            }
        }

        if (isWin)
        {
            CompleteTask(Vector3.zero);
            for (int i = 0; i < ATelements.Count; i++)
            {
                ATelements[i].ElementContent.SetBoxState(false);
            }
        }
    }
}
