/*
 * Runs a timed round: after a start countdown, Update pops two or three still-available elements
 * every four seconds at random spots from pos, each for two seconds. Clicking one of items 0 to 5
 * counts it and removes it from the pool. Clicking item 6 or 7 stops the round and opens a failure
 * window that calls TaskManualFail. The shown goal is setCount minus two, and reaching it hides
 * everything and completes the task. isStartGame gates Update, and atSix_SCBGL_Chufa is hidden
 * while a round runs and shown whenever it stops.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class AT_IssueTask_LFTMX_HZ : AT_IssueTask
{
    /// <summary>
    /// Set only by the countdown callback in InitATItem, and cleared by completion, failure and
    /// timeout.
    /// </summary>
    private bool isStartGame = false;
    public GameObject atSix_SCBGL_Chufa;
    [Space(20)]
    public Transform[] pos;
    /// <summary>
    /// Indices that can still pop up. Clicked targets are removed but 6 and 7 never are, so the
    /// pool always holds at least two entries, which the two-element case in Update relies on.
    /// </summary>
    private List<int> clickIndex = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7 };
    private List<int> randomList = new List<int>();
    /// <summary>
    /// Spawn spots used as indices into pos. Values run up to 12, so pos needs at least 13 entries.
    /// The array is shuffled in place each round, so its order carries over between rounds.
    /// </summary>
    int[] randomAry = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };

    /// <summary>
    /// The total is setCount minus two, so setCount 8 with three found reports "3/6". isAutoAdd
    /// shows the count one ahead.
    /// </summary>
    public override string GetTaskCountInfo(bool isAutoAdd = false)
    {
        if (isAutoAdd)
        {
            return (nowCount + 1) + "/" + (setCount - 2);
        }
        return nowCount + "/" + (setCount - 2);
    }

    protected override string GetChatStr()
    {
        if (isShowCount)
        {
            return HCUtils.AddRichColor(nowCount + "/" + (setCount - 2), "8C1111");
        }
        return string.Empty;
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // Indices below 6 are targets; any other index fails the round.
        if (clickItemIndex < 6)
        {
            Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
            ATelements[clickItemIndex].ElementContent.SetBoxState(false);
            AddTaskInfo();
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
            chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
            ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);
            if (isEleShowEffect)
            {
                ATelements[clickItemIndex].ShowEffect();
            }
            // Stops this target from being picked again by RandomList.
            clickIndex.Remove(clickItemIndex);
            // Compares against the same reduced goal that GetTaskCountInfo and GetChatStr display.
            if (nowCount == (setCount - 2) && setCount != 0)
            {
                isStartGame = false;
                HCUtils.Show(atSix_SCBGL_Chufa);
                for (int i = 0; i < ATelements.Count; i++)
                {
                    // Zero scale is how elements are hidden throughout this class.
                    ATelements[i].transform.localScale = Vector3.zero;
                }
                CompleteTask(Vector3.zero);
            }
        }
        else
        {
            isStartGame = false;
            for (int i = 0; i < ATelements.Count; i++)
            {
                ATelements[i].transform.localScale = Vector3.zero;
            }
            HCUtils.Show(atSix_SCBGL_Chufa);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(TaskManualFail, 1808, achievementID);
        }
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        // isStartGame is set only in the callback of the 0.5 countdown window, so nothing pops
        // during the countdown.
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0.5f, () =>
        {
            isStartGame = true;
            HCUtils.Hide(atSix_SCBGL_Chufa);
        });
    }

    /// <summary>
    /// Seconds until the next batch. It starts at 0, so the first batch appears on the first Update
    /// after the countdown.
    /// </summary>
    float timer = 0;
    void Update()
    {
        if (!isStartGame)
        {
            return;
        }
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            return;
        }
        else
        {
            // A new batch comes every 4 seconds, longer than the 2-second show time, so each batch
            // is hidden before the next one appears.
            timer = 4f;
            RandomList();
            // A coin flip: two elements pop, or otherwise three when the pool holds at least
            // three, else two.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                int posRandom1 = randomAry[0];
                int posRandom2 = randomAry[1];

                int eleRandom1 = randomList[0];
                int eleRandom2 = randomList[1];

                // The element starts 0.13 below the spot at half scale. The tween's first callback
                // raises it by 0.13 over 0.2 seconds, and its end callback hides it with zero
                // scale after two seconds.
                ATelements[eleRandom1].transform.position = new Vector3(pos[posRandom1].position.x, pos[posRandom1].position.y - 0.13f, 0);
                ATelements[eleRandom1].transform.localScale = Vector3.one * 0.5f;
                HCUtils.TimeTween(2.0f, () =>
                {
                    ATelements[eleRandom1].transform.DOBlendableLocalMoveBy(new Vector3(0, 0.13f, 0), 0.2f);
                }, () =>
                {
                    ATelements[eleRandom1].transform.localScale = Vector3.zero;
                });

                ATelements[eleRandom2].transform.position = new Vector3(pos[posRandom2].position.x, pos[posRandom2].position.y - 0.13f, 0);
                ATelements[eleRandom2].transform.localScale = Vector3.one * 0.5f;
                HCUtils.TimeTween(2.0f, () =>
                {
                    ATelements[eleRandom2].transform.DOBlendableLocalMoveBy(new Vector3(0, 0.13f, 0), 0.2f);
                }, () =>
                {
                    ATelements[eleRandom2].transform.localScale = Vector3.zero;
                });

            }
            else
            {
                // The pool shrinks as targets are clicked, so three are taken only when it still
                // has that many.
                if (randomList.Count >= 3)
                {
                    int posRandom1 = randomAry[0];
                    int posRandom2 = randomAry[1];
                    int posRandom3 = randomAry[2];

                    int eleRandom1 = randomList[0];
                    int eleRandom2 = randomList[1];
                    int eleRandom3 = randomList[2];

                    ATelements[eleRandom1].transform.position = new Vector3(pos[posRandom1].position.x, pos[posRandom1].position.y - 0.13f, 0);
                    ATelements[eleRandom1].transform.localScale = Vector3.one * 0.5f;
                    HCUtils.TimeTween(2.0f, () =>
                    {
                        ATelements[eleRandom1].transform.DOBlendableLocalMoveBy(new Vector3(0, 0.13f, 0), 0.2f);
                    }, () =>
                    {
                        ATelements[eleRandom1].transform.localScale = Vector3.zero;
                    });

                    ATelements[eleRandom2].transform.position = new Vector3(pos[posRandom2].position.x, pos[posRandom2].position.y - 0.13f, 0);
                    ATelements[eleRandom2].transform.localScale = Vector3.one * 0.5f;
                    HCUtils.TimeTween(2.0f, () =>
                    {
                        ATelements[eleRandom2].transform.DOBlendableLocalMoveBy(new Vector3(0, 0.13f, 0), 0.2f);
                    }, () =>
                    {
                        ATelements[eleRandom2].transform.localScale = Vector3.zero;
                    });

                    ATelements[eleRandom3].transform.position = new Vector3(pos[posRandom3].position.x, pos[posRandom3].position.y - 0.13f, 0);
                    ATelements[eleRandom3].transform.localScale = Vector3.one * 0.5f;
                    HCUtils.TimeTween(2.0f, () =>
                    {
                        ATelements[eleRandom3].transform.DOBlendableLocalMoveBy(new Vector3(0, 0.13f, 0), 0.2f);
                    }, () =>
                    {
                        ATelements[eleRandom3].transform.localScale = Vector3.zero;
                    });

                }
                else
                {
                    int posRandom1 = randomAry[0];
                    int posRandom2 = randomAry[1];

                    int eleRandom1 = randomList[0];
                    int eleRandom2 = randomList[1];

                    ATelements[eleRandom1].transform.position = new Vector3(pos[posRandom1].position.x, pos[posRandom1].position.y - 0.13f, 0);
                    ATelements[eleRandom1].transform.localScale = Vector3.one * 0.5f;
                    HCUtils.TimeTween(2.0f, () =>
                    {
                        ATelements[eleRandom1].transform.DOBlendableLocalMoveBy(new Vector3(0, 0.13f, 0), 0.2f);
                    }, () =>
                    {
                        ATelements[eleRandom1].transform.localScale = Vector3.zero;
                    });

                    ATelements[eleRandom2].transform.position = new Vector3(pos[posRandom2].position.x, pos[posRandom2].position.y - 0.13f, 0);
                    ATelements[eleRandom2].transform.localScale = Vector3.one * 0.5f;
                    HCUtils.TimeTween(2.0f, () =>
                    {
                        ATelements[eleRandom2].transform.DOBlendableLocalMoveBy(new Vector3(0, 0.13f, 0), 0.2f);
                    }, () =>
                    {
                        ATelements[eleRandom2].transform.localScale = Vector3.zero;
                    });
                }
            }
        }
    }

    /// <summary>
    /// Copies the pool into randomList and shuffles both it and randomAry by swapping each position
    /// with a random one. Entries 0, 1 and 2 of each therefore give distinct random elements and
    /// spots.
    /// </summary>
    void RandomList()
    {
        if (randomList.Count != 0)
        {
            randomList.Clear();
        }
        for (int i = 0; i < clickIndex.Count; i++)
        {
            randomList.Add(clickIndex[i]);
        }
        for (int i = 0; i < randomList.Count; i++)
        {
            int ui = Random.Range(0, randomList.Count);
            var a = randomList[ui];
            randomList[ui] = randomList[i];
            randomList[i] = a;
        }

        for (int i = 0; i < randomAry.Length; i++)
        {
            int ui = Random.Range(0, randomAry.Length);
            var a = randomAry[ui];
            randomAry[ui] = randomAry[i];
            randomAry[i] = a;
        }
    }

    /// <summary>
    /// Stops spawning, hides all elements and shows atSix_SCBGL_Chufa again, as the completion and
    /// failure paths do.
    /// </summary>
    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        isStartGame = false;
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].transform.localScale = Vector3.zero;
        }
        HCUtils.Show(atSix_SCBGL_Chufa);
    }
}
