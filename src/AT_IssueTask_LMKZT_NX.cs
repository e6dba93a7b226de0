/*
 * Runs a pair-matching task. The first click swaps an element's sprite for its entry in sprites
 * and remembers the element. On the second click, an element four indices away collects both, and
 * the same element flips back. Any other element opens the failure window. The task completes when
 * the base count reaches a non-zero target.
 */
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_LMKZT_NX : AT_IssueTask
{
    [Space(20)]
    public Sprite[] sprites;
    /// <summary>
    /// Original sprites saved by InitATItem so flipped elements can be restored. It holds at most 8
    /// elements.
    /// </summary>
    private Sprite[] _sprites = new Sprite[8];
    /// <summary>
    /// Index of the first click of a pair; clickTimes is 1 while the second click is awaited.
    /// </summary>
    private int lastClickIndex = 0;
    private int clickTimes = 0;


    //重写方法
    protected override void InitATItem(){
        for (int i = 0; i < ATelements.Count; i++)
        {
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4f);   
            ATelements[i].InitControlAndID(this);                 
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            ATelements[i].ElementContent.SetL_ClickAction(delegate { ClickAchieveItem(temp); });
            _sprites[i] = ATelements[i].ElementSprite;
        }
    }

    //重写方法
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // Example: clicking 1 then 5, or 5 then 1, is a match that collects both and raises the
        // count by two. Clicking 1 then 1 flips 1 back, and 1 then 2 fails.
        if (clickTimes == 1)
        {
            //判断是否是相邻的
            //如果是相邻的
            if (clickItemIndex == lastClickIndex - 4 || clickItemIndex == lastClickIndex + 4)
            {
                //外侧
                //播放音效
                Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
                //关闭碰撞体
                ATelements[clickItemIndex].ElementContent.SetBoxState(false);
                //一般只会用到外侧的计数
                AddTaskInfo();
                //记录线索收集状态
                MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));

                //关闭点赞气泡显示新的计数
                chatModel.FlashChatStr(triggerChatStr, GetChatStr(),true);

                //飞到右上角
                ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false);
                //闪光晕开提示
                if (isEleShowEffect) { ATelements[clickItemIndex].ShowEffect(); }

                //上一个
                //关闭碰撞体
                ATelements[lastClickIndex].ElementContent.SetBoxState(false);
                //一般只会用到外侧的计数
                AddTaskInfo();
                //记录线索收集状态
                MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));

                //关闭点赞气泡显示新的计数
                chatModel.FlashChatStr(triggerChatStr, GetChatStr(),true);

                //飞到右上角
                ATelements[lastClickIndex].TaskMoveUp(Vector3.zero, false);
                //闪光晕开提示
                if (isEleShowEffect) { ATelements[lastClickIndex].ShowEffect(); }

                //完成条件后，显示任务完成
                if (nowCount == setCount && setCount != 0)
                {
                    // Checked only after both elements of the pair are counted, so the completing
                    // pair ends the task at the second element's chat position.
                    CompleteTask(ATelements[clickItemIndex].ChatPos.position);
                }
                // Resets for the next pair.
                clickTimes = 0;
                lastClickIndex = 0;
            }
            else if (clickItemIndex == lastClickIndex)
            {
                ATelements[lastClickIndex].ElementSprite = _sprites[clickItemIndex];
                clickTimes = 0;
                lastClickIndex = 0;
            }
            else
            {
                // On a mismatch the failure window opens and closes the task through
                // TaskManualFail.
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(TaskManualFail, 1610, achievementID);
                ATelements[lastClickIndex].ElementSprite = _sprites[lastClickIndex];
            }
        }
        else
        {
            // The first click shows the element's alternate sprite, so sprites needs an entry for
            // each element clicked.
            ATelements[clickItemIndex].ElementSprite = sprites[clickItemIndex];
            lastClickIndex = clickItemIndex;
            clickTimes ++;
        }
    }
}
