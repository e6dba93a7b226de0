/*
 * Runs a photo puzzle. Five tourists each have two poses, held as pairs in _youke, and clicking a
 * tourist swaps its pose; maomao steps through up to five positions on each click. When the task
 * starts, the trigger click shows the puzzle elements and raises paopao, and clicking paopao
 * checks the arrangement. It succeeds only with tourists 1 and 3 in pose 0, the others in pose 1,
 * and maomao at position 1. Otherwise the fail windows offer GameAgain, which keeps the current
 * arrangement, or ending the task.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_YKZ_FHGZ : AT_IssueTask
{
    [Space(20)] 
    public ElementContent[] elementContents;
    public GameObject[] youke;
    /// <summary>
    /// _youke[i, 0] and _youke[i, 1] are the two poses of tourist i, filled from youke[2i] and
    /// youke[2i+1], so youke needs ten entries.
    /// </summary>
    private GameObject[,] _youke = new GameObject[5, 2];
    /// <summary>
    /// True while pose 0 of that tourist is shown.
    /// </summary>
    private bool[] isInJu = new bool[5];
    public Transform paopao;
    public Transform maomao;
    private ChatElement maoamoChatEle;
    public Transform[] maomaoTranPos;
    private int currentMaoMaoIndex;
    
    private void Start()
    {
        maoamoChatEle = maomao.GetComponent<ChatElement>();
        
        // Random.Range with ints excludes the upper bound. A roll of 1 is moved to 2, so maomao
        // never starts at position 1, the one the winning check needs.
        currentMaoMaoIndex = UnityEngine.Random.Range(0, maomaoTranPos.Length);
        if (currentMaoMaoIndex == 1)
        {
            currentMaoMaoIndex = 2;
            maomao.position = maomaoTranPos[2].position;
        }
        else
        {
            maomao.position = maomaoTranPos[currentMaoMaoIndex].position;
        }
        
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                _youke[i, j] = youke[2 * i + j];
            }
        }

        //游客初始化
        HCUtils.TimeTween(0.04f, null, () =>
        {
            for (int i = 0; i < 5; i++)
            {
                int num = UnityEngine.Random.Range(0, 2);
                _youke[i, num].Hide();
                if (num == 1)
                {
                    isInJu[i] = true;
                }
            }

            // This combination is exactly the winning tourist pattern, so tourist 0 is flipped to
            // keep the tourists from starting solved.
            if (_youke[0, 1].activeSelf && _youke[1, 0].activeSelf && _youke[2, 1].activeSelf &&
                _youke[3, 0].activeSelf && _youke[4, 1].activeSelf)
            {
                _youke[0, 1].Hide();
                _youke[0, 0].Show();
                isInJu[0] = true;
            }
        });
        
        // Registered in Start, so paopao clicks reach ClickXiangJi whether or not the task has
        // been triggered.
        paopao.GetComponent<ElementContent>().AddL_ClickAction(ClickXiangJi);
    }

    /// <summary>
    /// index must be 0 to 4. Each call swaps which pose is shown and keeps isInJu in step.
    /// </summary>
    public void Z_ClickYouKe(int index)
    {
        if (isInJu[index])
        {
            isInJu[index] = false;
            _youke[index, 1].Show();
            _youke[index, 0].Hide();
        }
        else
        {
            isInJu[index] = true;
            _youke[index, 0].Show();
            _youke[index, 1].Hide();
        }
    }
    
    protected override void ClickTriggerEle()
    {
        //防止连点，连点会影响收集任务数量
        if (isChatAni)
        {
            return;
        }
        isChatAni = true;
        if (!isTaskTrigger)
        {
            //先尝试是否能点击
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this,GetTaskCountInfo()))
            {
                //任务开始
                TriggerTask();
                //触发按钮悬挂
                triggerEle.TriggerGame();
                //获取任务需求，用于放在头部聊天框
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                //聊天
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr,GetChatStr(), ()=>
                {
                    isChatAni = false;
                },true,chatOffset);

                //初始化物品
                for (int i = 0; i < elementContents.Length; i++)
                {
                    elementContents[i].gameObject.Show();
                }

                // Raises and grows paopao over 0.2s; ClickXiangJi shrinks it back.
                paopao.DOLocalMoveY(0.754f, 0.2f);
                paopao.DOScale(Vector3.one * 0.6f, 0.2f);
                
                maoamoChatEle.ElementContent.SetL_ClickAction(ClickMaoMao);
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

    private void ClickXiangJi()
    {
        paopao.Hide();
        // Resets paopao to local Y 0 and scale 0 so that GameAgain can animate it out again.
        paopao.DOLocalMoveY(0f, 0.1f);
        paopao.DOScale(Vector3.zero, 0.1f);
        
        if (isInJu[0] == false && isInJu[1] == true && isInJu[2] == false && isInJu[3] == true && isInJu[4] == false && currentMaoMaoIndex == 1)
        {
            for (int i = 0; i < elementContents.Length; i++)
            {
                elementContents[i].gameObject.Hide();
            }
            CompleteTask(Vector3.zero);
        }
        else
        {
            // 1025 and 1024 are passed to the two windows as given. The first window leads to the
            // second, whose choices are GameAgain or ending the task.
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                //玩家点击回到过去
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, () =>
                {//玩家点击结束游戏
                    TaskManualFail();
                    for (int i = 0; i < elementContents.Length; i++)
                    {
                        elementContents[i].gameObject.Hide();
                    }
                },1024,achievementID);//玩家点击回到过去

            },1025,achievementID);//loading窗口
        }
    }

    /// <summary>
    /// Restores only paopao and the maomao click; tourist poses and maomao's position stay as they
    /// were.
    /// </summary>
    private void GameAgain()
    {
        paopao.Show();
        paopao.DOLocalMoveY(0.754f, 0.2f);
        paopao.DOScale(Vector3.one * 0.6f, 0.2f);
        
        maoamoChatEle.ElementContent.SetL_ClickAction(ClickMaoMao);
    }
    
    private void ClickMaoMao()
    {
        // Cycles 0, 1, 2, 3, 4, 0, so maomaoTranPos needs at least five entries. From the usual
        // start of 2, four clicks (3, 4, 0, 1) reach the winning position.
        if (currentMaoMaoIndex < 4)
        {
            currentMaoMaoIndex++;
        }
        else
        {
            currentMaoMaoIndex = 0;
        }

        maomao.position = maomaoTranPos[currentMaoMaoIndex].position;
    }

    public override void TaskManualFail()
    {
        base.TaskManualFail();
        // Resets maomao's chat element with an empty string.
        maoamoChatEle.Init_Chat(false, "");
    }
}
