/*
 * Runs a three-round picking puzzle. After ClickTriggerEle accepts the task, each call to
 * Y_ClickYanLiao adds an index to clickIndex and shows the sanyuanse or taijitu image that the
 * picks so far select. Round 1 expects the pair {1,2}, round 2 expects {0,2} and round 3 expects
 * all three indices, which completes the task. Reset moves roundNum forward between rounds and
 * clears the picks. A wrong answer goes through GameFail to a retry window; its GameAgain callback
 * rewinds to round 1 and its GameClose callback fails the task.
 */
using System.Collections.Generic;
using UnityEngine;

public class AT_IssueTask_BX_DALSAVEX : AT_IssueTask
{
    [Header("红黄蓝")]
    public ElementContent[] elementContents_youqitong;
    public GameObject[] taijitu;
    public GameObject[] taijitu2;
    public GameObject[] sanyuanse;
    public ElementContent ele_Reset;

    /// <summary>
    /// Chat lines used by index: 0 after round 1, 1 after round 2 and 2 on retry. ClickTriggerEle
    /// replaces the whole array with the result of GetDynamicTextFT(300, 302) when the task is
    /// accepted.
    /// </summary>
    private string[] chatStr = new string[]{
        "啧啧啧，这绿色不好看，换成紫色试试呢？",
        "算了算了，这也不好看，还是用原来的黑色吧！",
        "想来点创新，把这个太极涂成绿色的！"
    };
    /// <summary>
    /// Indices picked in the current round, in the order they were picked. Only Reset and GameAgain
    /// clear the list. Branches in Y_ClickYanLiao test both membership and position, so the order
    /// matters for repeated indices.
    /// </summary>
    private List<int> clickIndex = new List<int>();
    public string failString;
    private bool isInRoundOneOver;
    /// <summary>
    /// Current round, counted from 1. Reset increments it and GameAgain sets it back to 1. From
    /// round 3 on, two picks trigger neither a pass nor a fail, so a third pick reaches the
    /// three-pick branch.
    /// </summary>
    private int roundNum = 1;

    private void Start()
    {
        // 成就收集完成 直接加载最后一张底图
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() => {
            bool[] atAchieve = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo();
            if (atAchieve[11]) {
                HCUtils.Show(taijitu[3]);
            }
        });

        // Until the task is accepted, the reset button is hidden and every youqitong box is off.
        // ClickTriggerEle turns the boxes on.
        HCUtils.Hide(ele_Reset.gameObject);
        for (int i = 0; i < elementContents_youqitong.Length; i++)
        {
            elementContents_youqitong[i].SetBoxState(false);
        }

        // The reset button starts the next round through Reset. It is only shown after a correct
        // pair in round 1 or round 2.
        ele_Reset.AddL_ClickAction(() => {
            Reset();
        });
    }

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks re-entry while a chat animation plays. The ShowChat and ReShowChat
        // callbacks below clear it.
        if (isChatAni)
        {
            return;
        }

        isChatAni = true;

        if (!isTaskTrigger)
        {
            // CollectBox.ClickATTask decides whether the task can be taken. On success, the chat
            // and fail texts are loaded from config before TriggerTask, and the youqitong boxes
            // are switched on last so picking can begin.
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                chatStr = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(300, 302).Item1;
                failString = MonoSingleton<CFGMananger>.Instance.GetDynamicText(304).Item1; 
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                });

                for (int i = 0; i < elementContents_youqitong.Length; i++)
                {
                    elementContents_youqitong[i].SetBoxState(true);
                }

            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            // Once the task is accepted, further clicks only replay the current chat.
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    public void Z_ClickYouQiTong(int index)
    {
        // Switches off the box at index. Reset and GameAgain switch every box back on.
        elementContents_youqitong[index].SetBoxState(false);
    }

    public void Y_ClickYanLiao(int index)
    {
        // Only counts 1, 2 and 3 have branches. A fourth pick before Reset or GameAgain is
        // recorded but changes nothing on screen.
        clickIndex.Add(index);
        if (clickIndex.Count == 1)
        {
            HCUtils.Show(sanyuanse[index]);
        }
        else if (clickIndex.Count == 2)
        {
            // The first pick's image is hidden so the pair result replaces it. For a repeated
            // index such as [1,1], it is hidden here and shown again by the matching same-index
            // branch below.
            if (sanyuanse.Length > 0)
            {
                HCUtils.Hide(sanyuanse[clickIndex[0]]);
            }

            // Distinct pairs map to one taijitu image in either order: {0,1} shows taijitu[2],
            // {0,2} shows taijitu[1] and {1,2} shows taijitu[0].
            if (clickIndex.Contains(0) && clickIndex.Contains(1))
            {
                HCUtils.Show(taijitu[2]);

            }
            else if (clickIndex.Contains(0) && clickIndex.Contains(2))
            {
                HCUtils.Show(taijitu[1]);

            }
            else if (clickIndex.Contains(1) && clickIndex.Contains(2))
            {
                HCUtils.Show(taijitu[0]);
            }
            else if (clickIndex[0] == 0 && clickIndex[1] == 0)
            {
                HCUtils.Show(sanyuanse[0]);
            }
            else if (clickIndex[0] == 1 && clickIndex[1] == 1)
            {
                HCUtils.Show(sanyuanse[1]);
            }
            else if (clickIndex[0] == 2 && clickIndex[1] == 2)
            {
                HCUtils.Show(sanyuanse[2]);
            }

            // Rounds 1 and 2 end on the second pick: every box is switched off, then the pair is
            // judged. Round 1 accepts only {1,2}. For example, picks [2,1] show taijitu[0], reveal
            // the reset button and play chatStr[0]; any other pair calls GameFail.
            if (roundNum==1)
            {
                for (int i = 0; i < elementContents_youqitong.Length; i++)
                {
                    elementContents_youqitong[i].SetBoxState(false);
                }

                if (clickIndex.Contains(1) && clickIndex.Contains(2))
                {
                    HCUtils.Show(ele_Reset.gameObject);
                    isInRoundOneOver = true;
                    chatModel.ShowChat(triggerEle.ChatPos.position, chatStr[0], GetChatStr(), () =>
                    {
                        isChatAni = false;
                    });
                }
                else
                {
                    GameFail();
                }
            }
            else if (roundNum==2)
            {
                for (int i = 0; i < elementContents_youqitong.Length; i++)
                {
                    elementContents_youqitong[i].SetBoxState(false);
                }

                // Round 2 accepts only {0,2}. For example, [0,2] shows taijitu[1], reveals the
                // reset button and plays chatStr[1].
                if (clickIndex.Contains(0) && clickIndex.Contains(2))
                {
                    HCUtils.Show(ele_Reset.gameObject);
                    isInRoundOneOver = true;
                    chatModel.ShowChat(triggerEle.ChatPos.position, chatStr[1], GetChatStr(), () =>
                    {
                        isChatAni = false;
                    });
                }
                else
                {
                    GameFail();
                }
            }
        }
        else if (clickIndex.Count == 3)
        {
            // Three distinct indices in any order clear every shown taijitu and sanyuanse image,
            // show the final taijitu[3], complete the task and hide the reset button.
            if (clickIndex.Contains(0) && clickIndex.Contains(1) && clickIndex.Contains(2))
            {
                for (int i = 0; i < taijitu.Length; i++)
                {
                    if (taijitu[i].activeSelf)
                    {
                        HCUtils.Hide(taijitu[i]);
                    }
                }

                for (int i = 0; i < sanyuanse.Length; i++)
                {
                    if (sanyuanse[i].activeSelf)
                    {
                        HCUtils.Hide(sanyuanse[i]);
                    }
                }

                HCUtils.Show(taijitu[3]);

                CompleteTask(Vector3.zero);
                HCUtils.Hide(ele_Reset.gameObject);
            }
            else
            {
                // Any other triple fails. The shown images are then replaced by a single taijitu2
                // or sanyuanse image, chosen by which indices occur and by their sum.
                GameFail();

                for (int i = 0; i < taijitu.Length; i++)
                {
                    if (taijitu[i].activeSelf)
                    {
                        HCUtils.Hide(taijitu[i]);
                    }
                }

                for (int i = 0; i < sanyuanse.Length; i++)
                {
                    if (sanyuanse[i].activeSelf)
                    {
                        HCUtils.Hide(sanyuanse[i]);
                    }
                }

                // The sum reveals which index repeats. With only 0 and 1 present, [0,1,0] sums to
                // 1 and shows taijitu2[0], while [1,1,0] sums to 2 and shows taijitu2[1]. With 1
                // and 2, sums 4 and 5 pick taijitu2[4] and taijitu2[5]. With 0 and 2, sums 2 and 4
                // pick taijitu2[2] and taijitu2[3].
                if (clickIndex.Contains(0) && clickIndex.Contains(1) && !clickIndex.Contains(2) && (clickIndex[0] + clickIndex[1] + clickIndex[2] == 1))
                {
                    HCUtils.Show(taijitu2[0]);

                }
                else if (clickIndex.Contains(0) && clickIndex.Contains(1) && !clickIndex.Contains(2) && (clickIndex[0] + clickIndex[1] + clickIndex[2] == 2))
                {
                    HCUtils.Show(taijitu2[1]);

                }
                else if (clickIndex.Contains(1) && clickIndex.Contains(2) && !clickIndex.Contains(0) && (clickIndex[0] + clickIndex[1] + clickIndex[2] == 4))
                {
                    HCUtils.Show(taijitu2[4]);

                }
                else if (clickIndex.Contains(1) && clickIndex.Contains(2) && !clickIndex.Contains(0) && (clickIndex[0] + clickIndex[1] + clickIndex[2] == 5))
                {
                    HCUtils.Show(taijitu2[5]);

                }
                else if (clickIndex.Contains(0) && clickIndex.Contains(2) && !clickIndex.Contains(1) && (clickIndex[0] + clickIndex[1] + clickIndex[2] == 2))
                {
                    HCUtils.Show(taijitu2[2]);

                }
                else if (clickIndex.Contains(0) && clickIndex.Contains(2) && !clickIndex.Contains(1) && (clickIndex[0] + clickIndex[1] + clickIndex[2] == 4))
                {
                    HCUtils.Show(taijitu2[3]);
                }
                else if (clickIndex.Contains(0) && !clickIndex.Contains(2) && !clickIndex.Contains(1))
                {
                    // A triple of one repeated index, such as [0,0,0], shows that index's
                    // sanyuanse image.
                    HCUtils.Show(sanyuanse[0]);
                }
                else if (clickIndex.Contains(1) && !clickIndex.Contains(2) && !clickIndex.Contains(0))
                {
                    HCUtils.Show(sanyuanse[1]);
                }
                else if (clickIndex.Contains(2) && !clickIndex.Contains(0) && !clickIndex.Contains(1))
                {
                    HCUtils.Show(sanyuanse[2]);
                }
            }
        }
    }

    private void GameFail()
    {
        // Opens the challenge-fail window with failString. When that window's callback runs, the
        // retry window opens with GameAgain and GameClose as its two outcomes, and 303 and
        // achievementID are passed through.
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, GameClose, 303,achievementID);
        },failString, achievementID);
    }


    private void GameClose()
    {
        TaskManualFail();
    }

    private void GameAgain()
    {
        // Restores round 1: plays chatStr[2], switches every box back on, hides all taijitu,
        // taijitu2 and sanyuanse images and the reset button, and empties clickIndex. Hiding
        // taijitu2 matters here because the failed-triple branch can leave one shown.
        chatModel.ShowChat(triggerEle.ChatPos.position, chatStr[2], GetChatStr(), () =>
        {
            isChatAni = false;
        });

        for (int i = 0; i < elementContents_youqitong.Length; i++)
        {
            elementContents_youqitong[i].SetBoxState(true);
        }

        for (int i = 0; i < taijitu.Length; i++)
        {
            HCUtils.Hide(taijitu[i]);
        }

        for (int i = 0; i < taijitu2.Length; i++)
        {
            HCUtils.Hide(taijitu2[i]);
        }

        for (int i = 0; i < sanyuanse.Length; i++)
        {
            HCUtils.Hide(sanyuanse[i]);
        }

        HCUtils.Hide(ele_Reset.gameObject);

        isInRoundOneOver = false;
        roundNum = 1;
        clickIndex.Clear();

    }

    public override void TaskManualFail()
    {
        base.TaskManualFail();
        // After the base failure handling, the reset button is hidden so no further round can be
        // offered from it.
        HCUtils.Hide(ele_Reset.gameObject);
    }

    private void Reset()
    {
        // Starts the next round: roundNum goes from 1 to 2 or from 2 to 3, the boxes come back on,
        // the picks are cleared, and the reset button and any shown taijitu or sanyuanse image are
        // hidden.
        isInRoundOneOver = false;
        roundNum++;
        for (int i = 0; i < elementContents_youqitong.Length; i++)
        {
            elementContents_youqitong[i].SetBoxState(true);
        }

        clickIndex.Clear();
        HCUtils.Hide(ele_Reset.gameObject);

        for (int i = 0; i < taijitu.Length; i++)
        {
            if (taijitu[i].activeSelf)
            {
                HCUtils.Hide(taijitu[i]);
            }
        }

        for (int i = 0; i < sanyuanse.Length; i++)
        {
            if (sanyuanse[i].activeSelf)
            {
                HCUtils.Hide(sanyuanse[i]);
            }
        }
    }
}
