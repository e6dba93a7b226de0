/*
 * Runs a two-item task whose counters appear in the trigger's chat, and ties it to game panel 0
 * and tC_Game0_ZXSL_NX. Item 0 counts toward the first counter and also notifies the game and
 * opens tips 1621; item 1 counts toward the second. Completion and timeout both call TaskOver on
 * the game, and timeout also sets taskFail. CloseTrigger and OpenTrigger let other code switch the
 * trigger element on and off.
 */
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_ZXSL_NX : AT_IssueTask
{
    int[] count_ele = new int[2];
    /// <summary>
    /// Fragments placed around the two counters. The trigger replaces them with config texts
    /// 1622–1624.
    /// </summary>
    string[] info = new string[] {
        "师父还在等我，先帮我找找金箍", "，再帮我找找月光宝盒", "，我要回去。"
    };
    #region Override Fn
    [Space(20)]
    public ElementContent elementContent;
    public TC_Game0_ZXSL_NX tC_Game0_ZXSL_NX;


    void Start()
    {
        elementContent.AddL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
        });
    }

    /// <summary>
    /// Doesn't call base. It sets up exactly elements 0 and 1, so ATelements must hold at least
    /// two.
    /// </summary>
    protected override void InitATItem()
    {
        HCUtils.SetLocalPositionZ(ATelements[0].transform, -4);

        ATelements[0].InitControlAndID<AT_IssueTask_ZXSL_NX>(this);
        ATelements[0].ElementContent.SetBoxState(true);
        // After ClickAchieveItem(0) it also runs ClickJinGuZhou on the game and opens tips window
        // 1621.
        ATelements[0].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(0); tC_Game0_ZXSL_NX.ClickJinGuZhou(); MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(1621, true); });

        HCUtils.SetLocalPositionZ(ATelements[1].transform, -4);
        ATelements[1].InitControlAndID<AT_IssueTask_ZXSL_NX>(this);
        ATelements[1].ElementContent.SetBoxState(true);
        ATelements[1].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(1); });
    }

    //触发ATTask总的方法
    protected override void ClickTriggerEle()
    {
        if (isChatAni)
            return;
        isChatAni = true;
        //没有触发
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                // Loaded before SetStr, which reads info[0..2] to build the first chat text.
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1622, 1624).Item1;

                TriggerTask();
                triggerEle.TriggerGame();
                SetStr();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                //显示AT
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, false, ChatOffset.mid);

                // Items are enabled only after a successful trigger, so nothing can be collected
                // before the task is accepted.
                InitATItem();
            }//背包满了
            else
            {
                FailToCLick();
            }
        }//已经触发
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }


    //当点击成就图标后需要执行的方法
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        // Updates the counters before SetStr so the refreshed chat shows this click.
        SetTaskInfo(clickItemIndex);
        SetStr();
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);
        if (isEleShowEffect)
            ATelements[clickItemIndex].ShowEffect();
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);

        }
    }

    void SetTaskInfo(int index)
    {
        // Only index 0 counts toward the first counter; any other index counts toward the second.
        if (index < 1)
        {
            count_ele[0]++;
        }
        else
        {
            count_ele[1]++;
        }
    }
    void SetStr()
    {
        string lyd = HCUtils.AddRichColor($"{count_ele[0]}/1", "8C1111");
        string lyb = HCUtils.AddRichColor($"{count_ele[1]}/1", "8C1111");
        // For example, with only item 1 found, count_ele is {0, 1} and the text reads info[0],
        // "0/1", info[1], "1/1", info[2], with line breaks added.
        triggerChatStr = info[0] + lyd + info[1] + lyb + info[2];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    string StrCutLine(string _headStr)
    {
        // A character class: any one character listed in the brackets is appended but not counted
        // toward line width.
        string pattern = "[<color=\"#8C1111/>]";
        var totolStrLength = 0;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            sb.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), pattern))
            {
                totolStrLength++;
                // A newline goes in after each eight counted characters, and the count restarts at
                // zero.
                if (totolStrLength != 0 && totolStrLength % 8 == 0 && totolStrLength != _headStr.Length - 1)
                {
                    totolStrLength = 0;
                    sb.Append("\n");
                }
            }
        }
        return sb.ToString();
    }
    [HideInInspector]
    public bool taskFail;
    #endregion

    #region TC图标拓展

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        taskFail = true;
        tC_Game0_ZXSL_NX.TaskOver();
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);

        // The game's close object is hidden here and shown again in TaskGot.
        Hide(tC_Game0_ZXSL_NX.obj_Close);
        tC_Game0_ZXSL_NX.TaskOver();
    }
    public override void TaskGot()
    {
        base.TaskGot();
        Show(tC_Game0_ZXSL_NX.obj_Close);
    }
    #endregion

    /// <summary>
    /// Disables both the trigger's element box and its task icon box. OpenTrigger enables the same
    /// pair.
    /// </summary>
    public void CloseTrigger()
    {
        triggerEle.ElementContent.SetBoxState(false);
        triggerEle.TaskIconElement.SetBoxState(false);

    }
    public void OpenTrigger()
    {
        triggerEle.ElementContent.SetBoxState(true);
        triggerEle.TaskIconElement.SetBoxState(true);
    }
}
