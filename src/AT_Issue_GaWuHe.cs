/*
 * Runs a word-swap puzzle in which each word's starting local position becomes a fixed slot and
 * the words are shuffled across those slots. The player swaps two words by clicking one and then
 * the other. wordIdxs maps slot to word, so the puzzle is solved when every slot holds the word
 * with its own number, which CheckResult tests after each swap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//卡拉瓜乌合
public class AT_Issue_GaWuHe : AT_IssueTask
{
    public List<ElementContent> words;
    public List<Sprite> normalSPs;
    public List<Sprite> selectSPs;
    /// <summary>
    /// Word picked by the first click of a pair, or -1 when none is picked.
    /// </summary>
    int seletIdx = -1;
    bool isOver=false;
    List<Vector3> poss;
    private List<int> wordIdxs;//单词对应索引集合
    public override void InitTask()
    {
        base.InitTask();
         poss = new List<Vector3>();
        wordIdxs = new List<int>();

        for (int i = 0; i < words.Count; i++)
        {
            poss.Add(words[i].transform.localPosition);
            wordIdxs.Add(i);
        }
        // Shuffles wordIdxs in place before any word is moved.
        ChangeOfPosition(wordIdxs);
        //单词摆放
        for (int i = 0; i < words.Count; i++)
        {
            // Word i goes to the slot that now lists it; e.g. with wordIdxs [2, 0, 1], word 0 goes
            // to slot 1.
            words[i].transform.localPosition = poss[wordIdxs.IndexOf(i)];
        }
    }
    protected override void InitATItem()
    {
        base.InitATItem();
        TriggerGame();
    }
    private void TriggerGame()
    {
        for (int i = 0; i < words.Count; i++)
        {
            int idx = i;
            words[i].SetL_ClickAction(() => { ClickWordOfIndex(idx); });
        }
    }
    private void ClickWordOfIndex(int clickIdx)
    {
        if (isOver)
        {
            return;
        }
        if (seletIdx == -1)
        {
            seletIdx = clickIdx;
            words[clickIdx].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = selectSPs[clickIdx];
        }
        else
        {
            // The earlier pick always returns to its normal sprite, so clicking the same word
            // twice just cancels the pick without a swap or a check.
            words[seletIdx].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = normalSPs[seletIdx];
            if (clickIdx != seletIdx)
            {
                // Both words' slots are looked up first, then the words trade positions and the
                // slot map is updated to match.
                int seletR = wordIdxs.IndexOf(seletIdx);
                int clickR = wordIdxs.IndexOf(clickIdx);

                words[clickIdx].transform.localPosition = poss[seletR];
                words[seletIdx].transform.localPosition = poss[clickR];

                wordIdxs[seletR] = clickIdx;
                wordIdxs[clickR] = seletIdx;
                CheckResult();
            }
            seletIdx = -1;
        }
    }
    /// <summary>
    /// 检查执行结果
    /// </summary>
    void CheckResult()
    {
        isOver = true;
        for (int i = 0; i < wordIdxs.Count; i++)
        {
            if(wordIdxs[i]!= i)
            {
                isOver = false;
                break;
            }
        }
        if (isOver)
        {
            CompleteTask();
        }
    }
    public override void CloseTask()
    {
        base.CloseTask();
        isOver = true;
    }
    void ChangeOfPosition(List<int> arrs)
    {
        System.Random rng = new System.Random();
        // Fisher-Yates shuffle over the whole list.
        for (int i = arrs.Count - 1; i > 0; i--)
        {
            int swapIndex = rng.Next(i + 1);
            int temp = arrs[i];
            arrs[i] = arrs[swapIndex];
            arrs[swapIndex] = temp;
        }

        //都在自己的位置上  乱序一下
        for (int i = 0; i < arrs.Count; i++)
        {
            // A value left in its own slot is swapped with every j that passes the test, not just
            // the first; e.g. [0, 1, 2] becomes [1, 0, 2] at j = 1 and then [2, 0, 1] at j = 2.
            if (arrs[i] == i)
            {
                for (int j = 0; j < arrs.Count; j++)
                {
                    if (j != arrs[i] && arrs[j] != i)
                    {
                        int temp = arrs[i];
                        arrs[i] = arrs[j];
                        arrs[j] = temp;
                    }
                }
            }
        }
    }
}
