/*
 * A betting race. After the trigger is clicked, the player picks one of three items, which then
 * race toward the trans_Target points at random speeds. The first item to arrive calls KillAll,
 * which stops all three tweens, shows a win or lose line over the chosen item, and completes or
 * fails the task depending on whether the winner is chooseID. infos supplies the four lines used:
 * chosen, win, lose and the prompt shown over every item.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Task_0_SJJB_SY : AT_IssueTask
{
    /// <summary>
    /// 目标
    /// </summary>
    public Transform[] trans_Target;
    /// <summary>
    /// 线
    /// </summary>
    public GameObject obj_Xian;

    public GameObject obj_Dragon;

    Tween target0;
    Tween target1;
    Tween target2;

    string[] infos = new string[] { "冲鸭！我是最棒的！", "我赢啦！", "我输了- 。-", "选我！" };

    int chooseID = -1;

    bool isClick;
    public override void Awake()
    {
        base.Awake();
        // Splash objects stay hidden until the race starts.
        SetShuiHuaState(false);
    }

    public override void InitTask()
    {
        base.InitTask();
        obj_Dragon.Hide();
        triggerEle.ElementContent.SprteR.color = HCUtils.alpha1Color;
        // Replaces the built-in lines with configured text; the order must match the indices used
        // below: 0 chosen, 1 win, 2 lose, 3 prompt.
        infos = MonoSingleton<CFGMananger>.Instance.GetDynamicText(new int[]
        {
            102,103,104,105
        }).Item1;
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
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                //这里件事情触发
                obj_Dragon.Show();
                triggerEle.ElementContent.SprteR.color = HCUtils.alpha0Color;
                // Set directly here, where the other issue tasks shown call TriggerTask.
                isTaskTrigger = true;
                //点击事物触发游戏
                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(false);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => {
                    isChatAni = false;
                }, true, ChatOffset.mid);

                InitATItem();
                // After 0.3 s every item shows the prompt line.
                HCUtils.TimeTween(.3f, null, ShowChatStr);
            }
            else
            {
                FailToCLick();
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

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(infos[0],
            ATelements[clickItemIndex].ChatPos.position, ATelements[clickItemIndex].isTopElement, null, null, 8, 0, ChatOffset.mid);
        // All boxes are closed, so only one pick is made per race.
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }

        chooseID = clickItemIndex;
        // The race starts 3.5 s after the pick.
        HCUtils.TimeTween(3.5f, null, () =>
        {
            SetShuiHuaState(true);
            // With SetSpeedBased, the second DOMove argument is a speed, so Range(1f, 2f) * 2
            // gives 2 to 4 units per second and a random finish order. Items 0 to 2 and targets 0
            // to 2 are used by fixed index.
            target0 = ATelements[0].transform.DOMove(trans_Target[0].transform.position, UnityEngine.Random.Range(1f, 2f) * 2).SetSpeedBased(true).OnComplete(() =>
            {
                KillAll(0);
            });
            target1 = ATelements[1].transform.DOMove(trans_Target[1].transform.position, UnityEngine.Random.Range(1f, 2f) * 2).SetSpeedBased(true).OnComplete(() =>
            {
                KillAll(1);
            });
            target2 = ATelements[2].transform.DOMove(trans_Target[2].transform.position, UnityEngine.Random.Range(1f, 2f) * 2).SetSpeedBased(true).OnComplete(() =>
            {
                KillAll(2);
            });
        });
    }

    void KillAll(int sucID)
    {
        SetShuiHuaState(false);
        MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(GetStr(sucID),
            ATelements[chooseID].ChatPos.position, ATelements[chooseID].isTopElement, null, null, 8, 0, ChatOffset.mid);
        obj_Dragon.Hide();
        triggerEle.ElementContent.SprteR.color = HCUtils.alpha1Color;
        obj_Xian.Hide();
        // Killing the other tweens here keeps their OnComplete from firing, so only the first
        // arrival decides the result.
        target0.Kill();
        target1.Kill();
        target2.Kill();
        if (sucID == chooseID)
        {
            CompleteTask(Vector3.zero);
        }
        else
        {
            TaskManualFail();
        }

    }
    string GetStr(int sucID)
    {
        if (sucID == chooseID)
        {
            return infos[1];
        }
        else
        {
            return infos[2];
        }

    }

    void ShowChatStr()
    {

        for (int i = 0; i < ATelements.Count; i++)
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(infos[3],
             ATelements[i].ChatPos.position, ATelements[i].isTopElement, null, null, 8, 0, ChatOffset.mid);
        }
    }

    public void SetShuiHuaState(bool state)
    {
        for (int i = 0; i < obj_Shuihua.Length; i++)
        {
            obj_Shuihua[i].SetActive(state);
        }

    }

    public GameObject[] obj_Shuihua;

}
