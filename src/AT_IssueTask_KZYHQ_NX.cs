/*
 * Runs a placing puzzle. The player selects one of six items, then clicks one of six desks to
 * place it, which collects the item, locks the desk and shows the matching placed-item object.
 * ClickAchieveItem and Z_ClickDesk share the selection in isSelect and lastClickIndex. Z_ClickDesk
 * records which item went to which desk in checkIndex. After six placements the task succeeds only
 * if desk i holds item i; otherwise a failure window runs TaskManualFail.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AT_IssueTask_KZYHQ_NX : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent;
    public TC_Game2_KZYHQ_NX tC_Game2_KZYHQ_NX;
    public ChatElement chatElement;
    public GameObject[] ATItemObj_Down;
    /// <summary>
    /// Placed-item objects indexed [desk, item], filled from ATItemObj_Down row by row; e.g. [2, 3]
    /// is entry 15.
    /// </summary>
    private GameObject[,] _ATItemObj_Down = new GameObject[6, 6];

    //点击次数
    private int clickCount;
    //桌子角落的image
    public Image[] desks;
    //选中标记bool
    private bool[] isSelect = new bool[6];
    //判定的数组
    int lastClickIndex = -1;
    /// <summary>
    /// checkIndex[desk] holds the item placed on that desk.
    /// </summary>
    int[] checkIndex = new int[6];

    //初始化
    void Start()
    {
        elementContent.AddL_ClickAction( () => {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2);
        } );
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                _ATItemObj_Down[i, j] = ATItemObj_Down[i * 6 + j];
            }
        }
        for (int i = 0; i < desks.Length; i++)
        {
            // Desks start clickable. Each desk is switched off once it receives an item, so a desk
            // takes one item.
            desks[i].raycastTarget = true;
        }

        // After a delay of 1, the helper bubble is set up with configured text and opened.
        HCUtils.TimeTween(1, null, () =>
        {
            chatElement.Init_Chat(1, true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1607).Item1);
            chatElement.ClickChat();
        });
    }

    /// <summary>
    /// Selecting an item enlarges it by 1.3 and shrinks the previously selected item back. Clicking
    /// the selected item again leaves it selected.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex){
        ATelements[clickItemIndex].ClickChat();
        if (lastClickIndex != -1 && isSelect[lastClickIndex] == true && lastClickIndex != clickItemIndex)
        {
            isSelect[lastClickIndex] = false;
            ATelements[lastClickIndex].transform.localScale /= 1.3f;
        }

        if (isSelect[clickItemIndex] == false)
        {
            isSelect[clickItemIndex] = true;
            ATelements[clickItemIndex].transform.localScale *= 1.3f;
            lastClickIndex = clickItemIndex;
        }
    }

    /// <summary>
    /// Places the selected item on desk index, which must be 0–5 to fit checkIndex. Nothing happens
    /// until an item is selected. Placing clears the selection, so a desk click without a new
    /// selection only re-runs the final check.
    /// </summary>
    public void Z_ClickDesk(int index)
    {
        //处理
        if(lastClickIndex == -1)
        {
            return;
        }
        //触发效果
        if (isSelect[lastClickIndex])
        {
            clickCount++;
            //记录是在哪个桌子点击的
            checkIndex[index] = lastClickIndex;
            isSelect[lastClickIndex] = false;
            ATelements[lastClickIndex].transform.localScale /= 1.3f;
            
            //播放音效
            Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
            //关闭碰撞体
            ATelements[lastClickIndex].ElementContent.SetBoxState(false);
            //记录线索收集状态
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
            //飞到右上角
            ATelements[lastClickIndex].TaskMoveUp(Vector3.zero, false);
            //闪光晕开提示
            if (isEleShowEffect) { ATelements[lastClickIndex].ShowEffect(); }
            desks[index].raycastTarget = false;
            // Shows the object for this pair; e.g. item 4 on desk 1 shows _ATItemObj_Down[1, 4].
            HCUtils.Show(_ATItemObj_Down[index, lastClickIndex]);
        }

        //判定
        if (clickCount == 6)
        {
            // Succeeds only when every desk received the item with its own index.
            if (checkIndex[0] == 0 && checkIndex[1] == 1 && checkIndex[2] == 2 && checkIndex[3] == 3 && checkIndex[4] == 4 && checkIndex[5] == 5) {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(delegate {
                    CompleteTask(Vector3.zero);
                }, achievementID) ;
            } else {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(TaskManualFail, 1608, achievementID);
            }
        }
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        // The close button, which TaskGot shows, is hidden once the task is done.
        HCUtils.Hide(tC_Game2_KZYHQ_NX.obj_Close);
        chatElement.Init_Chat(0, true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1609).Item1) ;
    }

    public override void TaskGot()
    {
        base.TaskGot();
        HCUtils.Show(tC_Game2_KZYHQ_NX.obj_Close);
    }

    public override void TaskManualFail()
    {
        base.TaskManualFail();
        chatElement.Init_Chat(0, true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1609).Item1);
    }
}
