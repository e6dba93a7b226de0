/*
 * Gated task whose items unlock in stages through two side interactions. Each ren click advances
 * the shui objects and counts toward three. Each tree click sways three branches, and from the
 * third click on, sends six leaves to their pos targets, which calls UnLockObj. Items 0 and 1 open
 * after three ren clicks, items 3 to 5 after the leaves land, item 2 only when both counts have
 * reached three, and items above index 5 are clickable from InitATItem on.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_SMGS_LN : AT_IssueTask
{
    [Space(20)]
    public ChatElement[] ren; //障碍物
    public GameObject[] ren2;//f动画
    public GameObject[] shui;
    public Transform[] yezi;//6个叶子
    public Transform[] pos;//6个位置
    public BoxCollider2D shu;
    public Transform[] shuZhi;//3个粉红色小圆心

    int clickRenCount;//点击人的次数
    int clickShuCount;//点击树的次数

    string dialogTxt;
    bool isOneUnLock;

    public override void InitTask()
    {
        // Resets the scene on each init: every ren is visible, its ren2 and shui are hidden, and
        // then only shui[0] is shown as the first stage. ren2 and shui are indexed with ren, so
        // they need at least ren.Length entries.
        for (int i = 0; i < ren.Length; i++)
        {
            HCUtils.Show(ren[i].gameObject);
            HCUtils.Hide(ren2[i]);
            HCUtils.Hide(shui[i]);
        }
        HCUtils.Show(shui[0]);

        //因为成就8是树根的
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[13] == false) return;

        base.InitTask();
    }

    protected override void InitATItem()
    {
        dialogTxt = MonoSingleton<CFGMananger>.Instance.GetDynamicText(2506).Item1;
        for (int i = 0; i < ATelements.Count; i++)
        {
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            // Indices above 5 are clickable at once. Indices 0 and 1 only get the dialog text
            // here, and 0 to 5 get no click action here, waiting for Z_ClickRen or UnLockObj.
            if (temp > 5)
            {
                ATelements[i].InitControlAndID(this);//显示长按的图标
                ATelements[i].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(temp); });
            }
            else if (i < 2)
            {
                ATelements[i].chatStr = dialogTxt;
            }
        }

        for (int i = 0; i < ren.Length; i++)
        {
            int temp = i;
            ren[temp].enabled = true;
            // Removing the old actions first keeps a repeated InitATItem from stacking duplicate
            // handlers on the same ren.
            ren[temp].ElementContent.RmL_AllAction();
            ren[temp].ElementContent.SetL_ClickAction(() => { Z_ClickRen(temp); });
        }
        shu.enabled = true;
    }

    /// <summary>
    /// Same accept-or-fail flow as the other issue tasks, with no game panel opened; InitATItem
    /// wires the staged clicks only after the collect box accepts.
    /// </summary>
    protected override void ClickTriggerEle()
    {
        if (isChatAni == true) return;
        isChatAni = true;

        if (isTaskTrigger == false)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()) == true)
            {
                TriggerTask();
                triggerEle.TriggerGame();

                //聊天气泡的生成
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, isTriggerEle: true, chatOffset);

                InitATItem();
            }
            else { FailToCLick(); }          

            return;
        }

        chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
        {
            isChatAni = false;
        });
    }

    public void Z_ClickRen(int index)
    {
        clickRenCount++;

        // Trace: the first click hides shui[0] and shows shui[1], the second hides shui[1] and
        // shows shui[2], and the third and later show every shui.
        if (clickRenCount < 3)
        {
            HCUtils.Hide(shui[clickRenCount - 1]);
            HCUtils.Show(shui[clickRenCount]);
        }
        else { for (int i = 0; i < shui.Length; i++) HCUtils.Show(shui[i]); }

        // At three ren clicks, items 0 and 1 become clickable. Item 2 also opens here if the tree
        // already has three clicks, which covers the order where the tree finished first.
        if (clickRenCount >= 3)
        {
            for (int i = 0; i < 2; i++)
            {
                int temp = i;
                ATelements[temp].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(temp); });
            }

            //如果人树已经点击完了的话
            if (clickShuCount >= 3)
                ATelements[2].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(2); }); 
        }

        HCUtils.Show(ren2[index]);
        HCUtils.Hide(ren[index].gameObject);
    }

    public void Z_ClickShu()
    {
        clickShuCount++;

        //树转到初始位置
        shuZhi[0].transform.DOLocalRotate(new Vector3(0, 0, -35), 0);
        shuZhi[1].transform.DOLocalRotate(new Vector3(0, 0, -25), 0);
        shuZhi[2].transform.DOLocalRotate(new Vector3(0, 0, -25), 0);

        // Each branch turns 10 degrees further over 0.5 s and yoyos back, so one sway lasts 1 s.
        // Only branch 2's completion checks the click count.
        shuZhi[0].transform.DOLocalRotate(new Vector3(0, 0, -45), 0.5f).SetLoops(2, LoopType.Yoyo);
        shuZhi[1].transform.DOLocalRotate(new Vector3(0, 0, -35), 0.5f).SetLoops(2, LoopType.Yoyo);
        shuZhi[2].transform.DOLocalRotate(new Vector3(0, 0, -35), 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
        {
            //如果已经点击了3次
            if (clickShuCount >= 3)
            {
                //让6片叶子飘出来
                for (int i = 0; i < yezi.Length; i++)
                {
                    int temp = i;
                    yezi[temp].SetParent(shuZhi[0].parent.parent);
                    yezi[temp].DOLocalMove(pos[temp].localPosition, 2).OnComplete(() =>
                    {
                        UnLockObj();
                    });
                }

            }
        });
    }

    void UnLockObj()
    {
        // All six leaf tweens call here; the flag lets only the first call add handlers.
        if (isOneUnLock == true) return;
        isOneUnLock = true;

        //开启人树的触发
        for (int i = 3; i < 6; i++)
        {
            int temp = i;
            ATelements[temp].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(temp); });
        }
        ATelements[2].chatStr = dialogTxt;

        //如果人树已经点击完了的话
        if (clickShuCount >= 3 && clickRenCount >= 3)
            ATelements[2].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(2); });

        // Hiding the tree stops any further tree clicks.
        HCUtils.Hide(shu.gameObject);
    }
}
