/*
 * Runs a task in which one found item flies to a fixed spot and then starts a long voice line with
 * a tips window and lowered background music. Start hides the extra clickable elementContent,
 * which opens game panel 1, until InitATItem shows it. Start also saves chatElement's text so
 * CompleteTask and TaskTimeOut can put it back. After the item is found, clicking the trigger
 * again replays the voice line, but only while none is already playing; isFind and isInAudio hold
 * that state.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_DJJ_HZ : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent;
    public ChatElement chatElement;
    string startChatStr;
    public Transform pos;
    public TC_Game1_DJJ_HZ tC_Game1_DJJ_HZ;

    private bool isFind = false;
    private bool isInAudio = false;

    void Start()
    {
        // Hidden here and shown only in InitATItem, so the panel cannot be opened before the task
        // is triggered.
        HCUtils.Hide(elementContent.gameObject);
        elementContent.AddL_ClickAction(()=> {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
        });
        startChatStr = chatElement.chatStr;
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        HCUtils.Show(elementContent.gameObject);
    }

    bool isOnlyOne = true;
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        // The rest of the find sequence runs only after the item reaches pos.
        ATelements[clickItemIndex].TaskMoveUp(pos.position, true, () =>
        {
            // An alpha of 0.003921569 is 1/255, which leaves the sprite nearly invisible while its
            // object stays active and still shows its chat.
            ATelements[clickItemIndex].ElementContent.SprteR.color = new Color(255, 255, 255, 0.003921569f);
            ATelements[clickItemIndex].Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1805).Item1);

            isFind = true;
            chatModel.EndChat();
            // Matches the 12.852-second tween below that marks the end of the voice line.
            chatModel.chatStrDuringTime = 12.852f;

            triggerChatStr = MonoSingleton<CFGMananger>.Instance.GetDynamicText(1806).Item1;
            chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);

            isInAudio = true;
            MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(1807, true);
            // Background music is lowered for the voice line and restored by the tween's end
            // callback.
            Singleton<AudioSourceManager>.Instance.ReduceBGMusicVolume(0.3f);
            MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("DJJ");
            // isInAudio stays true for these 12.852 seconds, which blocks the replay branch in
            // ClickTriggerEle.
            HCUtils.TimeTween(12.852f, null, () =>
            {
                isInAudio = false;
                Singleton<AudioSourceManager>.Instance.ResumeBGMusicVolume();
            });
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
        });
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, true, chatOffset);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            // Replays the same line, tips window and music dip as the find sequence. Before the
            // item is found, or while the line is playing, the click only re-shows the chat.
            if (isFind && !isInAudio)
            {
                triggerChatStr = MonoSingleton<CFGMananger>.Instance.GetDynamicText(1806).Item1;
                chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);

                isInAudio = true;
                MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(1807, true);
                Singleton<AudioSourceManager>.Instance.ReduceBGMusicVolume(0.3f);
                MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("DJJ");
                HCUtils.TimeTween(12.852f, null, () =>
                {
                    isInAudio = false;
                    Singleton<AudioSourceManager>.Instance.ResumeBGMusicVolume();
                });
            }
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }

    /// <summary>
    /// Replaces the base completion. isTaskEnd makes it run once; it reports to CollectBox, closes
    /// the chat, hides elementContent and restores chatElement's starting text.
    /// </summary>
    public override void CompleteTask(Vector3 completePos)
    {
        if (!isTaskEnd)
        {
            isTaskEnd = true;
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.FinishTask(achievementID);
            if (chatModel != null)
            {
                chatModel.EndChat();
            }
            triggerEle.TaskEnd(true, "下次再来帮我把！");
            HCUtils.Hide(elementContent.gameObject);
            chatElement.Init_Chat(0, true, startChatStr);
        }
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        HCUtils.Hide(elementContent.gameObject);
        // Closes the game panel if it is open, so it does not stay up after time runs out.
        if (tC_Game1_DJJ_HZ.isInOpen)
        {
            tC_Game1_DJJ_HZ.CloseWindow();
        }
        chatElement.Init_Chat(0, true, startChatStr);
    }
}
