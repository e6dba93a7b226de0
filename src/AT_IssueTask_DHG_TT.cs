/*
 * Runs a timed pick game. After a three-second wait the task elements are shuffled among their
 * starting positions and scaled up, and the player must click element 0 before the round timer
 * ends. Five correct picks complete the task. A wrong pick or a timeout opens the fail window,
 * whose retry path resets the counters and restarts after three seconds. isClick and isOver let
 * each round take one click and ignore clicks after the end.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_DHG_TT : AT_IssueTask
{
    private List<Vector3> poss = new List<Vector3>();
    private Tween tween;
    private bool isFirst = true;

    private int clickNum;
    private bool isOver;
    private bool isClick;

    protected override void InitATItem()
    {
        base.InitATItem();
        for(int i = 0; i < ATelements.Count; i++)
        {
            Vector3 p = ATelements[i].transform.localPosition;
            poss.Add(p);
        }
        HCUtils.TimeTween(3, null, () =>
        {
            StartGame();
        });
    }

    private void StartGame()
    {
        RandomArrayOrder(poss);
        for(int i =0;i< ATelements.Count; i++)
        {
            ATelements[i].transform.localPosition = poss[i];
            ATelements[i].transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.5f);
        }
        isClick = false;
        // The first round allows three seconds and later rounds one; isFirst is read here before
        // it is cleared below. The tween is kept so that a click can kill it.
        tween = HCUtils.TimeTween(isFirst?3:1, null, () =>
         {
             // With no click the round fails, and the elements are hidden either way.
             if (!isClick)
             {
                 isOver = true;
                 MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                 {
                     MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                     {
                         isClick = false;
                         clickNum = 0;
                         isFirst = true;
                         isOver = false;
                         HCUtils.TimeTween(3, null, () =>
                         {
                             StartGame();
                         });
                     }, () =>
                     {
                         TaskManualFail();
                     }, 1204,achievementID);
                 }, 1205,achievementID);

             }
             HideView();

         });
        isFirst = false;
    }

    /// <summary>
    /// 将数组的元素进行随机排列 
    /// </summary>
    /// <param name="array">数组变量</param>
    /// <typeparam name="T">泛型</typeparam>
    private void RandomArrayOrder<T>(List<T> array)
    {
        System.Random ran = new System.Random();
        // Fisher–Yates shuffle: Next(i+1) returns 0..i, so each slot swaps with itself or an
        // earlier one, and a list of zero or one item is unchanged.
        for (int i = array.Count - 1; i > 0; i--)
        {
            
            int ranIndex = ran.Next(i + 1);
            //依次选取数组下标
            //交换
            T item = array[i];
            array[i] = array[ranIndex];
            array[ranIndex] = item;
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isOver || isClick)
            return;
        isClick = true;
        // Killing the round timer stops its timeout from also failing a round that was answered.
        tween.Kill();
        HideView();
        // Element 0 is the correct pick. A correct pick below five starts the next round after one
        // second.
        if(clickItemIndex == 0)
        {
            clickNum++;
            if(clickNum >= 5)
            {
                CompleteTask(Vector3.zero);
                isOver = true;
                return;
            }
        }
        else
        {
            isOver = true;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                {
                    clickNum = 0;
                    isFirst = true;
                    isOver = false;
                    isClick = false;
                    HCUtils.TimeTween(3, null, () =>
                    {
                        StartGame();
                    });
                }, () =>
                {
                    TaskManualFail();
                }, 1204,achievementID);
            }, 1206,achievementID);
            return;
        }
        HCUtils.TimeTween(1, null, () =>
        {
            StartGame();
        });
    }

    private void HideView()
    {
        for(int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].transform.DOScale(new Vector3(0, 0, 0), 0.5f);
        }
    }
}
