/*
 * An ordered search task. Task elements must be clicked in index order, and clickIndex holds the
 * one currently expected. The expected element shows its special sprite and a tips effect.
 * Clicking a found or expected element plays its chat line, and finding the expected one switches
 * it to the normal sprite and moves the target on. Clicking an element beyond the target, or any
 * decoy in otherDogs, fails the task through a chat and a fail window. The task completes two
 * seconds after the last element is found.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_ZJ_TT : AT_IssueTask
{
    public Transform otherDogs;

    public List<Sprite> normalSps;

    public List<Sprite> specialSps;

    /// <summary>
    /// Replaced in InitATItem by the config texts 1219–1222; its length is the number of elements
    /// to find.
    /// </summary>
    private string[] chatStrs = new string[]
        {
            "你说流苏啊？我是帮小花拿的，才不给你！",
            "那么丑的流苏！我才不喜欢！可是大黑哥哥喜欢，我只有让大黄帮我去拿了。我已经给大黑哥哥了。",
            "小白看见了流苏说想要，我就送给小白了。",
            "这个流苏是小姐姐的呀？那你帮我还给小姐姐吧。",
        };

    private bool isOver = false;

    private int clickIndex = 0;

    /// <summary>
    /// Per element, true while its chat is treated as showing, so repeated clicks do not stack
    /// chats.
    /// </summary>
    Dictionary<int, bool> itemShowChat_dic = new Dictionary<int, bool>();  


    protected override void InitATItem()
    {
        base.InitATItem();

        // Takes the first item of the config lookup, which is the text list.
        chatStrs = CFGMananger.Instance.GetDynamicTextFT(1219, 1222).Item1;

        clickIndex = 0;
        OpenFindEffect();

        ATelements[clickIndex].ElementContent.SprteR.sprite = specialSps[clickIndex];

        for (int i = 0; i < otherDogs.childCount; i++)
        {
            var dogItem = otherDogs.GetChild(i).GetComponent<AT_TaskItem>();
            // Each decoy fails the task only on the first click, because isOver blocks all later
            // clicks.
            dogItem.ElementContent.SetL_ClickAction(() =>
            {
                if (!isOver)
                {
                    isOver = true;
                    var model = PoolManager.Instance.chatModel.Get<NormalChatModel>(LevelSceneMananger.Instance.ChatModelMidTran);
                    model.chatStrDuringTime = 2;
                    model.SetCutTextState(true);
                    model.ShowChat(dogItem.ChatPos.position, CFGMananger.Instance.GetDynamicText(1223).Item1,
                      (chatModel) =>
                      {
                          LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                          {
                              taskFailChatStr = CFGMananger.Instance.GetDynamicText(1224).Item1;
                              TaskManualFail();
                              EndThisTask();
                          }, failTipChatText: "", achievementID);

                          chatModel.InPool();
                      }, offset: dogItem.chatOffset);
                }
            });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isOver)
        {
            return;
        }

        //该item正在显示对话，不再显示对话
        if (!itemShowChat_dic.ContainsKey(clickItemIndex))
        {
            itemShowChat_dic.Add(clickItemIndex, true);
        }
        else
        {
            if (itemShowChat_dic[clickItemIndex])
            {
                HCUtils.TimeTween(2, null, () =>
                {
                    itemShowChat_dic[clickItemIndex] = false;
                });
                return;
            }
        }
        itemShowChat_dic[clickItemIndex] = true;

        // Indexes up to clickIndex are allowed: clicking the target advances it, and clicking an
        // already-found element just replays its line.
        if (clickItemIndex < clickIndex + 1)
        {
            if (clickItemIndex == clickIndex)
            {
                clickIndex++;

                OpenFindEffect();

                ATelements[clickItemIndex].ElementContent.SprteR.sprite = normalSps[clickItemIndex];

                // When the last element is found, completion is delayed 2 seconds so its chat can
                // play.
                if (clickIndex == chatStrs.Length)
                {
                    HCUtils.TimeTween(2, null, () =>
                    {
                        CompleteTask(Vector3.zero);
                        EndThisTask();
                    });
                }

                // After the last element, clickIndex equals the sprite count; the resulting
                // out-of-range exception is swallowed.
                try
                {
                    ATelements[clickIndex].ElementContent.SprteR.sprite = specialSps[clickIndex];
                }
                catch
                {

                }
            }

            //角标相同就读
            var model = PoolManager.Instance.chatModel.Get<NormalChatModel>(LevelSceneMananger.Instance.ChatModelMidTran);
            model.chatStrDuringTime = 2;
            model.SetCutTextState(true);
            model.ShowChat(ATelements[clickItemIndex].ChatPos.position, chatStrs[clickItemIndex],
              (chatModel) =>
              {
                  chatModel.InPool();
                  itemShowChat_dic[clickItemIndex] = false;
              }, offset: ATelements[clickItemIndex].chatOffset);
        }
        else
        {
            isOver = true;
            var model = PoolManager.Instance.chatModel.Get<NormalChatModel>(LevelSceneMananger.Instance.ChatModelMidTran);
            model.chatStrDuringTime = 2;
            model.SetCutTextState(true);
            model.ShowChat(ATelements[clickItemIndex].ChatPos.position, CFGMananger.Instance.GetDynamicText(1223).Item1,
              (chatModel) =>
              {
                  LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                  {
                      taskFailChatStr = CFGMananger.Instance.GetDynamicText(1224).Item1;
                      TaskManualFail();
                      EndThisTask();
                  }, failTipChatText: "", achievementID);

                  chatModel.InPool();
              }, offset: ATelements[clickItemIndex].chatOffset);
        }
    }

    private void EndThisTask()
    {
        isOver = true;
        for (int i = 0; i < otherDogs.childCount; i++)
        {
            otherDogs.GetChild(i).GetComponent<AT_TaskItem>().Init_Chat(false, "");
        }
    }

    /// <summary>
    /// Flags only the element at clickIndex for the tips effect. With clickIndex -1, as set by
    /// CloseTask, no element is flagged.
    /// </summary>
    private void OpenFindEffect()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].isShowTipsEffect = i == clickIndex;
        }

        LevelSceneMananger.Instance.OpenFindEffect(achievementID);
    }

    public override void CloseTask()
    {
        base.CloseTask();
        clickIndex = -1;
        OpenFindEffect();
    }

}
