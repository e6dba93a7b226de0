/*
 * Runs a sequence puzzle in which, at each step, three windows show sprites and one of them shows
 * the sprite whose index equals the current step. The player must click that window. InitTask
 * builds the lists and calls InitData, which tweens the trigger element back to the first position
 * and then deals the first set through UpdateWindowColor. A right click shows a chat bubble whose
 * end callback advances clickIdx, moves the trigger on and deals a new set. A wrong click sends
 * everything back through InitData.
 */
using DG.Tweening;
using HC.Frame.Mgr;
using System.Collections.Generic;
using UnityEngine;
public class AT_Base_XiZangBiYanHu : AT_IssueTask
{
      public List<ElementContent> windows;//花窗
    public List<Sprite> windowSprites;//花窗图片
    public List<Vector3> positions;//触发框坐标点
    public Transform lines;//操作指引线
    /// <summary>
    /// Current step, from 0 up to windowSprites.Count; it also picks the entry of positions and the
    /// guide line child used for that step.
    /// </summary>
    private int clickIdx;//当前点击索引
    private List<int> sp_idxs;//花窗图片的索引
    /// <summary>
    /// Sprite index dealt to each window, by window number; IndexOf(clickIdx) on it gives the
    /// window holding the correct sprite.
    /// </summary>
    private List<int> windowOfColors;//顺序图片的索引
    /// <summary>
    /// isOver blocks every click after completion or CloseTask; isCanClick blocks clicks while a
    /// chat or a reset is still running.
    /// </summary>
    private bool isOver;
    private bool isCanClick;

    public override void InitTask()
    {
        base.InitTask();

        sp_idxs = new List<int>();
        windowOfColors = new List<int>();

        InitData();
    }

    protected override void InitATItem()
    {
        base.InitATItem();

        for (int i = 0; i < windows.Count; i++)//花窗上添加点击事件
        {
            // A per-iteration copy, so each lambda keeps its own window number instead of sharing
            // the loop variable.
            int idx = i;
            windows[i].SetL_ClickAction(() => { ClickWindowOfIndex(idx); });
        }
    }

    /// <summary>
    /// 数据初始化
    /// </summary>
    private void InitData()
    {
        windowOfColors.Clear();
        sp_idxs.Clear();

        // Decoys come from indices 1 and up; sprite 0 is added only when too few of them remain.
        for (int i = 0; i < windowSprites.Count; i++)//关联索引添加
        {
            if (i != 0)
            {
                sp_idxs.Add(i);
            }
        }
        // The return tween lasts 0.1 seconds per step reached, e.g. 0.3 seconds after three
        // correct clicks and zero at the very start; resetting clickIdx, hiding all guide lines
        // and dealing again all wait for it to end.
        triggerEle.transform.DOLocalMove(positions[0], 0.1f * clickIdx).SetEase(Ease.Linear).OnComplete(() =>
         {
             clickIdx = 0;
             for (int i = 0; i < lines.childCount; i++)
             {
                 HCUtils.Hide(lines.GetChild(i));
             }
             UpdateWindowColor(0);
         });
    }

    /// <summary>
    /// 点击具体花窗事件
    /// </summary>
    /// <param name="clickWindowIdx"></param>
    private void ClickWindowOfIndex(int clickWindowIdx)
    {
        if (isOver || !isCanClick)
        {
            return;
        }
        // Cleared before the outcome is known and set again only at the end of UpdateWindowColor,
        // after the chat ends or after the reset tween.
        isCanClick = false;
        // Correct when the clicked window is the one that was dealt the sprite for the current
        // step.
        if (windowOfColors.IndexOf(clickIdx) == clickWindowIdx)
        {
            Transform leftTrans = windows[clickWindowIdx].transform.GetChild(0);

            HCUtils.Show(leftTrans);

            NormalChatModel chat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
            chat.chatStrDuringTime = 1;
            chat.ShowChat(leftTrans.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1700).Item1, (model) =>
            {
   
                model.InPool();
                // The step advances only when the chat ends; once clickIdx reaches
                // windowSprites.Count the task completes and no new set is dealt, so clicks stay
                // blocked.
                if (++clickIdx == windowSprites.Count)
                {             
                    isOver = true;

                    CompleteTask();
                    return;
                }
                triggerEle.transform.DOLocalMove(positions[clickIdx], 0.5f);

                HCUtils.Hide(leftTrans);
                UpdateWindowColor(clickIdx);
            });
            // Runs before the chat callback, so the guide line shown is the one for the step just
            // solved.
            HCUtils.Show(lines.GetChild(clickIdx));
        }
        else
        {
            //失败处理
            InitData();
        }
    }

    /// <summary>
    /// 随机化图片索引
    /// </summary>
    /// <param name="idx"></param>
    private void UpdateWindowColor(int idx)
    {
        windowOfColors.Clear();
        // The correct sprite always goes in first; two different decoys follow.
        windowOfColors.Add(idx);

        List<int> pool = new List<int>(sp_idxs);
        // Example with three sprites: sp_idxs is [1, 2]; for step 1 only sprite 2 is left as a
        // decoy, so 0 is added and decoys come from {0, 2}; for step 0 the decoys are simply 1 and
        // 2.
        if (pool.Count - (pool.Contains(idx) ? 1 : 0) < 2 && !pool.Contains(0))
        {
            pool.Add(0);
        }
        // Retries on repeats until three distinct values are held, so it can end only when pool
        // has at least two values other than idx.
        while (windowOfColors.Count < 3)
        {
            int rndIdx = Random.Range(0, pool.Count);
            int tempNumber = pool[rndIdx];
            if (windowOfColors.IndexOf(tempNumber) < 0)
            {
                windowOfColors.Add(tempNumber);
            }
        }

        //打乱顺序
        for (int i = 0; i < windowOfColors.Count; i++)
        {
            // Swaps each entry with a random one so the correct sprite does not always land on the
            // first window.
            int rndIdx = Random.Range(0, windowOfColors.Count);
            int temp = windowOfColors[i];
            windowOfColors[i] = windowOfColors[rndIdx];
            windowOfColors[rndIdx] = temp;
        }

        for (int i = 0; i < windows.Count; i++)
        {
            // The empty catch leaves a window's sprite unchanged when an index is out of range,
            // such as a window past the three dealt values.
            try
            {
                windows[i].SprteR.sprite = windowSprites[windowOfColors[i]];
            }
            catch
            { }
        }
        isCanClick = true;
    }

    public override void CloseTask()
    {
        base.CloseTask();

        isOver = true;
    }
}
