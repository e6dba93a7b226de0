/*
 * Runs a gathering task. After the trigger element accepts the task, each click on one of four
 * items raises that item's count and rebuilds the speech text, which lists every count as n/1. The
 * trigger click and each item click report progress to the collect box through ClickATTask, and
 * each find refreshes the chat opened on trigger in place through FlashChatStr. The huaganqiao
 * object is shown once the task is got, or at start when completion flag 1 is already set. The
 * task completes when nowCount reaches a nonzero setCount.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_HGQ_EMS : AT_IssueTask
{
    public GameObject huaganqiao;

    //滑竿轿信息
    private int bamboo;//竹子
    private int cloth;//布
    private int rope;//绳子
    private int pillow;//靠枕

    /// <summary>
    /// Five text pieces that SetStr interleaves with the four counts. On trigger they are replaced
    /// by config texts 202–206, so that range must supply at least five entries.
    /// </summary>
    private string[] info = new string[] { "帮我找一下竹竿", "、绳子", "、靠枕", "和布", "吧，我还需要一个滑竿轿。" };

    private void Start()
    {
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[1])
        {
            huaganqiao.SetActive(true);
        }
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;

        if (!isTaskTrigger)
        {
            //检测是否触发成功
            bool isCanTrigger = MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));

            if (isCanTrigger)
            {
                //触发成功

                //设置提示信息文本
                info = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(202, 206).Item1;


                //触发任务
                TriggerTask();
                //触发元素事件
                triggerEle.TriggerGame();

                // The text must be built before ShowChat, because ShowChat reads triggerChatStr.
                // isChatAni is released only by the chat callback, so clicks made during the
                // animation are ignored.
                SetStr();
                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => isChatAni = false, false, chatOffset);

                //初始化流程
                InitATItem();
            }
            else
            {
                //触发失败
                FailToCLick();
            }
        }
        else
        {
            //触发过了
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => isChatAni = false);
        }
    }
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();//播放点击音效

        ATelements[clickItemIndex].ElementContent.SetBoxState(false); //关闭检索框显示
        AddTaskInfo();
        LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        SetTaskInfo(clickItemIndex);
        SetStr();//设置字符串
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), false);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero,false,null);

        //如果需要上升的时候显示特效，提前给显示出来
        if (isEleShowEffect)
        {
            ATelements[clickItemIndex].ShowEffect();
        }
        // The setCount != 0 test keeps a task with nothing set from completing on 0 == 0.
        if (nowCount == setCount&& setCount != 0)
        {
            //任务完成 回收
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
           
        }
    }
    /// <summary>
    /// 获取任务
    /// </summary>
    public override void TaskGot()
    {
        base.TaskGot();
        huaganqiao.SetActive(true);
    }
    /// <summary>
    /// Maps item index to counter: 0 bamboo, 1 rope, 2 pillow, 3 cloth, in the same order SetStr
    /// prints them. Any other index changes nothing.
    /// </summary>
    private void SetTaskInfo(int index)
    {
        switch (index)
        {
            case 0://竹子
                bamboo += 1;
                break;
            case 1://绳子
                rope += 1;
                break;
            case 2://靠枕
                pillow += 1;
                break;
            case 3://布
                cloth += 1;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 设置提示文本内容
    /// </summary>
    private void SetStr()
    {
        string s1 = HCUtils.AddRichColor(bamboo + "/" + 1, "8C1111");
        string s2 = HCUtils.AddRichColor(rope + "/" + 1, "8C1111");
        string s3 = HCUtils.AddRichColor(pillow + "/" + 1, "8C1111");
        string s4 = HCUtils.AddRichColor(cloth + "/" + 1, "8C1111");

        triggerChatStr = info[0] + s1 + info[1] + s2 + info[2] + s3 + info[3] + s4 + info[4];
        triggerChatStr = StrCutLine(triggerChatStr);
    }
    /// <summary>
    /// 强制换行
    /// </summary>
    string StrCutLine(string _headStr)
    {
        // The brackets make this a regex character class. Any single character listed in it, such
        // as '<', '/', '1' or '8', is appended without counting toward the line length.
        string rich = "[<color=\"#8C1111/>]";
        int len_1 = 0;
        StringBuilder builderDes = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            builderDes.Append(_headStr[i]);
            if (Regex.IsMatch(_headStr[i].ToString(), rich))
            {
                continue;
            }
            len_1++;   
            // After every eighth counted character a newline is added and the count restarts. For
            // example, sixteen Chinese characters get a newline after the 8th and after the 16th.
            // The counter never exceeds 8, so the length test only matters for very short strings.
            if (len_1 != 0 && len_1 % 8 == 0 && len_1 != _headStr.Length - 1)
            {
                len_1 = 0;
                builderDes.Append("\n");
            }
        }
        return builderDes.ToString(); 
    }
}
