/*
 * Runs a sliding puzzle in which each clicked item steps toward its endPos and bounces back. Start
 * splits each item's path into moveAllCount equal steps. InitATItem wires every item's click to
 * ClickAchieveItem. That method moves the item one step, tracks its position in moveNumber and
 * reverses direction at 0 and 10, then checks whether every item has reached moveAllCount.
 */
using DG.Tweening;
using System.Xml.Serialization;
using UnityEngine;

public class AT_IssueTask_XMZX_YCL : AT_IssueTask
{
    [Space(20)]
    public Transform[] endPos;
    private Vector3[] moveDistance;
    public int moveAllCount;
    int[] moveNumber;
    /// <summary>
    /// Holds each item's direction, +1 or -1, which ChangeMove flips together with moveDistance;
    /// its four entries limit the puzzle to four items.
    /// </summary>
    private int[] addClick = new int[] { 1, 1, 1, 1 };

    void Start()
    {
        moveDistance = new Vector3[endPos.Length];
        moveNumber = new int[endPos.Length];
        for (int i = 0; i < endPos.Length; i++)
        {
            moveDistance[i] = (endPos[i].position - ATelements[i].transform.position) / moveAllCount;
        }
    }

    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].InitControlAndID<AT_IssueTask_XMZX_YCL>(this);
            // A fresh copy each iteration lets every lambda keep its own index instead of sharing
            // the loop variable.
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(()=>ClickAchieveItem(temp));
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        switch (clickItemIndex)
        {
            case 0:
                ATelements[clickItemIndex].transform.position += moveDistance[clickItemIndex];
                break;
            case 1:
                ATelements[clickItemIndex].transform.position += moveDistance[clickItemIndex];
                break;
            case 2:
                ATelements[clickItemIndex].transform.position += moveDistance[clickItemIndex];
                break;
            case 3:
                ATelements[clickItemIndex].transform.position += moveDistance[clickItemIndex];
                break;
        }
        moveNumber[clickItemIndex] += addClick[clickItemIndex];
        Debug.Log(moveNumber[clickItemIndex] + "：" + clickItemIndex);

        // The bounds are fixed at 0 and 10 whatever moveAllCount is. With moveAllCount 10, the
        // tenth click reaches endPos and flips the step, so an eleventh click moves the item back.
        if (moveNumber[clickItemIndex] == 0 || moveNumber[clickItemIndex] == 10)
        { 
            ChangeMove(clickItemIndex);
        }
        IsGameOver();
    }

    void ChangeMove(int index)
    {
            moveDistance[index] = -moveDistance[index];
            addClick[index] = -addClick[index];
    }

    void IsGameOver()
    {
        for (int i = 0; i < moveNumber.Length; i++)
        {
            if (moveNumber[i] != moveAllCount)
            {
                return;
            }
        }
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
        CompleteTask(Vector3.zero);
    }
}
