/*
 * Runs a two-stage puzzle. In stage one, elements 2 to 6 are tiles whose positions and sorting
 * orders are swapped in pairs by clicking one tile and then another. When every tile's sorting
 * order matches correctLayers, the tiles lock and, after one second, elements 0 and 1 become two
 * choices. In stage two, the choice matching the random menLianIndex shows its object and
 * completes; a wrong pick offers a retry limited to the other choice. Skip resolves both stages,
 * and tc_TBE's close object is hidden on completion and shown again once the item is collected.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_TBE_HYS : AT_IssueTask
{
    [Space(20)]
    public GameObject[] objs;
    public Sprite menLianSpr;
    public GameObject person;

    public TC_Game4_TBE_HYS tc_TBE;
    public Sprite[] selectedSpr;
    public Sprite[] startSpr;

    /// <summary>
    /// Either 0 or 1, the winning choice among elements 0 and 1, drawn once per InitTask.
    /// </summary>
    int menLianIndex;
    /// <summary>
    /// Target sorting orders per tile, stored in reverse: correctLayers[0] holds element 6's
    /// starting order. Starting orders 10 to 14 on elements 2 to 6 give [14,13,12,11,10], so the
    /// solved state has element 2 at 14.
    /// </summary>
    int[] correctLayers;
    /// <summary>
    /// Shuffle order built by RandomPos; it is created empty in InitTask and only appended to.
    /// </summary>
    List<int> randomIndex;
    /// <summary>
    /// Starting local positions of elements 2 to 6, used by RandomPos and restored by Skip.
    /// </summary>
    Vector3[] Poss;

    [HideInInspector]
    public bool isTrigger;


    /// <summary>
    /// Sorting order of the selected tile, captured when it is selected.
    /// </summary>
    int lastLayer;
    /// <summary>
    /// Holds the first tile of a pending swap, or null when none is selected.
    /// </summary>
    AT_TaskItem lastTaskItem;
    /// <summary>
    /// Index into selectedSpr and startSpr for the selected tile, equal to its element index minus
    /// 2.
    /// </summary>
    int lastSprIndex;
    int clickMenlianIndex;//记录玩家选择的是哪个选项

    public override void InitTask()
    {
        base.InitTask();
        HCUtils.Hide(person);

        menLianIndex = UnityEngine.Random.Range(0, 2);

        correctLayers = new int[5];
        Poss = new Vector3[5];
        for (int i = 0; i < 5; i++)
        {
            // The 4 - i index is what reverses the order.
            correctLayers[4 - i] = ATelements[i + 2].ElementContent.SprteR.sortingOrder;
            Poss[i] = ATelements[i + 2].transform.localPosition;
        }

        randomIndex = new List<int>();
    }

    void RandomPos()
    {
        int count = 0;
        // Draws random indices and keeps each unseen one until all five are present, giving a
        // permutation of 0 to 4.
        while (count < Poss.Length)
        {
            int index = UnityEngine.Random.Range(0, Poss.Length);
            if (!randomIndex.Contains(index))
            {
                randomIndex.Add(index);
                count += 1;
            }
        }

        for (int i = 0; i < Poss.Length; i++)
        {
            // Position and layer come from the same drawn index, so randomIndex[0] = 3 puts
            // element 2 at Poss[3] with correctLayers[3].
            ATelements[i + 2].transform.localPosition = Poss[randomIndex[i]];
            ATelements[i + 2].ElementContent.SprteR.sortingOrder = correctLayers[randomIndex[i]];
        }
    }


    protected override void InitATItem()
    {
        // Only the tiles are wired here; elements 0 and 1 are wired after the puzzle is solved.
        for (int i = 2; i < 7; i++)
        {
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);

            ATelements[i].InitControlAndID<AT_IssueTask_TBE_HYS>(this);
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(() => ClickAchieveItem(temp));
        }

        isTrigger = true;

        HCUtils.Show(tc_TBE.skipButton.gameObject);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // A first click selects the tile, shows its highlight sprite, and stores the tile and its
        // layer.
        if (lastTaskItem == null)
        {
            lastSprIndex = clickItemIndex - 2;
            ATelements[clickItemIndex].ElementContent.SprteR.sprite = selectedSpr[lastSprIndex];
            lastTaskItem = ATelements[clickItemIndex];
            lastLayer = ATelements[clickItemIndex].ElementContent.SprteR.sortingOrder;
        }
        else
        {
            // Clicking the same tile again deselects it.
            if (lastTaskItem == ATelements[clickItemIndex])
            {
                ATelements[clickItemIndex].ElementContent.SprteR.sprite = startSpr[lastSprIndex];

                lastTaskItem = null;
                lastLayer = 0;
            }
            else
            {
                // On a second, different tile, the first tile's sprite is restored and positions
                // swap with 0.5 s tweens. Sorting orders swap at once, so the layer check can run
                // immediately.
                lastTaskItem.ElementContent.SprteR.sprite = startSpr[lastSprIndex];
                Vector3 nowPos = ATelements[clickItemIndex].transform.localPosition;
                int nowLayer = ATelements[clickItemIndex].ElementContent.SprteR.sortingOrder;
                ATelements[clickItemIndex].transform.DOLocalMove(lastTaskItem.transform.localPosition, 0.5f);
                ATelements[clickItemIndex].ElementContent.SprteR.sortingOrder = lastLayer;
                lastTaskItem.transform.DOLocalMove(nowPos, 0.5f);
                lastTaskItem.ElementContent.SprteR.sortingOrder = nowLayer;

                // Cleared before IsPosRecover so the next click starts a new selection.
                lastTaskItem = null;

                IsPosRecover();
            }
        }
    }

    void ClickMenlian(int clickItemIndex)
    {
        // Once a choice is made, skipping is no longer offered.
        if (tc_TBE.skipButton.gameObject.activeSelf)
        {
            HCUtils.Hide(tc_TBE.skipButton.gameObject);
        }

        ATelements[clickItemIndex].ElementContent.SprteR.sprite = menLianSpr;
        if (menLianIndex == clickItemIndex)
        {
            HCUtils.Show(objs[clickItemIndex]);
            CompleteTask(Vector3.zero);
        }
        else
        {
            // The wrong choice is recorded before the fail window opens.
            clickMenlianIndex = clickItemIndex;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() => GameAgain(clickItemIndex), () => CloseGame(),
                 1117, achievementID);
            },
            1118, achievementID);
        }

        // All colliders go off after either outcome; GameAgain re-enables a single choice.
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
    }

    void CloseGame()
    {
        TaskManualFail();
    }

    void GameAgain(int index)
    {
        // Only the choice not picked is re-enabled. Since menLianIndex is 0 or 1 and the pick was
        // wrong, that choice is the winning one.
        if (index == 0)
        {
            ATelements[1].ElementContent.SetBoxState(true);
        }
        else
        {
            ATelements[0].ElementContent.SetBoxState(true);
        }
        HCUtils.Show(tc_TBE.skipButton.gameObject);
    }

    void IsPosRecover()
    {
        // Only sorting orders are compared; positions are not checked.
        for (int i = 0; i < 5; i++)
        {
            if (ATelements[i + 2].ElementContent.SprteR.sortingOrder != correctLayers[i])
            {
                return;
            }
        }
        // The tiles lock once solved.
        for (int i = 2; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }

        // After one second the new chat line shows and the two choices are wired to ClickMenlian.
        HCUtils.TimeTween(1, null, () =>
        {
            triggerChatStr = CFGMananger.Instance.GetDynamicText(1119).Item1;
            chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, true, chatOffset);

            for (int i = 0; i < 2; i++)
            {
                HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);

                ATelements[i].InitControlAndID<AT_IssueTask_TBE_HYS>(this);
                int temp = i;
                ATelements[i].ElementContent.SetBoxState(true);
                ATelements[i].ElementContent.SetL_ClickAction(() => ClickMenlian(temp));
            }
        });

    }
    /// <summary>
    /// Puts pieces back at their starting positions and opens the correct door.
    /// </summary>
    public void Skip()
    {
        // Poss holds five entries, so this loop relies on ATelements having exactly seven
        // elements.
        for (int i = 0; i < ATelements.Count - 2; i++)
        {
            ATelements[i + 2].transform.localPosition = Poss[i];
            ATelements[i + 2].ElementContent.SetBoxState(false);
        }

        ATelements[0].ElementContent.SetBoxState(false);
        ATelements[1].ElementContent.SetBoxState(false);

        // Opens whichever choice menLianIndex names, without a click.
        if (menLianIndex == 1)
        {
            ATelements[1].ElementContent.SprteR.sprite = menLianSpr;
            HCUtils.Show(objs[1]);
        }
        else
        {
            ATelements[0].ElementContent.SprteR.sprite = menLianSpr;
            HCUtils.Show(objs[0]);
        }

        CompleteTask(Vector3.zero);
    }

    public override void TaskManualFail()
    {
        base.TaskManualFail();
        // isTrigger is cleared after the base handling, both here and on completion.
        isTrigger = false;
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);

        // The close object stays hidden from completion until TaskGot succeeds.
        HCUtils.Hide(tc_TBE.obj_Close);
        isTrigger = false;
    }

    public override void TaskGot()
    {
        Debug.Log("任务物品收集");
        // If the collect box refuses the item, the method returns before isTaskGet is set and
        // before the close object is shown.
        if (!LevelSceneMananger.Instance.CollectBox.GotAchieveItem(this))
        {
            Debug.Log("收集失败！");
            return;
        }
        Debug.Log("收集成功！");
        HCUtils.Show(tc_TBE.obj_Close);
        isTaskGet = true;
        finishElement.Hide();
        finishElement.KillTween();
    }
}
