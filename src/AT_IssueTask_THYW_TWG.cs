/*
 * Runs a task around a spray mini-game. An accepted trigger click shows the chat and arms the
 * elements, and ClickZhong opens game panel 5. SprayWater plays two sprite effects, fades both
 * gang renderers in and, if the task was triggered when spraying began, shows prop. Taking prop
 * through GetPorp completes the task, and timeout or closing also closes the mini-game window.
 */
using UnityEngine;
using DG.Tweening;
#pragma warning disable CS0246

public class AT_IssueTask_THYW_TWG : AT_IssueTask
{
    [Space(20)]
    public SpriteRenderer gang;
    public SpriteRenderer gang2;
    public SpriteRenderer trigger;
    public HCUvPlay_Sprite hCUvPlay_Sprite;
    public HCUvPlay_Sprite hCUvPlay_Sprite2;
    public GameObject prop;
    public TC_Game4_THYW_TWG tC_Game4_THYW_TWG;
    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(true);
            // Copies the loop index so that each click closure keeps its own element index.
            int tempInt = i;
            ATelements[i].ElementContent.AddL_ClickAction(() =>
            {
                ClickAchieveItem(tempInt);
            });
        }
    }

    /// <summary>
    /// Left empty, so element clicks armed in InitATItem have no effect in this class.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {
    }

    public void ClickZhong()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(5);
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        tC_Game4_THYW_TWG.CloseWindow();
    }
    public override void CloseTask()
    {
        base.CloseTask();
        tC_Game4_THYW_TWG.CloseWindow();
    }
    protected override void ClickTriggerEle()
    {
        
        if (isChatAni)
            return;

        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, true);
                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            // A repeat click replays the full chat with ShowChat rather than ReShowChat.
            chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
            {
                isChatAni = false;
            }, true);
        }
    }
    public void GetPorp()
    {
        prop.Hide();
        CompleteTask(Vector3.zero);
    }
    public void SprayWater()
    {
        // RandStartPos is passed as the second callback of a 0.5 tween.
        HCUtils.TimeTween(0.5f, null, () =>
        {
            tC_Game4_THYW_TWG.RandStartPos();
        });
        // Captured at call time, so the end callback uses the trigger state from when spraying
        // started, not from when it ends.
        bool tempShow = isTaskTrigger;
        HCUtils.TimeTween(3, () =>
        {
            hCUvPlay_Sprite.gameObject.Show();
            hCUvPlay_Sprite2.gameObject.Show();
        }, () =>
        {
            hCUvPlay_Sprite.gameObject.Hide();
            hCUvPlay_Sprite2.gameObject.Hide();
            gang.DOFade(1, 0.5f);
            gang2.DOFade(1, 0.5f);
            if (!tempShow)
                return;

            // Clearing isTaskTrigger sends the next trigger click back through ClickATTask.
            isTaskTrigger = false;
            prop.Show();
        });

    }
}
