/*
 * Runs a collection task. The first click on the trigger element asks the level's collect box for
 * permission, loads the request text, opens the task chat and arms the items. Each collected item
 * raises one of three counters, and SetStr rebuilds the chat line from the text segments and
 * counters before StrCutLine wraps it. Clicking any yazi before ATelements[1] has been clicked
 * plays a fly-away animation that ends in the fail window. After ATelements[1] is clicked, yazi
 * clicks show their own chat instead, and TaskManualFail also restores that chat click.
 */
using System.Text;
using UnityEngine;
using DG.Tweening;
using System.Text.RegularExpressions;

public class AT_IssueTask_XBY_FHGZ : AT_IssueTask
{
    [Space(20)]
    public AT_TaskItem_XBY_FHGZ[] yazi;
    /// <summary>
    /// Collected count per item, indexed like ATelements. SetStr shows each count as n/1.
    /// </summary>
    private int[] count_ele = new int[3];
    /// <summary>
    /// These are the text segments placed around the counters. At task start they are replaced with
    /// dynamic text before SetStr first reads them.
    /// </summary>
    private string[] info = new string[] { "我需要本地鸭","、糯米","、红辣椒来做一道当地美食：血粑鸭。"};
    /// <summary>
    /// These are targets for the fly-away animation: entries 0 to 2 are for the three yazi and
    /// entry 3 is for ATelements[1].
    /// </summary>
    public Transform[] feiyaPos;
    protected override void ClickTriggerEle()
    {
        //防止连点，连点会影响收集任务数量
        if (isChatAni)
        {
            return;
        }
        // Only the chat callbacks clear this flag, so clicks during the chat animation are
        // dropped.
        isChatAni = true;

        if (!isTaskTrigger)
        {
            //先尝试是否能点击
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()))
            {
                // The two IDs are passed as given. The returned array must supply every segment
                // SetStr reads, info[0] to info[3].
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1020, 1023).Item1;
                //任务开始
                TriggerTask();
                //触发按钮悬挂
                triggerEle.TriggerGame();
                //修改预制字符串
                SetStr();
                //获取任务需求，用于放在头部聊天框
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                //聊天
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(),
                    () =>
                    {
                        isChatAni = false;
                    }, chatOffset: chatOffset);

                //初始化物品
                InitATItem();

                // Every yazi gets the same handler, and it moves all three yazi and ATelements[1]
                // no matter which one was clicked. It needs at least three yazi and four feiyaPos.
                // InitATItem ran just before but only queued a click action on ATelements[1], so
                // this handler stays in force until that element is clicked.
                for (int i = 0; i < yazi.Length; i++)
                {
                    yazi[i].ElementContent.SetL_ClickAction(() =>
                    {
                        yazi[0].transform.DOMove(feiyaPos[0].position, .5f).SetEase(Ease.Linear);
                        yazi[0].transform.DOScale(Vector3.one * .2f,0.5f).SetEase(Ease.Linear);
                        yazi[1].transform.DOMove(feiyaPos[1].position, .5f).SetEase(Ease.Linear);
                        yazi[1].transform.DOScale(Vector3.one * .2f, 0.5f).SetEase(Ease.Linear);
                        yazi[2].transform.DOMove(feiyaPos[2].position, .5f).SetEase(Ease.Linear);
                        yazi[2].transform.DOScale(Vector3.one * .45f, 0.5f).SetEase(Ease.Linear);

                        ATelements[1].transform.DOMove(feiyaPos[3].position, .5f).SetEase(Ease.Linear);
                        // Only this last tween carries the completion, because all four tweens
                        // last 0.5s.
                        ATelements[1].transform.DOScale(Vector3.one * .5f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            for (int j = 0; j < yazi.Length; j++)
                            {
                                yazi[j].gameObject.Hide();
                            }
                            ATelements[1].gameObject.Hide();

                            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                            {
                                TaskManualFail();
                            },"",achievementID);
                        });
                    });
                }
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            //获取任务需求，用于放在头部聊天框
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        //点击音效
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        //点击的物体成为UI物体
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        //单次点击处理信息
        AddTaskInfo();
        //将信息交给了管理器
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
        //点击的物体将objectTaskInfo的信息添加到任务信息type基础上
        SetTaskInfo(clickItemIndex);
        //修改预制字符串
        SetStr();
        //触发按钮悬挂物品字符串改变
        chatModel.FlashChatStr(triggerChatStr, GetChatStr());
        //将物体移动到骰子身上
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
        //如果任务说明带特效，出现特效
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        //如果次数达标，则任务成功
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        // Once this fires, a yazi click goes to OpenAction and shows its chat instead of starting
        // the fail animation.
        ATelements[1].ElementContent.AddL_ClickAction(()=>
        {
            for (int i = 0; i < yazi.Length; i++)
            {
                int index = i;
                yazi[i].ElementContent.SetL_ClickAction(yazi[index].OpenAction);
            }
        });

    }
    private void SetTaskInfo(int index)
    {
        // index is the ATelements index, so only items 0 to 2 fit in count_ele.
        count_ele[index] ++;
    }

    private void SetStr()
    {

        string charStr = HCUtils.AddRichColor(count_ele[1] + "/" + 1, "8C1111");
        string meatStr = HCUtils.AddRichColor(count_ele[0] + "/" + 1, "8C1111");
        string chiliStr = HCUtils.AddRichColor(count_ele[2] + "/" + 1, "8C1111");
        // The counters appear in the order count_ele[1], then [0], then [2], each written as n/1
        // in the same colour.
        triggerChatStr = info[0] + charStr + info[1] + meatStr + info[2]  + chiliStr + info[3];
        triggerChatStr = StrCutLine(triggerChatStr);
    }

    public override void TaskManualFail()
    {
        base.TaskManualFail();

        for (int i = 0; i < yazi.Length; i++)
        {
            int index = i;
            yazi[i].ElementContent.SetL_ClickAction(yazi[index].OpenAction);
        }
    }

    string StrCutLine(string _headStr)
    {
        // This is a character class, not a tag match. Any single character from the bracket set
        // goes uncounted. That covers every character of a colour tag with this hex value, but
        // also the same letters, digits and symbols in plain text, such as the / and 1 in each n/1
        // counter.
        string pattern = "[<color=\"#8C1111/>]";
        int textCount = 0;

        System.Text.StringBuilder strB = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            strB.Append(_headStr[i]);
            if (!Regex.IsMatch(_headStr[i].ToString(), pattern))//除去颜色标识
            {
                textCount++;
                // A line break is added after every eighth counted character and the count
                // restarts. For a run of twenty counted characters, breaks follow the 8th and the
                // 16th. Uncounted characters pass through without advancing the count.
                if (textCount != 0 && textCount % 8 == 0)  //计数模为0 ，满足换行else普通添加字符串
                {
                    if (textCount != _headStr.Length - 1)
                    {
                        textCount = 0;
                        strB.Append("\n");
                    }
                }
            }
        }
        return strB.ToString();
    }
}
