/*
 * A chest task with two extra click targets that stay hidden until the trigger is accepted. The
 * banner target swaps the tiaofu objects, and the chest target opens game panel 2. OpenBaoXiang
 * finishes the task by swapping baoxiang[0] for baoxiang[1] and baoxiang[2], and TaskGot hides
 * baoxiang[2] again. If achievement 13 is already complete when the level handler runs, the chest
 * starts in its opened state.
 */
using UnityEngine;
using DG.Tweening;
public class AT_IssueTask_TSC_DALSAVEX : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent_baoxiang;
    public ElementContent elementContent_mima;
    public TC_Game2_TSC_DALSAVEX tC_Game2_TSC_DALSAVEX;
    public GameObject[] baoxiang;
    public GameObject[] tiaofu;
    private void Start()
    {
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() =>
        {
            bool[] bools = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo();
            if (bools[13] == true)
            {
                baoxiang[0].Hide();
                baoxiang[1].Show();
                
            }
        });
       
        // Both targets are hidden here and shown only in ClickTriggerEle, after CollectBox accepts
        // the task.
        elementContent_baoxiang.gameObject.Hide();
        elementContent_mima.gameObject.Hide();
        elementContent_mima.AddL_ClickAction(() =>
        {
            ClickHengFu();
        });
        elementContent_baoxiang.AddL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
        });
    }

    /// <summary>
    /// One-way reveal: the banner target hides itself, tiaofu[0] is hidden, and tiaofu[1] and
    /// tiaofu[2] are shown.
    /// </summary>
    void ClickHengFu()
    {
        elementContent_mima.gameObject.Hide();
        tiaofu[0].Hide();
        tiaofu[1].Show();
        tiaofu[2].Show();
    }

    /// <summary>
    /// Hides the chest target before CompleteTask, so panel 2 is no longer offered once the chest
    /// is open.
    /// </summary>
    public void OpenBaoXiang()
    {

        elementContent_baoxiang.gameObject.Hide();
        baoxiang[0].Hide();
        baoxiang[1].Show();
        baoxiang[2].Show();
        CompleteTask(Vector3.zero);
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {

            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                TriggerTask();
                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(this.triggerEle.isTopElement);
                chatModel.ShowChat(this.triggerEle.ChatPos.position, this.triggerChatStr,"", () => { isChatAni = false; }, true, ChatOffset.mid);
                InitATItem();
                elementContent_baoxiang.gameObject.Show();
                elementContent_mima.gameObject.Show();

            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(this.triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }
    public override void TaskGot()
    {
        base.TaskGot();
        baoxiang[2].Hide();
    }
    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        // Closes panel 2 if it is open, then hides the chest target and the panel's skip button;
        // the banner target is left as it is.
        if (tC_Game2_TSC_DALSAVEX.isInOpen)
        {
            tC_Game2_TSC_DALSAVEX.CloseWindow();
        }
        elementContent_baoxiang.gameObject.Hide();
        if (tC_Game2_TSC_DALSAVEX.skipButton.gameObject.activeSelf)
        {
            tC_Game2_TSC_DALSAVEX.skipButton.gameObject.Hide();
        }
    }
}
