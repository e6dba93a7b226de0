/*
 * Runs a staged task driven by progressCount, a separate counter that takes the place of the base
 * counter in AddTaskInfo and GetTaskCountInfo. After the trigger is accepted, later trigger clicks
 * play a stage voice line, and the first of them reveals audioSign and the elementContent button.
 * Two presses of that button (MakeCornflour) unlock items 0 and 1 and hook up both chatElements.
 * Picking item 0 or 1 and then clicking a chat element counts one step, and reaching 2 unlocks
 * items 2–7. Reaching 8 unlocks item 8, and the task completes when progressCount equals setCount.
 * isChatAni is held for each voice clip's length so trigger clicks wait for it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_TYQP_NX : AT_IssueTask
{
    /// <summary>
    /// Makes the tips window, audioSign and elementContent appear only on the first trigger click
    /// after the task has been triggered.
    /// </summary>
    private bool isOnlyOne = true;
    #region Override FN
    [Space(20)]
    public ChatElement[] chatElements;

    public GameObject audioSign;

    /// <summary>
    /// Total steps across all stages: 0–1 for the two chat deliveries, 2–7 for items 2–7, 8 and
    /// above for item 8.
    /// </summary>
    int progressCount;

    /// <summary>
    /// The item 0 or 1 currently held for delivery, or -1 when none is held.
    /// </summary>
    private int currentCornIndex = -1;

    public GameObject[] mo;
    public GameObject yumimian;
    public GameObject[] tong_empty;
    public ElementContent elementContent;
    /// <summary>
    /// Counts presses of elementContent. PlayAudio reads it to stay on the first voice line until
    /// the second press.
    /// </summary>
    int clickCount_corn;
    void Start()
    {
        elementContent.AddL_ClickAction(() =>
        {
            MakeCornflour();
        });
    }
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;
        // Stays set until PlayAudio's or ShowChat's callback clears it, so clicks made during a
        // clip are ignored.
        isChatAni = true;
        //没有触发
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                //显示AT
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, true, chatOffset);

            }//背包满了
            else
            {
                FailToCLick();
            }
        }//已经触发
        else
        {
            //播放语音
            PlayAudio();

            if (isOnlyOne)
            {
                isOnlyOne = false;
                MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(1615, true);
                Show(audioSign);
                Show(elementContent.gameObject);
            }
        }
    }

    /// <summary>
    /// Picks the voice line for the current stage and locks trigger clicks for a fixed time per
    /// clip. Before two button presses it plays chat1 (2.23 s). At progress 0–1 it plays chat2
    /// (6.27 s), at 2–7 chat3 (2.75 s), and from 8 on chat4 (3.344 s).
    /// </summary>
    void PlayAudio()
    {
        if (clickCount_corn < 2)
        {
            HCUtils.TimeTween(2.23f, null, () =>
            {
                isChatAni = false;
            });
            MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("landladyChat1");
            return;
        }
        if (progressCount < 2)
        {
            HCUtils.TimeTween(6.27f, null, () =>
            {
                isChatAni = false;
            });
            MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("landladyChat2");
            return;
        }
        if (progressCount < 8)
        {
            HCUtils.TimeTween(2.75f, null, () =>
            {
                isChatAni = false;
            });
            MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("landladyChat3");
            return;
        }
        HCUtils.TimeTween(3.344f, null, () =>
        {
            isChatAni = false;
        });
        MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("landladyChat4");
    }

    /// <summary>
    /// Doesn't call base. It enables only items 0 and 1, and MakeCornflour calls it on the second
    /// press rather than on trigger.
    /// </summary>
    protected override void InitATItem()
    {
        for (int i = 0; i < 2; i++)
        {

            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);

            ATelements[i].InitControlAndID<AT_IssueTask_TYQP_NX>(this);
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(temp); });

        }
    }
    /// <summary>
    /// Enables items 2–7. It is called once progressCount reaches 2.
    /// </summary>
    void InitATItem1()
    {
        for (int i = 2; i < 8; i++)
        {

            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);

            ATelements[i].InitControlAndID<AT_IssueTask_TYQP_NX>(this);
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(temp); });
        }
    }
    /// <summary>
    /// Enables only item 8. It is called once progressCount reaches 8.
    /// </summary>
    void InitATItem2()
    {
        for (int i = 8; i < 9; i++)
        {

            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);

            ATelements[i].InitControlAndID<AT_IssueTask_TYQP_NX>(this);
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(temp); });
        }
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        Hide(audioSign);
    }
    /// <summary>
    /// Replaces the base count entirely: it advances progressCount, and completion fires here as
    /// soon as it equals setCount.
    /// </summary>
    public override void AddTaskInfo()
    {
        progressCount++;
        if (progressCount == setCount)
            CompleteTask(Vector3.zero);
    }
    /// <summary>
    /// Shows progress within the current stage. For example, progressCount 5 gives (5-2)/6 = "3/6",
    /// and 8 gives "0/1". isAutoAdd still reads the base nowCount.
    /// </summary>
    public override string GetTaskCountInfo(bool isAutoAdd = false)
    {
        if (isAutoAdd)
            return (nowCount + 1).ToString() + "/" + setCount.ToString();
        if (progressCount < 2)
            return progressCount.ToString() + "/" + 2.ToString();
        if (progressCount < 8)
            return (progressCount - 2).ToString() + "/" + 6.ToString();
        return (progressCount - 8).ToString() + "/" + 1.ToString();
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // Items 0 and 1 are only selected here, not counted. Selecting one enlarges it to scale 1
        // and disables its box, and the previous choice is set back to 0.8 and made clickable
        // again.
        if (clickItemIndex <= 1)
        {
            if (currentCornIndex != -1)
            {

                ATelements[currentCornIndex].ElementContent.SetBoxState(true);
                ATelements[currentCornIndex].transform.localScale = Vector3.one * 0.8f;
                ATelements[clickItemIndex].ElementContent.SetBoxState(false);
                ATelements[clickItemIndex].transform.localScale = Vector3.one;
                currentCornIndex = clickItemIndex;
            }
            else
            {
                ATelements[clickItemIndex].ElementContent.SetBoxState(false);
                ATelements[clickItemIndex].transform.localScale = Vector3.one;
                currentCornIndex = clickItemIndex;
            }

        }
        else if (clickItemIndex >= 2 && clickItemIndex < 9)
        {
            Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
            ATelements[clickItemIndex].ElementContent.SetBoxState(false);
            AddTaskInfo();
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
            chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
            ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);
            if (isEleShowEffect)
                ATelements[clickItemIndex].ShowEffect();

            // The eighth step (the sixth of items 2–7) opens the final stage, with item 8 and the
            // chat4 line.
            if (progressCount == 8)
            {
                InitATItem2();
                HCUtils.TimeTween(3.344f, () => { isChatAni = true; }, () =>
                {
                    isChatAni = false;
                });
                MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("landladyChat4");
            }
        }
        else
        {
            Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
            ATelements[clickItemIndex].ElementContent.SetBoxState(false);
            AddTaskInfo();
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
            chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
            // Item 8 rises, then flies back to the trigger element's position.
            ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, true, () => { ATelements[clickItemIndex].TaskMoveDown(triggerEle.transform.position); });
            if (isEleShowEffect)
                ATelements[clickItemIndex].ShowEffect();

        }
    }
    /// <summary>
    /// The first press swaps mo[0] for mo[1], flashes yumimian for 0.3 s, then moves item 0 to a
    /// fixed spot at scale 0.8. The second press unlocks items 0 and 1, plays chat2, replays the
    /// animation for item 1, and adds the delivery handlers. Later presses do nothing.
    /// </summary>
    void MakeCornflour()
    {
        clickCount_corn++;
        if(clickCount_corn == 1)
        {
            // Box disabled during the 0.3 s animation so a second press can't overlap it, then
            // re-enabled in the callback.
            elementContent.SetBoxState(false);
            Hide(mo[0]);
            Show(mo[1]);
            Show(yumimian);
            HCUtils.TimeTween(0.3f, null, () =>
            {
                Hide(yumimian);
                Hide(tong_empty[0]);
                ATelements[0].transform.localScale = Vector3.one * 0.8f;
                elementContent.SetBoxState(true);
                ATelements[0].transform.position = new Vector3(-0.499f, 1.588f, 0);
                Show(tong_empty[1]);
            });
        }
        else if(clickCount_corn == 2)
        {
            InitATItem();
            HCUtils.TimeTween(6.27f, () =>
            {
                isChatAni = true;
            }, () =>
            {
                isChatAni = false;
            });
            MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("landladyChat2");
            elementContent.SetBoxState(false);
            Hide(mo[1]);
            Show(mo[0]);
            HCUtils.TimeTween(0.2f, null, () =>
            {
                Hide(mo[0]);
                Show(mo[1]);
                Show(yumimian);
                HCUtils.TimeTween(0.3f, null, () =>
                {
                    Hide(yumimian);
                    Hide(tong_empty[1]);
                    ATelements[1].transform.localScale = Vector3.one * 0.8f;
                    // Delivery handler. It does nothing unless item 0 or 1 is held. Otherwise it
                    // counts a step, drops the held item 0.3 units below this chat element at
                    // sorting order 22, and clears the selection.
                    chatElements[0].ElementContent.AddL_ClickAction(() =>
                    {
                        if (currentCornIndex != -1)
                        {
                            AddTaskInfo();
                            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
                            Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
                            ATelements[currentCornIndex].ElementContent.SprteR.sortingOrder = 22;
                            ATelements[currentCornIndex].transform.position = new Vector3(chatElements[0].transform.position.x, chatElements[0].transform.position.y - 0.3f, 0);
                            currentCornIndex = -1;
                            // The second delivery starts stage two: items 2–7 become clickable
                            // with tip effects, and the level tips open for achievementID.
                            if (progressCount == 2)
                            {
                                InitATItem1();
                                HCUtils.TimeTween(2.75f, () => { isChatAni = true; }, () =>
                                {
                                    isChatAni = false;
                                });
                                MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("landladyChat3");

                                for (int i = 2; i < 8; i++)
                                {
                                    ATelements[i].isShowTipsEffect = true;
                                }
                                MonoSingleton<LevelCommonEffectMgr>.Instance.GetSouInfoTC_LevelTC().OpenTips(achievementID);
                            }


                        }

                    });
                    // Same delivery logic as for chatElements[0], with the item placed below
                    // chatElements[1].
                    chatElements[1].ElementContent.AddL_ClickAction(() =>
                    {
                        if (currentCornIndex != -1)
                        {
                            AddTaskInfo();
                            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
                            Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
                            ATelements[currentCornIndex].ElementContent.SprteR.sortingOrder = 22;
                            ATelements[currentCornIndex].transform.position = new Vector3(chatElements[1].transform.position.x, chatElements[1].transform.position.y - 0.3f, 0);
                            currentCornIndex = -1;

                            if (progressCount == 2)
                            {
                                InitATItem1();
                                HCUtils.TimeTween(2.75f, () => { isChatAni = true; }, () =>
                                {
                                    isChatAni = false;
                                });
                                MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("landladyChat3");

                                for (int i = 2; i < 8; i++)
                                {
                                    ATelements[i].isShowTipsEffect = true;
                                }
                                MonoSingleton<LevelCommonEffectMgr>.Instance.GetSouInfoTC_LevelTC().OpenTips(achievementID);
                            }


                        }
                    });
                });
            });
        }


    }
    #endregion
    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        chatElements[0].Init_Chat(false,"");
        chatElements[1].Init_Chat(false, "");
        // Disabled so the button can't start MakeCornflour again after timeout. audioSign is
        // hidden only if the first post-trigger click had shown it.
        elementContent.SetBoxState(false);
        if (audioSign.activeSelf == true)
            Hide(audioSign);
    }
}
