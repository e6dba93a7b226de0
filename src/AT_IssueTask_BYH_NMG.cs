/*
 * Runs a collect task where wrong items fail it. Each achievement click reveals the next child of
 * completeItems. Clicking any child of others fails the task once, opens the fail window and shows
 * a chat bubble at that item. The gameOver flag is shared by all these paths: it is set at Start
 * when completion flag 7 is already on, on the first wrong click, and on completion, and after
 * that wrong clicks do nothing.
 */
using UnityEngine;

public class AT_IssueTask_BYH_NMG : AT_IssueTask
{
    public Transform completeItems;
    public Transform others;

    private bool gameOver;
    private int totalNum;

    private void Start()
    {
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[7])
        {
            for (int i = 0; i < completeItems.childCount; i++)
            {
                HCUtils.Show(completeItems.GetChild(i));
            }

            gameOver = true;
        }
    }

    protected override void InitATItem()
    {
        base.InitATItem();

        SetEvent();
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);

        // totalNum counts clicks, so completeItems needs one child per achievement item; children
        // are shown in index order.
        HCUtils.Show(completeItems.GetChild(totalNum));
        totalNum++;
    }

    private void SetEvent()
    {
        for (int i = 0; i < others.childCount; i++)
        {
            var oth = others.GetChild(i).GetComponent<AT_TaskItem>();
            oth.ElementContent.SetBoxState(true);
            oth.ElementContent.SetL_ClickAction(() =>
            {
                if (gameOver) return;
                TaskManualFail();
                gameOver = true;
                var info = MonoSingleton<CFGMananger>.Instance.GetDynamicText(411);
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(null, 410, achievementID);

                var tempObj = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>
                   .Instance.ChatModelMidTran);

                tempObj.chatStrDuringTime = 2f;
                tempObj.SetCutTextState(true);
                // The bubble returns itself to the pool when its callback runs.
                tempObj.ShowChat(oth.ChatPos.position, info.Item1, (mod) => { mod.InPool(0f); }, null, 1, oth.chatOffset);
            });
        }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        gameOver = true;
    }

    public override void TaskGot()
    {
        base.TaskGot();
    }
}
