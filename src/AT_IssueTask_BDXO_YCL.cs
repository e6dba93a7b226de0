/*
 * Runs a lantern-swapping puzzle. At the start, the lanterns are moved into a random shuffle of
 * their own slot positions. The player then swaps them two at a time until isGameOver finds the
 * order solved. ClickDengLong keeps the first pick in lastDengLong and lastItemIndex until a
 * second click either cancels it or swaps the pair. Each swap is mirrored in clickIndex, so the
 * solved check reads indices rather than positions.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class AT_IssueTask_BDXO_YCL : AT_IssueTask
{
    [Space(20)]
    public Transform[] denglongPos;
    public Sprite[] denglongStartSpr;
    public Sprite[] denglongClickSpr;
    /// <summary>
    /// startDengLongPos[k] holds the original position of slot correctIndex[k]. Both lists are
    /// filled and cleared together.
    /// </summary>
    List<Vector3> startDengLongPos = new List<Vector3>();
    List<int> correctIndex = new List<int>();
    List<int> clickIndex = new List<int>();
    Transform lastDengLong = null;
    int lastItemIndex;

    public override void InitTask()
    {
        base.InitTask();
        RandDengLong();
        for(int i =0;i< correctIndex.Count; i++)
        {
            clickIndex.Add(i);
        }
    }

    void RandDengLong()
    {
        int tempNum = 0;
        // Draws random slot numbers and keeps only ones not yet taken, until each slot 0..n-1
        // appears once in correctIndex.
        while (tempNum < denglongPos.Length)
        {
            int index = UnityEngine.Random.Range(0, denglongPos.Length);
            if (!correctIndex.Contains(index))
            {
                correctIndex.Add(index);
                startDengLongPos.Add(denglongPos[correctIndex[tempNum]].localPosition);
                tempNum += 1;
            }
        }

        // If any lantern would end up away from its current spot, the shuffle is applied: lantern
        // j moves to the position recorded for slot correctIndex[j]. If none would move, both
        // lists are cleared and the shuffle is drawn again. Example: with correctIndex [2,0,1],
        // lantern 0 goes to slot 2's spot and lantern 1 goes to slot 0's spot.
        for (int i = 0; i < startDengLongPos.Count; i++)
        {
            if (startDengLongPos[i] != denglongPos[i].localPosition)
            {
                for (int j = 0; j < startDengLongPos.Count; j++)
                {
                    denglongPos[j].localPosition = startDengLongPos[j];
                }
                return;
            }
        }
        correctIndex.Clear();
        startDengLongPos.Clear();
        RandDengLong();
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // clickItemIndex indexes ATelements, both sprite arrays and clickIndex alike, so these
        // must share one order.
        ClickDengLong( ATelements[clickItemIndex].transform, clickItemIndex);
    }
    void ClickDengLong(Transform thisDengLong,int thisItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        if (lastDengLong == null)
        {
            thisDengLong.GetComponent<AT_TaskItem>().ElementContent.SprteR.sprite = denglongClickSpr[thisItemIndex];
            lastDengLong = thisDengLong;
            lastItemIndex = thisItemIndex;
            return;
        }
        if (lastDengLong== thisDengLong)
        {
            lastDengLong.GetComponent<AT_TaskItem>().ElementContent.SprteR.sprite = denglongStartSpr[lastItemIndex];
            lastDengLong = null;
            return;
        }


        // Swaps the two positions on screen, then swaps the matching clickIndex entries. Only the
        // first pick's sprite is reset, because the second pick never received the clicked sprite.
        Vector3 tempA = thisDengLong.localPosition;
        thisDengLong.localPosition = lastDengLong.localPosition;
        lastDengLong.localPosition = tempA;

        int tempIndex = clickIndex[lastItemIndex];
        clickIndex[lastItemIndex] = clickIndex[thisItemIndex];
        clickIndex[thisItemIndex] = tempIndex;

        lastDengLong.GetComponent<AT_TaskItem>().ElementContent.SprteR.sprite = denglongStartSpr[lastItemIndex];
        lastDengLong = null;
        isGameOver();
        
    }

    void isGameOver()
    {
        // Example: with correctIndex [2,0,1], swapping elements 0 and 1 gives clickIndex [1,0,2].
        // The check passes i = 0, since correctIndex[1] is 0, but fails at i = 1, since
        // correctIndex[0] is 2.
        for(int i = 0; i<correctIndex.Count; i++)
        {
            // Solved when the swapped order undoes the shuffle, putting every lantern back in its own slot.
            if (correctIndex[clickIndex[i]] != i)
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
