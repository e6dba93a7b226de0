/*
 * Shows a retry prompt with two paths, each running the action stored at open time once the
 * 0.2-second shrink finishes: watching an ad leads to the continue action, and the close button
 * leads to the close action. The two OpenWindow overloads differ only in where the text comes
 * from. OpenNewGuideWindow swaps the ad and close buttons for a guide button that continues and
 * then closes. A souID other than -1 has its CollectBox time state switched on when the prompt
 * opens, and off again only on the ad path.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameAgainTC : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;

    public Text txt_StringInfo;
    public GameObject obj_Ad;
    public GameObject obj_GuideAd;
    public GameObject obj_Close;

    public Action closeAC;
    public Action continueAc;

    /// <summary>
    /// Kept from the last OpenWindow so that CloseWindow can switch the same id's time state back
    /// off.
    /// </summary>
    private int souID =-1;

    //プロンプトラベルの変更、最初の失敗、再挑戦の切り替え用失敗ウィンドウオープン
    public void OpenWindow(Action _continueAc, Action _closeAc,string info = "胜败乃兵家常事， 您要重新来过吗？", int _souID = -1)
    {
        // The normal buttons, in case the guide's prompt hid them.
        HCUtils.Show(obj_Close);
        HCUtils.Hide(obj_GuideAd);
        HCUtils.Show(obj_Ad);
        // Stored even when it is -1, which CloseWindow treats as no source.
        souID = _souID;
        if (souID != -1)
        {
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.BaseIDSetTimeState(souID, true);
        }
        txt_StringInfo.text = info;
        closeAC = _closeAc;
        continueAc = _continueAc;
        HCUtils.Show(zhezhao);
        HCUtils.Show(main);
        main.transform.localScale = Vector3.zero;
        main.transform.DOScale(1, 0.2f);
    }

    public void OpenWindow(Action _continueAc, Action _closeAc,int failTipChatText, int _souID = -1)
    {
        // The normal buttons, in case the guide's prompt hid them.
        HCUtils.Show(obj_Close);
        HCUtils.Hide(obj_GuideAd);
        HCUtils.Show(obj_Ad);
        souID = _souID;
        if (souID != -1)
        {
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.BaseIDSetTimeState(souID, true);
        }
        (txt_StringInfo.text, txt_StringInfo.font) = MonoSingleton<CFGMananger>.Instance.GetDynamicText(failTipChatText);
        closeAC = _closeAc;
        continueAc = _continueAc;
        HCUtils.Show(zhezhao);
        HCUtils.Show(main);
        main.transform.localScale = Vector3.zero;
        main.transform.DOScale(1, 0.2f);
    }


    //新規ガイド専用のオープンウインドウ、もう一度挑戦
    public void OpenNewGuideWindow(Action _continueAc,string info = "胜败乃兵家常事， 您要重新来过吗？")
    {
        // OpenWindow puts these buttons back for the normal prompt.
        HCUtils.Hide(obj_Close);
        HCUtils.Show(obj_GuideAd);
        HCUtils.Hide(obj_Ad);
        continueAc = _continueAc;
        // The guide's prompt only continues; a close action left by an earlier prompt must not run.
        closeAC = null;
        txt_StringInfo.text = info;
        HCUtils.Show(zhezhao);
        HCUtils.Show(main);
        main.transform.localScale = Vector3.zero;
        main.transform.DOScale(1, 0.2f);
    }

    public void Z_BtnLCick_NewGuide()
    {
        // continueAc runs at once, before the shrink starts.
        continueAc?.Invoke();
        // Passing false here also invokes closeAC after the fade, which the guide's prompt leaves
        // empty.
        CloseWindow(false);
    }
    //フルスクリーン広告を見る
    public void Z_Btnclick_ClickAD()
    {
        // The ad result arrives in AdvCallBack, not here.
        MonoSingleton<ADMgr>.Instance.PlayAD(AdvCallBack,11, MonoSingleton<LevelSceneMananger>.Instance.levelID);
    }

    public void Z_BtnClick_CLoseWindow()
    {
        CloseWindow(false);
    }


    /// <summary>
    /// A false result does nothing, so the prompt stays open for another try.
    /// </summary>
    private void AdvCallBack(bool f)
    {
        if (f)
        {
            CloseWindow(true);
        }
    }

    private void CloseWindow(bool isSeeAdv)
    {
        // Both actions run inside OnComplete, so they start only after the panel has shrunk and
        // been hidden.
        main.transform.DOScale(0, 0.2f).OnComplete(() =>
        {
            HCUtils.Hide(main);
            HCUtils.Hide(zhezhao);

            // true runs continueAc after clearing the time state; false runs closeAC instead,
            // never both.
            if (isSeeAdv)
            {
                if (souID != -1)
                {
                    MonoSingleton<LevelSceneMananger>.Instance.CollectBox.BaseIDSetTimeState(souID, false);
                }
                    continueAc?.Invoke();
            }
            else
            {
                closeAC?.Invoke();
            }
        });
    }
}
