/*
 * Runs a scripted scene inside a panel. TriggerGame arms nishu, whose click opens the first
 * sub-window, and NextCompleteFirstTask opens the second after a fanwei line.
 * NextCompleteSecondTask starts an alternating liudehua/fanwei dialogue, then a money click, a
 * three-line exchange, a step where every element in allPeopel must be clicked, and a final
 * exchange that completes the task on police. Each chat bubble is taken from the pool and returned
 * in its own finish callback, which starts the next step. Sub-windows turn off the other clicks
 * until CloseTC. TaskFail offers a retry through InitData.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using QHierarchyNullable;

public class TC_Game3_WZJQ_LS : BaseGamePanel
{
    /// <summary>
    /// These inline lines are replaced by config text in InitPanel. Both arrays are read in turn
    /// through liudehua_chat_idx and fanwei_chat_idx.
    /// </summary>
    private string[] liudehua_chats = new string[]
    {
        "报告打劫的，没有IQ卡",
        "我有IQ，你没有",
        "给你，你也用不了",
        "没有密码，IQ是智商",
        "智商是脑子",
        "我说你缺心眼",
        "钱！孝敬我爹的！",
        "我放起来了已经，你别找了"
    };
    private string[] fanwei_chats = new string[]
    {
        "怎么没有",
        "把你的给我，我不就有了吗？",
        "把密码给我，我就能用",
        "智商是什么东西，拿来",
        "你咒我没脑子！",
        "把你的钱交出来",
        "钱给我！",
        "小子交出来！"
    };


    public AT_TriggerElement_LS fanwei;
    public AT_TriggerElement_LS police;
    public AT_TaskItem_LS nishu;
    public AT_TaskItem_LS liudehua;
    public AT_TaskItem_LS jiefei2;

    public Button money;

    public Transform items;
    public Transform skip_btn;
    public Transform tc_bg;

    public Transform[] tcs;

    /// <summary>
    /// Set by TriggerGame. Later steps end chats, complete or fail the task through it, so
    /// TriggerGame must run first.
    /// </summary>
    private AT_Issue_WuZeiJinQi taskComp;

    [HideInInspector]
    public bool isCanCloseWindow = true;

    private int liudehua_chat_idx = 0;
    private int fanwei_chat_idx = 0;

    /// <summary>
    /// Counts laugh-step clicks on every allPeopel element except the last.
    /// </summary>
    private int clickTotalTimes = 0;

    public ChatElement[] allPeopel;

    public override void InitPanel()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;

        // Text ids are read as ranges, so the dialogue length follows the config arrays, not the
        // inline defaults.
        liudehua_chats = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1714, 1721).str;
        fanwei_chats = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1722, 1729).str;

        for (int i = 0; i < tcs.Length; i++)
        {
            tcs[i].GetComponent<Game3_TC_LS>().InitTC(this);
        }
    }

    /// <summary>
    /// Retry path from TaskFail. It re-inits the sub-windows, shows the task chat again and re-arms
    /// nishu.
    /// </summary>
    private void InitData()
    {
        for (int i = 0; i < tcs.Length; i++)
        {
            tcs[i].GetComponent<Game3_TC_LS>().InitTC(this);
        }
        taskComp.ShowChat();
        fanwei.ElementContent.SetClickState(false);
        NextGoClickNishu();
    }

    public void TriggerGame(AT_Issue_WuZeiJinQi comp)
    {
        taskComp = comp;
        fanwei.HideMark();
        fanwei.ElementContent.SetClickState(false);
        NextGoClickNishu();
    }

    private void NextGoClickNishu()
    {
        // Child 1 of nishu stays shown until nishu is clicked.
        HCUtils.Show(nishu.transform.GetChild(1));
        nishu.ElementContent.SetBoxState(true);
        nishu.ElementContent.SetL_ClickAction(() => 
        {
            taskComp.ChatEnd();
            HCUtils.Hide(nishu.transform.GetChild(1));
            OpenTC(0);
        });
    }

    public void NextCompleteFirstTask()
    {
        // After this fanwei line, the finish callback pools the bubble and opens sub-window 1.
        NormalChatModel chat2 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        chat2.chatStrDuringTime = 3;
        chat2.ShowChat(fanwei.ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1730).str, (model) =>
        {
            model.InPool();
            OpenTC(1);
        }, null, 1);
    }

    public void NextCompleteSecondTask()
    {
        // Turns off liudehua's click box before the alternating dialogue begins.
        liudehua.ElementContent.SetBoxState(false);
        LiuDeHuaChat();
    }

    public void LiuDeHuaChat()
    {
        NormalChatModel chat2 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        chat2.chatStrDuringTime = 2;
        chat2.ShowChat(liudehua.ChatPos.position, liudehua_chats[liudehua_chat_idx], (model) =>
        {
            model.InPool();
            // Each callback starts the other speaker's line before raising its own index, so lines
            // run L0, F0, L1, F1 and so on. With eight lines each, the callback after F7 sees
            // liudehua_chat_idx at 8 and takes FanWeiChat's else branch.
            if (fanwei_chat_idx < fanwei_chats.Length)
            {
                FanWeiChat();
                liudehua_chat_idx++;
            }
        });
    }

    private void FanWeiChat()
    {
        NormalChatModel chat1 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        chat1.chatStrDuringTime = 2;
        chat1.ShowChat(fanwei.ChatPos.position, fanwei_chats[fanwei_chat_idx],(model)=> 
        {
            model.InPool();
            if (liudehua_chat_idx < liudehua_chats.Length)
            {
                LiuDeHuaChat();
                fanwei_chat_idx++;
            }
            else
            {
                // When the dialogue is over, jiefei2's child 1 is shown and the script waits for a
                // click on money.
                HCUtils.Show(jiefei2.transform.GetChild(1));

                money.onClick.AddListener(() => 
                {
                    HCUtils.Hide(jiefei2.transform.GetChild(1));
                    HCUtils.Hide(money.transform);

                    FanWeiThirdChat();
                });
            }
        });
    }

    private void FanWeiThirdChat()
    {
        // Three chained lines from fanwei, liudehua and jiefei2, each started in the previous
        // bubble's finish callback, followed by the laugh step.
        NormalChatModel chat3 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        chat3.chatStrDuringTime = 2;
        chat3.ShowChat(fanwei.ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1731).str, (model) =>
        {
            model.InPool();
            NormalChatModel chat4 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
            chat4.chatStrDuringTime = 2;
            chat4.ShowChat(liudehua.ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1732).str, (m) => 
            {
                m.InPool();
                NormalChatModel chat5 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
                chat5.chatStrDuringTime = 2;
                chat5.ShowChat(jiefei2.ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1733).str, (m2) =>
                {
                    m2.InPool();
                    AllPeopelLaugh();
                });

            });
        });
    }

    private void AllPeopelLaugh()
    {
        // Every allPeopel element gets a laugh bubble with a very long duration (9999) and an
        // enabled click box.
        for (int i = allPeopel.Length - 1; i >=0 ; i--)
        {
            NormalChatModel normalChat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
            normalChat.chatStrDuringTime = 9999;
            normalChat.ShowChat(allPeopel[i].ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1734).str, (m) => 
            {
                // Restores the 2-second duration before pooling so the long value does not stay on
                // the reused model.
                normalChat.chatStrDuringTime = 2;
                m.InPool();
            });

            // Copies i so each click action keeps its own index.
            int clickIdx = i;
            allPeopel[i].ElementContent.SetBoxState(true);
            allPeopel[i].ElementContent.SetL_ClickAction(() => 
            {
                // The last element continues only after all others are clicked. With four
                // elements, clickTotalTimes must reach 3 before element 3 pools its bubble and
                // starts FanWeiChat2. Earlier clicks on it do nothing.
                if (clickIdx == allPeopel.Length - 1)
                {
                    if(clickTotalTimes == allPeopel.Length - 1)
                    {
                        normalChat.chatStrDuringTime = 2;
                        normalChat.InPool();

                        FanWeiChat2();
                        allPeopel[clickIdx].ElementContent.SetBoxState(false);
                    }
                }
                else
                {
                    // Any other element adds one to the count, drops its bubble and turns its
                    // click box off.
                    clickTotalTimes++;
                    normalChat.chatStrDuringTime = 2;
                    normalChat.InPool();
                    allPeopel[clickIdx].ElementContent.SetBoxState(false);
                }
            });
        }
    }

    private void FanWeiChat2()
    {
        // Five chained lines alternating fanwei, police, fanwei, jiefei2 and fanwei. The police
        // line uses police.chatOffset.
        NormalChatModel chat1 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        chat1.chatStrDuringTime = 2;
        chat1.ShowChat(fanwei.ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1735).str, (model) =>
        {
            model.InPool();
            NormalChatModel chat22 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
            chat22.chatStrDuringTime = 2;
            chat22.ShowChat(police.ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1736).str, (m22) =>
            {
                m22.InPool();
                NormalChatModel chat33 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
                chat33.chatStrDuringTime = 2;
                chat33.ShowChat(fanwei.ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1737).str, (m33) =>
                {
                    m33.InPool();
                    NormalChatModel chat44 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
                    chat44.chatStrDuringTime = 2;
                    chat44.ShowChat(jiefei2.ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1738).str, (m44) =>
                    {
                        m44.InPool();
                        NormalChatModel chat11 = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
                        chat11.chatStrDuringTime = 2;
                        chat11.ShowChat(fanwei.ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1739).str, (m11) =>
                        {
                            m11.InPool();

                            // Points triggerEle at police before completing the task, then shows
                            // the reward panel on police.
                            taskComp.triggerEle = police;
                            taskComp.CompleteTask(Vector3.zero);
                            police.ShowRewardPanel(taskComp);

                            isCanCloseWindow = false;
                        });

                    });

                });

            }, null, 0, police.chatOffset);
        });
    }

    private void OpenTC(int win_idx)
    {
        var tc = tcs[win_idx].GetComponent<Game3_TC_LS>();
        // An already open sub-window is left alone. Otherwise the shared background is shown, and
        // all item clicks and the close button stay off until CloseTC.
        if (!tc.isOpened)
        {
            HCUtils.Show(tc_bg);
            tc.OpenWindow();
            ContorlAllAction(false);
        }
    }

    public void CloseTC()
    {
        HCUtils.Hide(tc_bg);
        ContorlAllAction(true);
    }

    private void ContorlAllAction(bool isOpen)
    {
        for (int i = 0; i < items.childCount; i++)
        {
            // A child without a ChatElement gets null from GetComponent, so the access throws. The
            // catch logs it and the loop still updates the other children.
            try
            {
                var item = items.GetChild(i).GetComponent<ChatElement>();
                item.ElementContent.SetBoxState(isOpen);
            }
            catch
            {
                Debug.LogError("未找到ChatElement!");
            }
        }
        // obj_Close follows the same state, so the panel cannot be closed while a sub-window is
        // open.
        obj_Close.SetActive(isOpen);
    }

    public void TaskFail()
    {
        // Opens the fail panel first. From its callback, the retry panel either restarts through
        // InitData or fails the task through taskComp.TaskManualFail.
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(()=> 
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
            {
                InitData();
            }, () => 
            {
                taskComp.TaskManualFail();
            },1740);
        },1741);
    }

    public override void CloseWindow()
    {
        // Ignored once the task has completed, since FanWeiChat2 clears isCanCloseWindow.
        if (!isCanCloseWindow)
            return;
        base.CloseWindow();
    }
}
