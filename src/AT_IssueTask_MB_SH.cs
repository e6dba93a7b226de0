/*
 * Runs a memory game. After the trigger chat, the correct boxes stay still while element 0 and the
 * other boxes flicker, and element 0's flicker ends in a prompt with yes and no buttons. Yes
 * starts play; no replays the flicker, which is allowed once per round. Clicking a wrong box opens
 * the fail window and then a retry prompt. Clicking both correct boxes locks every box, hides the
 * panel's close button, and a second later swaps the two boxes' sprites and completes the task.
 * TaskGot shows the close button again once the item is collected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AT_IssueTask_MB_SH : AT_IssueTask
{
    [Space(20)]
    public List<Sprite> boxSpr;
    public Sprite changeSpr;
    public Button yesBtn;
    public Button noBtn;
    public Text txt1;
    public Text txt2;

    /// <summary>
    /// Filled with 2 and 4 in the trigger chat callback, before ChangeBox first reads it.
    /// IsGameOver only tests membership, so the two boxes may be picked in either order.
    /// </summary>
    private List<int> currentIndex = new List<int>();//规定正确顺序
    /// <summary>
    /// Counts how often the prompt buttons were shown; the no button appears only while this is 0.
    /// </summary>
    private int lookCount = 0;
    /// <summary>
    /// Set once yes is pressed; after that ShowTriChat no longer brings the buttons back.
    /// </summary>
    private bool isStart = false;
    public BaseGamePanel tc;
    private int correntCount = 0;


    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {

                TriggerTask();
                triggerEle.TriggerGame();

                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);

                chatModel.ShowChat(
                    triggerEle.ChatPos.position,
                    triggerChatStr,
                    GetChatStr(), () =>
                    {
                        currentIndex.Add(2);
                        currentIndex.Add(4);
                        yesBtn.onClick.AddListener(() =>
                        {
                            BtnHide();
                            yesBtn.enabled = false;
                            InitATItem();
                            isStart = true;
                            triggerEle.ElementContent.SetBoxState(true);
                        });
                         noBtn.onClick.AddListener(() =>
                         {
                             BtnHide();
                             yesBtn.enabled = false;
                             ChangeBox();
                             triggerEle.ElementContent.SetBoxState(true);
                         });
                        // First flicker run; element 0's flicker callback later opens the prompt
                        // through ShowTriChat.
                        ChangeBox();
                        isChatAni = false;
                    }, true, chatOffset);

            }
            else
            {
                FailToCLick();
            }

        }

        else
        {
            ShowTriChat();
        }
    }

    private void ChangeBox()
    {
        (ATelements[0] as AT_TaskItem_MB_SH).Flicker(this, () =>
      {
          ShowTriChat();
      });
        for (int i = 1; i < ATelements.Count; i++)
        {
            int charge = i;
            // Skips the boxes in currentIndex, so only the wrong boxes flicker alongside element
            // 0.
            if (currentIndex[0] != charge && currentIndex[1] != charge)
            {
                (ATelements[charge] as AT_TaskItem_MB_SH).Flicker(this, () =>
                {

                });
            }
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        #region 视频打点
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        #endregion
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        IsGameOver(clickItemIndex);

    }

    private void IsGameOver(int clickItemIndex)
    {
        if (!currentIndex.Contains(clickItemIndex))
        {
            LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
             {
                 LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "胜败乃兵家常事， 您要重新来过吗？", achievementID);
             }, "", achievementID);
        }
        else
        {
            ATelements[clickItemIndex].ElementContent.SprteR.sprite = changeSpr;
            correntCount++;
            // Two correct picks finish the round, for example 2 then 4, or 4 then 2.
            if (correntCount >= 2)
            {
                HCUtils.TimeTween(1, null, () =>
                 {
                     // Each correct box gets the other's boxSpr sprite: element 2 shows boxSpr[4]
                     // and element 4 shows boxSpr[2].
                     ATelements[currentIndex[0]].ElementContent.SprteR.sprite = boxSpr[currentIndex[1]];
                     ATelements[currentIndex[1]].ElementContent.SprteR.sprite = boxSpr[currentIndex[0]];
                     CompleteTask(Vector3.zero);
                 });
                for (int i = 0; i < ATelements.Count; i++)
                {
                    ATelements[i].ElementContent.SetBoxState(false);
                }
                // The close button stays hidden until TaskGot shows it after collection.
                HCUtils.Hide(tc.obj_Close);
            }
        }
    }

    public override void TaskGot()
    {
        {
            Debug.Log("任务物品收集");
            AchieveBox collectBox = LevelSceneMananger.Instance.CollectBox.GotAchieveItem(this);
            if (!collectBox)
            {
                Debug.Log("收集失败！");
                return;
            }

            Debug.Log("收集成功！");
            HCUtils.Show(tc.obj_Close);
            isTaskGet = true;
            finishElement.Hide();
            finishElement.KillTween();
        }
    }

    private void ShowTriChat()
    {
        chatModel.ShowChat(
        triggerEle.ChatPos.position,
        "看清了吗？看清了就帮我选出来吧",
        GetChatStr(), () =>
        {
            isChatAni = false;
        }, true, chatOffset);

        if (!isStart)
        {
            BtnShow();
        }
    }

    private void CloseGame()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
        TaskManualFail();
    }

    private void GameAgain()
    {
        HCUtils.TimeTween(1, null, () =>
        {
            // Gives each correct box its own sprite back, clearing a changeSpr mark left by a
            // correct pick made before the miss. It then resets the counters so the no button is
            // offered again, and replays the flicker.
            ATelements[currentIndex[0]].ElementContent.SprteR.sprite = boxSpr[currentIndex[0]];
            ATelements[currentIndex[1]].ElementContent.SprteR.sprite = boxSpr[currentIndex[1]];
            isStart = false;
            correntCount = 0;
            lookCount = 0;
            for (int i = 0; i < ATelements.Count; i++)
            {
                ATelements[i].ElementContent.SetBoxState(false);
            }
            ChangeBox();
        });
    }

    private void BtnShow()
    {
        triggerEle.ElementContent.SetBoxState(false);
        HCUtils.Show(yesBtn.gameObject);
        yesBtn.enabled = true;
        HCUtils.Show(txt1.gameObject);
        // On the first showing lookCount is 0, so the no button appears and the count becomes 1;
        // later showings leave it hidden until GameAgain resets the count.
        if (lookCount < 1)
        {
            HCUtils.Show(noBtn.gameObject);
        }
        noBtn.enabled = true;
        HCUtils.Show(txt2.gameObject);
        lookCount++;
    }

    private void BtnHide()
    {
        HCUtils.Hide(yesBtn.gameObject);
        yesBtn.enabled = true;
        HCUtils.Hide(txt1.gameObject);
        HCUtils.Hide(noBtn.gameObject);
        noBtn.enabled = true;
        HCUtils.Hide(txt2.gameObject);
    }
}
