/*
 * Runs a collect-the-ingredients task with a progress line in the trigger's chat. Triggering loads
 * the info text, builds the line from the per-item counts, opens the chat at the middle offset and
 * enables the lv element. Z_LvMove then moves lv and reveals item 0. After a TimeTween of 30 it
 * swaps item 0's sprite to eJiao and makes it countable. Each counted click bumps that item's
 * count, rebuilds and rewraps the line, and completes the task once nowCount reaches a non-zero
 * setCount.
 */
using DG.Tweening;
using HCSDK;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class AT_IssueTask_SGAJG_SD : AT_IssueTask
{
    public ChatElement lv;
    public Transform lv_Pos;
    public Sprite eJiao;

    /// <summary>
    /// isMove lets Z_LvMove run once, and only after the task is triggered.
    /// </summary>
    private bool isMove;
    /// <summary>
    /// isChange turns true when item 0 becomes countable.
    /// </summary>
    private bool isChange;

    /// <summary>
    /// The pieces are interleaved with five counts as info[0] count0 info[1] … count4 info[5], so
    /// six pieces are needed.
    /// </summary>
    private string[] info = new string[] { "我的阿胶糕还差一些原材料，阿胶", "，黑芝麻", "，核桃仁", "，黄酒", "，冰糖", "。" };

    /// <summary>
    /// item[k] counts the clicks on element k.
    /// </summary>
    private int[] item;

    public override void Awake()
    {
        base.Awake();
        // Sized from ATelements after base.Awake; SetStr reads indices 0 to 4, so at least five
        // elements are needed.
        item = new int[ATelements.Count];
    }

    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].transform.SetLocalPositionZ(-4f);
            ATelements[i].InitControlAndID(this);
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(delegate
            {
                ClickAchieveItem(temp);
            });
        }
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2316, 2321).Item1;

                TriggerTask();
                triggerEle.TriggerGame();
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), delegate
                {
                    isChatAni = false;
                }, false, ChatOffset.mid);
                InitATItem();

                lv.ElementContent.SetBoxState(true);
                isMove = true;
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, delegate
            {
                isChatAni = false;
            });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        // If item 0 is clicked before isChange, it is not counted, but its box is already off; the
        // Z_LvMove timer turns it back on.
        if (clickItemIndex == 0 && !isChange)
        {
            return;
        }
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    private void SetTaskInfo(int index)
    {
        item[index]++;
    }

    private void SetStr()
    {
        // Each count shows as n/1 in colour 8C1111, for example 0/1 before the item is collected
        // and 1/1 after.
        string one = HCUtils.AddRichColor(item[0] + "/" + 1, "8C1111");
        string two = HCUtils.AddRichColor(item[1] + "/" + 1, "8C1111");
        string the = HCUtils.AddRichColor(item[2] + "/" + 1, "8C1111");
        string four = HCUtils.AddRichColor(item[3] + "/" + 1, "8C1111");
        string five = HCUtils.AddRichColor(item[4] + "/" + 1, "8C1111");
        // info must be reloaded before this runs on trigger, since it is read piece by piece here.
        triggerChatStr = info[0] + one + info[1] + two + info[2] + the + info[3] + four + info[4] + five + info[5];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    private string StrCutLine(string _headStr)
    {
        // This is a regex character class, so it matches any single character from the set < c o l
        // r = " # 8 C 1 / >. Such characters are not counted toward line length.
        string temp = @"[<color=""#8C1111/>]";
        int StrLength = 0;
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            builder.Append(_headStr[i]);

            // Example: in "0/1" only 0 is counted, while every Chinese character counts; a newline
            // follows each eighth counted character.
            if (!Regex.IsMatch(_headStr[i].ToString(), temp))
            {
                StrLength++;
                if (StrLength != 0 && StrLength % 8 == 0 && StrLength != _headStr.Length - 1)
                {
                    // The counter restarts at 0 after each break, so lines are measured
                    // separately.
                    StrLength = 0;
                    builder.Append("\n");
                }
            }
        }
        return builder.ToString();
    }

    public void Z_LvMove()
    {
        if (!isMove)
        {
            return;
        }
        // Flipping isMove makes every later call return at once.
        isMove = !isMove;
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        // DOLocalMove tweens lv to lv_Pos's local position over 4 seconds.
        lv.transform.DOLocalMove(lv_Pos.localPosition, 4);
        HCUtils.Show(ATelements[0].gameObject);
        ATelements[0].Init_Chat(false, "");
        ATelements[0].ElementContent.AddL_ClickAction(delegate
        {
            ClickAchieveItem(0);
        });
        // Until this TimeTween of 30 ends, item 0 is shown but clicks on it are not counted. After
        // that, its click is rebound with SetL_ClickAction, its sprite becomes eJiao and isChange
        // lets ClickAchieveItem count it.
        HCUtils.TimeTween(30, null, delegate
        {
            ATelements[0].ElementContent.SprteR.sprite = eJiao;
            ATelements[0].ElementContent.SetL_ClickAction(delegate
            {
                ClickAchieveItem(0);
            });
            ATelements[0].ElementContent.SetBoxState(true);
            isChange = true;
        });
    }
}
