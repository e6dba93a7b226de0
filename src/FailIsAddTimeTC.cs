/*
 * Shows a pop-up for a failed source with its head icon, offering to close or to watch an ad.
 * While one pop-up is open, further failures queue their id and callback, and closing shows the
 * next queued one instead of hiding the panel. The close button reports false and a finished ad
 * reports true; both then go through CloseWindow, which turns the current id's time state off in
 * CollectBox. OpenSucWindow reuses the same panel for a success view without touching the queue or
 * the open flag.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FailIsAddTimeTC : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
    public GameObject obj_Suc;
    public GameObject obj_Fail;
    public Image img_HeadIcon;
    private Action<bool> endAC;
    private int souID = -1;
    /// <summary>
    /// True from the first OpenFallWindow until CloseWindow finds the queue empty.
    /// </summary>
    private bool isOpen;

    //当前发生源StateのIssue切り替え
    private void BaseIDSetHeadIcon(int id)
    {
        img_HeadIcon.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetIssueHead(id);
    }

    /// <summary>
    /// failQueen and failACQueen are filled and emptied together, so the n-th queued id pairs with
    /// the n-th queued callback.
    /// </summary>
    Queue<int> failQueen = new Queue<int>();
    Queue<Action<bool>> failACQueen = new Queue<Action<bool>>();

    /// <summary>
    /// 敗北ウィンドウオープン
    /// </summary>
    /// <param name="_endAC">終了時のコールバック</param>
    /// <param name="_souID">Issue Id</param>
    public void OpenFallWindow( Action<bool> _endAC , int _souID )
    {
        if (isOpen)
        {
            HCUtils.DLog(_souID);
            failQueen.Enqueue(_souID);
            failACQueen.Enqueue(_endAC);
            return;
        }
        isOpen = true;
        Singleton<AudioSourceManager>.Instance.PlayAudioLevelATFail();
        HCUtils.Hide(obj_Suc);
        HCUtils.Show(obj_Fail);
        souID = _souID;
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.BaseIDSetTimeState(souID,false);
        BaseIDSetHeadIcon(souID);
        endAC = _endAC;
        HCUtils.Show(zhezhao);
        HCUtils.Show(main);
        main.transform.localScale = Vector3.zero;
        main.transform.DOScale(1, 0.2f);
    }
    public void OpenSucWindow(int souID)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioLevelATSuc();
        HCUtils.Show(obj_Suc);
        HCUtils.Hide(obj_Fail);
        BaseIDSetHeadIcon(souID);
        HCUtils.Show(zhezhao);
        HCUtils.Show(main);
        main.transform.localScale = Vector3.zero;
        main.transform.DOScale(1, 0.2f);
    }
    //閉じる
    public void Z_BtnClick_CloseWindow()
    {
        // The callback runs before CloseWindow swaps in the next queued entry, so it still belongs
        // to the request being closed.
        endAC?.Invoke(false);
        CloseWindow();
    }

    //コールバック
    public void CloseWindow()
    {
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.BaseIDSetTimeState(souID, false);
        if (JudgeQueue())
        {
            souID = failQueen.Dequeue();
            endAC = failACQueen.Dequeue();
            main.transform.localScale = Vector3.zero;
            BaseIDSetHeadIcon(souID);
            main.transform.DOScale(1, 0.2f);
        }
        else
        {
            isOpen = false;
            Singleton<AudioSourceManager>.Instance.PlaClickAudioClip();
            main.transform.DOScale(0, 0.2f).OnComplete(() =>
            {
                HCUtils.Hide(zhezhao);
                HCUtils.Hide(main);
            });
        }
    }

    private bool JudgeQueue()
    {
        if (failQueen.Count == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    //広告を見る
    public void ClickSeeAdv()
    {
         // The statistics event and the ad request use the same absolute id, built from souID and
         // the level id.
         MonoSingleton<StatisticsMgr>.Instance.SetEvent("ditu_djjs", HCUtils.ConvertToAbsoluteID(souID,MonoSingleton<LevelSceneMananger>.Instance.levelID,true).ToString());
        MonoSingleton<ADMgr>.Instance.PlayAD(AdvCallBack, 9, HCUtils.ConvertToAbsoluteID(souID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }


    private void AdvCallBack(bool f)
    {
        if (f)//再生が終了したなら
        {
            endAC?.Invoke(true);
            CloseWindow();
            return;
        }
        // When f is false the window stays open and endAC is not called.
        Debug.Log("广告播放失败");
    }
}
