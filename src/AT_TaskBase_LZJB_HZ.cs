/*
 * Runs a two-item find task. Setup pushes each element to local z -4, passes this task to its
 * InitControlAndID and binds its click to its own index. A click plays a sound, disables that
 * element's box and runs its move-up and feedback effects, and the second click shows the finish
 * element. Z_OnComplete counts arrivals and reopens the boxes of elements 0 and 1 on the second
 * one.
 */
using UnityEngine;
using DG.Tweening;
using QFramework;
using UnityEngine.UI;

public class AT_TaskBase_LZJB_HZ : AT_TaskBase
{
    /// <summary>
    /// Neither counter is reset in this class, so each == 2 check can pass only once.
    /// </summary>
    private int clickCount;
    private int arriveCount;

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        //播放音效
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        //关闭盒子的可点击状态
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        //开始上收鹅头特效
        ATelements[clickItemIndex].TaskMoveUp();//鹅头特效

        ATelements[clickItemIndex].ShowEffect();//鹅头会做出反馈动作

        clickCount++;

        //检测是否符合任务完成的条件（找到所有的鹅头）
        if (clickCount == 2)
        {
            finishElement.Show();
        }

    }

    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {

            (ATelements[i].transform).SetLocalPositionZ(-4);
            ATelements[i].InitControlAndID(this);
            // Each lambda needs its own copy of i; capturing the loop variable itself would make
            // every click report ATelements.Count.
            int temp = i;
            ATelements[i].ElementContent.SetL_ClickAction(()=> ClickAchieveItem(temp));//可任务物的点击事件初始化
        }
    }

    public void Z_OnComplete()
    {
        arriveCount++;

        if (arriveCount == 2)
        {
            ATelements[0].ElementContent.SetBoxState(true);
            ATelements[1].ElementContent.SetBoxState(true);
        }
    }
}
