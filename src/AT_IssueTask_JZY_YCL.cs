/*
 * Runs a collect-then-choose task. Eight items are gathered, each advancing a framed picture to
 * its next sprite, and the last one brings up a closing line and two bubbles to choose from.
 * Picking a bubble plays the person's end animation and then either completes the task or opens
 * fail and retry windows, depending on a number drawn in InitTask. GameAgain restores the start
 * sprite and the bubbles for another pick.
 */
using DG.Tweening;
using LTA.Lesson.ChapterGame;
using UnityEngine;

public class AT_IssueTask_JZY_YCL : AT_IssueTask
{
    [Space(20)]
    public Sprite clickBubble;
    public Sprite[] bubble;
    public Sprite startPerson;
    public Sprite endPersonA;
    public Sprite endPersonB;
    public Sprite[] frameSpr;
    private int sprIndex;
    public SpriteRenderer frame;

    public HCUvPlay_Sprite hCUvPlay_Sprite;
    private int tempRand;
    /// <summary>
    /// The two choice bubbles, indexed 0 and 1 by ClickBubble and GameAgain.
    /// </summary>
    public AT_TaskItem[] aT_ClickBubble;
    /// <summary>
    /// Overrides the target to 8 items and draws tempRand from 0 to 5. The frame starts at sprite 0
    /// and each of the eight items advances it, so frameSpr needs at least nine sprites.
    /// </summary>
    public override void InitTask()
    {
        base.InitTask();
        setCount = 8;
        tempRand =Random.Range(0,6);
        frame.sprite = frameSpr[sprIndex++];
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;

        isChatAni = true;

        if (isTaskTrigger == false)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, true, chatOffset);
                InitATItem();
                // Each item is switched on once the task starts.
                for (int i = 0; i < ATelements.Count; i++)
                {
                    ((AT_TaskItem_JZY_YCL)ATelements[i]).IsActive();
                }
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
        if (isEleShowEffect)
            ATelements[clickItemIndex].ShowEffect();
        // Advances the frame each time an item is collected; for example, the fourth item shows
        // sprite 4.
        frame.sprite = frameSpr[sprIndex++];
        // The last item does not complete the task here; it shows the ending line and enables the
        // bubbles only when that chat finishes.
        if (nowCount == setCount && setCount != 0)
        {
            triggerChatStr = MonoSingleton<CFGMananger>.Instance.GetDynamicText(826).Item1;
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.FinishTime(achievementID);
            isShowCount = false;
            chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => {
                isChatAni = false;
                aT_ClickBubble[0].ElementContent.SetBoxState(true);
                aT_ClickBubble[1].ElementContent.SetBoxState(true);
            }, true, chatOffset);
        }
    }

    /// <summary>
    /// Disables both bubbles and every item so no further clicks count, marks the chosen bubble,
    /// then sets the person's end animation. The outcome ignores index: tempRand 3–5 completes the
    /// task, while 0–2 fails and offers a retry.
    /// </summary>
    public void ClickBubble(int index)
    {

        aT_ClickBubble[0].ElementContent.SetBoxState(false);
        aT_ClickBubble[1].ElementContent.SetBoxState(false);
        aT_ClickBubble[index].ElementContent.SprteR.sprite = clickBubble;


        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
        if(tempRand > 2)
        {
            hCUvPlay_Sprite.uvs[1] = endPersonA;
            hCUvPlay_Sprite.endSprite = endPersonA;
            hCUvPlay_Sprite.PlayUv();
            CompleteTask(Vector3.zero);
        }
        else
        {
            hCUvPlay_Sprite.uvs[1] = endPersonB;
            hCUvPlay_Sprite.endSprite = endPersonB;
            hCUvPlay_Sprite.PlayUv();
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, MonoSingleton<CFGMananger>.Instance.GetDynamicText(827).Item1, achievementID);
            }, MonoSingleton<CFGMananger>.Instance.GetDynamicText(828).Item1, achievementID);
        }
    }
    /// <summary>
    /// Adds 3 to tempRand, so a retry always lands in 3–8 and the next pick completes the task; for
    /// example, a first draw of 1 becomes 4.
    /// </summary>
    private void GameAgain()
    {
        triggerEle.ElementContent.SprteR.sprite = startPerson;
        for (int i = 0; i < 2; i++)
        {
            aT_ClickBubble[i].ElementContent.SetBoxState(true);
            aT_ClickBubble[i].ElementContent.SprteR.sprite =bubble[i] ;

        }
        tempRand += 3;
    }
    private void CloseGame()
    {
        TaskManualFail();
    }

}
