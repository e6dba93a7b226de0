/*
 * A call-and-response chat task. Men must be clicked in index order. Each click recycles the
 * waiting prompt chats and shows the man's line. When that chat ends, the next woman answers and
 * the prompts reappear, which re-enables clicks. A wrong order ends the attempt with a fail window
 * that offers a retry. The task completes once clickManIdx reaches the number of men's lines.
 * Women can be clicked to replay lines they have already said.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class AT_IssueTask_ZZTG_TT : AT_IssueTask
{
    string[] chatStrs1 = new string[]
    {
        "十姐妹双双来看病",
        "请了天鹅来诊脉",
        "画眉在笼中干着急",
    };

    /// <summary>
    /// Replaced in InitTask by config texts 1229–1232; its length is the number of correct clicks
    /// needed.
    /// </summary>
    string[] chatStrs = new string[]
    {
            "百鸟前来问吉凶",
            "八哥儿忙着请郎中",
            "气坏了鹞子向天冲",
            "鹦哥在架上不宽松",
    };

    public List<AT_TaskItem> mans;

    public List<AT_TaskItem> womans;

    private int clickManIdx = 0;

    private int clickWomanIdx = 0;

    /// <summary>
    /// False from a man's click until SkipWomanChat re-shows the prompts, so only one exchange runs
    /// at a time.
    /// </summary>
    private bool isCanClick = false;

    private bool isOver = false;

    private List<int> clicked_idxs = new List<int>();

    /// <summary>
    /// The prompt chats opened by AutoShowChat, kept so the next man's click can recycle them all.
    /// </summary>
    private List<NormalChatModel> chatModels = new List<NormalChatModel>();

    public override void InitTask()
    {
        // The config texts are loaded before base.InitTask runs.
        chatStrs1 = CFGMananger.Instance.GetDynamicTextFT(1226, 1228).Item1;
        chatStrs = CFGMananger.Instance.GetDynamicTextFT(1229, 1232).Item1;

        base.InitTask();
    }

    protected override void InitATItem()
    {
        AutoShowChat();

        for (int i = 0; i < womans.Count; i++)
        {
            int idx = i;
            womans[i].ElementContent.SetL_ClickAction(() =>
            {
                // Only women who have already answered (idx below clickWomanIdx) replay their
                // line.
                if (idx < clickWomanIdx)
                {
                    var model = PoolManager.Instance.chatModel.Get<NormalChatModel>(LevelSceneMananger.Instance.ChatModelMidTran);
                    model.chatStrDuringTime = 2;
                    model.SetCutTextState(true);
                    model.ShowChat(womans[idx].ChatPos.position, chatStrs1[idx],
                    (chatModel) =>
                    {
                        chatModel.InPool();
                    }, offset: mans[idx].chatOffset);
                }
            });
        }

        for (int i = 0; i < mans.Count; i++)
        {
            int idx = i;
            mans[i].ElementContent.SetL_ClickAction(() => ClickManOfIndex(idx));
        }
    }

    private void ClickManOfIndex(int idx)
    {
        if (isOver || !isCanClick)
        {
            return;
        }

        //存储点击过的索引,已点击过的鸟不再点击
        if (clicked_idxs.IndexOf(idx) >= 0)
        {
            return;
        }

        clicked_idxs.Add(idx);

        for (int i = 0; i < chatModels.Count; i++)
        {
            chatModels[i].InPool();
        }
        chatModels.Clear();

        if (clickManIdx == idx)
        {
            clickManIdx++;
        }
        else
        {
            isOver = true;

            LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                // Retry resets both counters, the click record and isOver, then shows the prompts
                // again.
                LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                {
                    clickManIdx = 0;
                    clickWomanIdx = 0;
                    isOver = false;
                    clicked_idxs.Clear();
                    ClickTriggerEle();
                    AutoShowChat();
                }, () =>
                {
                    TaskManualFail();
                    EndTheTask();
                }, failTipChatText: 1233, achievementID);
            }, failTipChatText: 1234, achievementID);
        }

        isCanClick = false;

        var model = PoolManager.Instance.chatModel.Get<NormalChatModel>(LevelSceneMananger.Instance.ChatModelMidTran);
        model.chatStrDuringTime = 2;
        model.SetCutTextState(true);
        model.ShowChat(mans[idx].ChatPos.position, chatStrs[idx],
          (chatModel) =>
          {
              chatModel.InPool();

              // A wrong click sets isOver before the chat, so no woman answers it; the last
              // correct click also sets isOver below.
              if (!isOver)
              {
                  SkipWomanChat();
              }
          }, offset: mans[idx].chatOffset);

        // Example: with four lines, the fourth correct click makes clickManIdx 4 and the task
        // completes.
        if (clickManIdx >= chatStrs.Length)
        {
            CompleteTask(Vector3.zero);
            EndTheTask();
            triggerEle.ElementContent.SetBoxState(true);
            isOver = true;
        }
    }

    private void AutoShowChat()
    {
        for (int i = 0; i < mans.Count; i++)
        {
            if (clicked_idxs.IndexOf(i) < 0)
            {
                var model = PoolManager.Instance.chatModel.Get<NormalChatModel>(LevelSceneMananger.Instance.ChatModelMidTran);
                // A 600-second duration keeps each prompt up until a click recycles it.
                model.chatStrDuringTime = 600;
                model.SetCutTextState(true);
                model.ShowChat(mans[i].ChatPos.position, CFGMananger.Instance.GetDynamicText(1235).Item1,
                  (chatModel) =>
                  {
                      model.chatStrDuringTime = 2;
                      chatModel.InPool();
                  }, offset: mans[i].chatOffset);
                chatModels.Add(model);
            }
        }

        isCanClick = true;
    }

    private void SkipWomanChat()
    {
        var model = PoolManager.Instance.chatModel.Get<NormalChatModel>(LevelSceneMananger.Instance.ChatModelMidTran);
        model.chatStrDuringTime = 2;
        model.SetCutTextState(true);
        model.ShowChat(womans[clickWomanIdx].ChatPos.position, chatStrs1[clickWomanIdx],
        (chatModel) =>
        {
            chatModel.InPool();
        }, offset: mans[clickWomanIdx].chatOffset);
        AutoShowChat();
        // Advances only after the answer is shown, so each answer comes from the woman at the same
        // index as the man just clicked correctly.
        clickWomanIdx++;
    }

    private void EndTheTask()
    {
        for (int i = 0; i < mans.Count; i++)
        {
            mans[i].Init_Chat(false, "");
        }

        for (int i = 0; i < womans.Count; i++)
        {
            womans[i].ElementContent.SetBoxState(true);
        }
    }
}
