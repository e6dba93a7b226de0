/*
 * Runs a digging task in which the player taps mounds to find a hidden bone. Once the task is
 * accepted through the collect box, InitATItem hooks every mound's tap to ClickTuDui. Each dig
 * counts against maxOpenCount and hides that mound's top. RangeIsGetGuTou may also place the bone
 * at that mound, and nowOpenCount and isSetGutou carry that progress across digs. Tapping the
 * revealed bone moves it up to trans_GuTouTarget and then completes the task.
 */
using UnityEngine;

public class AT_Task_11BangZiGu_SY : AT_IssueTask
{
    public AT_Task_11_TuDui_SY[] tudui;
    public AT_TaskItem gutouItem;
    [InspectorLabelChangeAttribute("最大允许的挖开个数", true)]
    [Range(1, 5)]
    public int maxOpenCount = 3;
    public Transform trans_GuTouTarget;
    private int nowOpenCount;

    private bool isSetGutou;
    public override void Awake()
    {
        base.Awake();
        // The bone stays hidden until a dig reparents it onto a mound.
        HCUtils.Hide(gutouItem.gameObject);
    }

    public override void InitTask()
    {
        base.InitTask();
        gutouItem.ElementContent.SetL_ClickAction(() =>
        {
            // Clicks are turned off before the move starts, so a second tap cannot start another
            // move or complete the task twice.
            gutouItem.ElementContent.SetClickState(false);
            gutouItem.TaskMoveUp(trans_GuTouTarget.position, true, () =>
            {
                CompleteTask(Vector2.zero);
            });
        });
    }


    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;
        // Only the first accepted tap sets up the task; later taps just re-show the existing chat.
        if (!this.isTaskTrigger)
        {
            //加入背包
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, this.GetTaskCountInfo(false)))
            {
                isTaskTrigger = true;
                triggerEle.TriggerGame();
                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat();
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, this.GetChatStr(), () =>
                {
                    isChatAni = false;

                }, true, ChatOffset.mid);
                // The mounds get their callbacks only here, so digging before the task is accepted
                // does nothing.
                InitATItem();
            }
            else
            {
                this.FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    protected override void InitATItem()
    {
        for (int i = 0; i < tudui.Length; i++)
        {
            tudui[i].SetClickCallBack(ClickTuDui);
        }
    }

    public void ClickTuDui(AT_Task_11_TuDui_SY clickItem)
    {
        // Digs past the limit are ignored: with maxOpenCount 3, a fourth dig only logs.
        if (nowOpenCount < maxOpenCount)
        {
            nowOpenCount++;
            // The counter is raised first, so on the third of three digs RangeIsGetGuTou sees 3 >=
            // 3 and places the bone.
            if (RangeIsGetGuTou())
            {
                // Parenting the bone to the mound and zeroing its local position centres it on the
                // mound that was just dug.
                this.gutouItem.transform.SetParent
                    (clickItem.transform);
                gutouItem.transform.localPosition = Vector3.zero;

                HCUtils.Show(gutouItem.gameObject);
            }
            clickItem.HideDong();
        }
        else
        {
            Debug.Log("已经达到挖取上限！");
        }
    }
    /// <summary>
    /// Each dig before the last has a 1 in 3 chance to yield the bone (Random.Range(0, 3) excludes
    /// 3), the last allowed dig always yields it, and the bone is only placed once.
    /// </summary>
    private bool RangeIsGetGuTou()
    {
        if (isSetGutou)
        {
            return false;
        }
        // The last allowed dig always yields the bone, so the bone is found within maxOpenCount
        // digs.
        if (nowOpenCount >= maxOpenCount)
        {
            isSetGutou = true;
            return isSetGutou;
        }
        if (Random.Range(0, 3) == 1)
        {
            isSetGutou = true;
            return isSetGutou;
        }
        return false;
    }
}
