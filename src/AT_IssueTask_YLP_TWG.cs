/*
 * Runs a swap puzzle. At init each element receives a random index and its matching sprite, and
 * the player clicks two elements to swap their indices and sprites. The first click enlarges the
 * selection, a second click on the same element cancels it, and a click on another element
 * performs the swap. After each swap, IsGameOver checks whether every item in aT_TaskItem_YLP_TWGs
 * holds the index equal to its list position; if so, all boxes close and the task completes.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

///游戏玩偶的调换
public class AT_IssueTask_YLP_TWG : AT_IssueTask
{
    public List<AT_TaskItem_YLP_TWG> aT_TaskItem_YLP_TWGs;
    public Sprite[] sprPaiBian;

    private List<int> sortIndex;
    private AT_TaskItem_YLP_TWG lastPaiBian;

    public override void InitTask()
    {
        base.InitTask();

        this.sortIndex = new List<int>();
        // Rejection sampling draws random values until each of 0..Length-1 appears once, giving a
        // permutation of sprite indices. ATelements.Count must not exceed sprPaiBian.Length.
        for (int i = 0; i < this.sprPaiBian.Length;)
        {
            int item = UnityEngine.Random.Range(0, this.sprPaiBian.Length);
            if (!this.sortIndex.Contains(item))
            {
                this.sortIndex.Add(item);
                i++;
            }
        }
        // Swaps the first two entries when position 0 drew 1, so position 1 starts on index 1 and
        // position 0 never does. Example: [1,2,0] becomes [2,1,0].
        if (this.sortIndex[0] == 1)
        {
            this.sortIndex[0] = this.sortIndex[1];
            this.sortIndex[1] = 1;
        }

        for (int i = 0; i < this.ATelements.Count; i++)
        {
            ((AT_TaskItem_YLP_TWG)this.ATelements[i]).SetImage(this.sortIndex[i], this.sprPaiBian[this.sortIndex[i]]);
        }
    }

    protected override void InitATItem()
    {
        for (int i = 0; i < this.ATelements.Count; i++)
        {
            this.ATelements[i].ElementContent.SetBoxState(true);
            AT_TaskItem_YLP_TWG tempItem = (AT_TaskItem_YLP_TWG)ATelements[i];
            // tempItem is a fresh variable for each iteration, so each closure keeps its own
            // element.
            this.ATelements[i].ElementContent.AddL_ClickAction(() => this.ClickPaiBian(tempItem));
        }
    }

    private void ClickPaiBian(AT_TaskItem_YLP_TWG thisPaibian)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        if (this.lastPaiBian == null)
        {
            this.lastPaiBian = thisPaibian;
            this.lastPaiBian.transform.DOScale(1.2f, 0.5f).SetEase(Ease.OutBack);
            return;
        }
        else
        {
            if (this.lastPaiBian == thisPaibian)
            {
                this.lastPaiBian.transform.DOScale(1f, 0.5f).SetEase(Ease.InQuad);
                this.lastPaiBian = null;
                return;
            }
            int lastitemIndex = this.lastPaiBian.index;
            int thisIndex = thisPaibian.index;
            // SetImage also resets both scales to one, which ends the 1.2 enlargement of the first
            // pick.
            this.lastPaiBian.SetImage(thisIndex, this.sprPaiBian[thisIndex]);
            thisPaibian.SetImage(lastitemIndex, this.sprPaiBian[lastitemIndex]);
            this.lastPaiBian.transform.DOScale(1f, 0.5f).SetEase(Ease.InQuad);
            this.lastPaiBian = null;
            if (this.IsGameOver())
            {
                for (int i = 0; i < this.ATelements.Count; i++)
                {
                    this.ATelements[i].ElementContent.SetBoxState(false);
                }
                this.CompleteTask(Vector3.zero);
            }
        }
    }

    private bool IsGameOver()
    {
        for (int i = 0; i < this.aT_TaskItem_YLP_TWGs.Count; i++)
        {
            if (this.aT_TaskItem_YLP_TWGs[i].index != i)
            {
                return false;
            }
        }
        return true;
    }


}
