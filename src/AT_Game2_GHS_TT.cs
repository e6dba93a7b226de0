/*
 * Runs a ring-shaped sliding stone puzzle. The stones start in shuffled slots. The player can lift
 * one stone at a time to a centre spot and can slide other stones into a neighbouring empty slot.
 * The puzzle is solved when the centre is empty and every slot holds its own stone. stroageOfIdxs
 * maps each slot to the stone in it, with -1 for the empty slot, and poss holds each slot's
 * position. Each click updates that map, tweens the stone, and calls CheckResult when the tween
 * ends. Watching the ad behind the skip button puts every stone home and completes the puzzle.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AT_Game2_GHS_TT : BaseGamePanel
{
    public List<Button> stones;
    public Transform skip_button;
    public AT_BaseTask_GHS_TT taskComp;
    public List<AT_TaskItem> taskItems;

    /// <summary>
    /// Read from achievement slot 6 in Start. Once true, every stone click is ignored.
    /// </summary>
    private bool isCompleted;
    /// <summary>
    /// Slot positions taken from the initial layout, so slot i's position is where stone i starts.
    /// </summary>
    private List<Vector3> poss;
    private List<int> stroageOfIdxs;
    /// <summary>
    /// Index of the stone that sits in the centre spot, or -1 when the centre is empty.
    /// </summary>
    private int centerIdx = -1;
    private bool isCanOperate;

    private void Start()
    {
        for (int i = 0; i < taskItems.Count; i++)
        {
            taskItems[i].Init_Chat(false, "");
        }
        isCompleted = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[6];
        // An already completed puzzle gets no click listeners, and poss and stroageOfIdxs stay
        // null.
        if (isCompleted) return;

        isCanOperate = true;
        poss = new List<Vector3>();
        stroageOfIdxs = new List<int>();

        for (int i = 0; i < stones.Count; i++)
        {
            // A per-iteration copy, so each listener captures its own stone index and not the
            // final value of the loop counter.
            int idx = i;
            poss.Add(stones[i].transform.localPosition);
            // Stone 0 is left out of the shuffle, so it always stays in slot 0.
            if (i != 0)
                stroageOfIdxs.Add(i);

            stones[i].onClick.AddListener(() =>
            {
                if (isCompleted)
                    return;
                ClickStoneOfIndex(idx);
            });
        }

        RandomArrayOrder<int>(stroageOfIdxs);

        // With six stones, a shuffle of [1,2,3,4,5] might give [3,1,5,2,4]. This line turns it
        // into [0,3,1,5,2,4], which is read as a slot-to-stone map.
        stroageOfIdxs.Insert(0, 0);

        for (int i = 0; i < stroageOfIdxs.Count; i++)
        {
            // IndexOf(i) finds the slot that holds stone i. With the map [0,3,1,5,2,4], stone 3 is
            // placed at poss[1].
            stones[i].transform.localPosition = poss[stroageOfIdxs.IndexOf(i)];
        }

    }

    public override void InitPanel()
    {
        if (!isCompleted)
            HCUtils.Show(skip_button);
        base.InitPanel();
    }

    void ClickStoneOfIndex(int idx)
    {
        if (!isCanOperate)
            return;
        // Lifting a stone marks its slot -1, which makes that slot the single empty slot, and
        // moves the stone to a fixed centre point.
        if (centerIdx < 0)
        {
            centerIdx = idx;

            int indexOfColumn = stroageOfIdxs.IndexOf(idx);
            stroageOfIdxs[indexOfColumn] = -1;
            MoveAction(stones[idx].transform, new Vector3(34f, -156f, 0f));
        }
        else if(centerIdx == idx)
        {
            centerIdx = -1;
            int indexOfColumn = stroageOfIdxs.IndexOf(-1);
            stroageOfIdxs[indexOfColumn] = idx;
            MoveAction(stones[idx].transform, poss[indexOfColumn]);
        }
        else
        {
            // Any other stone slides into an adjacent empty slot. Its right neighbour is checked
            // before its left, and nothing happens when neither neighbour is empty.
            int rangeOfIdx = stroageOfIdxs.IndexOf(idx);

            // The slots wrap as a ring of six (0..5). Slot 5's right neighbour is 0, and slot 0's
            // left neighbour is 5.
            int rightIdx = rangeOfIdx + 1 > 5 ? 0 : rangeOfIdx + 1;
            int leftIdx = rangeOfIdx - 1 < 0 ? 5 : rangeOfIdx - 1;
            if (stroageOfIdxs[rightIdx] == -1)
            {
                stroageOfIdxs[rightIdx] = idx;
                stroageOfIdxs[rangeOfIdx] = -1;
                MoveAction(stones[idx].transform, poss[rightIdx]);
            }
            else if(stroageOfIdxs[leftIdx] == -1)
            {
                stroageOfIdxs[leftIdx] = idx;
                stroageOfIdxs[rangeOfIdx] = -1;
                MoveAction(stones[idx].transform, poss[leftIdx]);
            }
        }
    }

    void MoveAction(Transform stone, Vector3 localPos)
    {
        // Stone clicks are re-enabled and the board is checked only after the 0.4-second move has
        // finished.
        stone.DOLocalMove(localPos, 0.4f).OnComplete(() =>
        {
            isCanOperate = true;
            CheckResult();
        });
    }

    void CheckResult()
    {
        // The board is checked only while the centre is empty. While a stone is in the centre,
        // some slot holds -1 and cannot match its own index.
        if(centerIdx == -1)
        {
            for (int i = 0; i < stroageOfIdxs.Count; i++)
            {
                if (stroageOfIdxs[i] != i)
                {
                    return;
                }
            }
            HCUtils.Hide(skip_button);
            isCompleted = true;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() => { taskComp.finishElement.Show(); }, taskComp.achievementID);
        }
    }

    public void OnClickSkipButton()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID,MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }

    void SeeAdCallBack(bool f)
    {
        if (f)
        {
            // This moves the transforms home but leaves stroageOfIdxs as it was.
            AutoFindHole();

            isCompleted = true;
            HCUtils.Hide(skip_button.gameObject);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() => { taskComp.finishElement.Show(); }, taskComp.achievementID);
        }
    }

    void AutoFindHole()
    {
        for (int i = 0; i < stones.Count; i++)
        {
            stones[i].transform.localPosition = poss[i];
        }
    }

    /// <summary>
    /// An in-place Fisher–Yates shuffle. Each position from the end swaps with a random index at or
    /// below it, and a new System.Random is created on every call.
    /// </summary>
    void RandomArrayOrder<T>(List<T> a)
    {
        System.Random random = new System.Random();

        for (int i = a.Count - 1; i > 0; i--)
        {
            int randomIndex = random.Next(i + 1);
            T t = a[i];
            a[i] = a[randomIndex];
            a[randomIndex] = t;
        }
    }
}
