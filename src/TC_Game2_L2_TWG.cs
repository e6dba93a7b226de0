/*
 * Runs a five-bell order puzzle in which each click plays the bell's clip, swings the bell and
 * records its index until five clicks are in. IsGameOver then completes the task only if the bells
 * were struck in index order. Otherwise it opens the fail window, whose retry calls GameAgain to
 * clear the record. ActiveBtns must run before the first click because it allocates the record and
 * enables the buttons.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game2_L2_TWG : BaseGamePanel
{
    public AT_IssueTask_RCZB_TWG aT_IssueTask_RCZB_TWG;
    public Button[] btns;
    /// <summary>
    /// Clicked bell indices in click order, one slot per button. index is the next free slot.
    /// </summary>
    int[] count;
    int index = 0;
    [Space(10)]
    string[] audioClipNames = new string[5] { "Audio_BianZhong1_TWG", "Audio_BianZhong2_TWG", "Audio_BianZhong3_TWG", "Audio_BianZhong4_TWG", "Audio_BianZhong5_TWG" };

    public AT_ClickDoor13_TWG aT_ClickDoor13_TWG;
    public Button skipButton;

    public override void CloseWindow()
    {
        if (obj_Close != null) HCUtils.Hide(obj_Close);
        main.transform.DOScale(0, 0.35f).SetEase(Ease.InBack).OnComplete(() =>
            {
                HCUtils.Hide(zhezhao);
                HCUtils.Hide(main);
                closeAc?.Invoke();
                MonoSingleton<LevelSceneMananger>.Instance.CloseGamePanel();
                 aT_ClickDoor13_TWG.openIndex = 2;
            });
        if (skipButton.gameObject.activeSelf) HCUtils.Hide(skipButton.gameObject);
    }

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);

        if (aT_IssueTask_RCZB_TWG.isTrigger[1])
        {
            HCUtils.TimeTween(0.35f, null, () => { HCUtils.Show(skipButton.gameObject); });
        }
    }

    public void ActiveBtns()
    {
        count = new int[btns.Length];
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = true;
        }
    }

    public void ClickBtn(int number)
    {
        MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio(audioClipNames[number]);
        count[index++] = number;
        // The 20-degree rotation plays twice as a yoyo, swinging the bell out and back.
        btns[number].transform.DOLocalRotate(new Vector3(0, 0, 20), 0.5f, RotateMode.FastBeyond360).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutQuad);
        // The fifth click disables every bell before the check, so no further click is recorded
        // until GameAgain.
        if (index == 5)
        {
            for (int i = 0; i < btns.Length; i++)
            {
                btns[i].enabled = false;
            }
            IsGameOver();
        }
    }

    private void IsGameOver()
    {
        // Success needs count[i] == i for every slot. Example: clicks 0,1,3,2,4 fail at slot 2
        // because 3 != 2, and only 0,1,2,3,4 completes.
        for (int i = 0; i < count.Length; i++)
        {
            if (count[i] != i)
            {
                if (skipButton.gameObject.activeSelf) HCUtils.Hide(skipButton.gameObject);
                HCUtils.TimeTween(1, null, () =>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, 628, -1);
                    }, 627, -1);
                });
                return;
            }
        }
        if (skipButton.gameObject.activeSelf) HCUtils.Hide(skipButton.gameObject);
        HCUtils.Hide(obj_Close);
        aT_IssueTask_RCZB_TWG.CompleteTask(Vector3.zero);
    }

    void GameAgain()
    {
        // Resetting the slot pointer and clearing the record lets the next five clicks start from
        // slot 0.
        index = 0;
        for (int i = 0; i < count.Length; i++)
        {
            btns[i].enabled = true;
            count[i] = 0;
        }
        // The skip button is offered again because the fail path hid it.
        HCUtils.Show(skipButton.gameObject);
    }

    private void CloseGame()
    {
        aT_IssueTask_RCZB_TWG.TaskManualFail();
    }

    public void Z_MoveLevel(int index)
    {
        aT_IssueTask_RCZB_TWG.finishElement.Hide();
        aT_IssueTask_RCZB_TWG.finishElement.ElementContent.SetL_ClickAction(aT_IssueTask_RCZB_TWG.TaskGot);
        aT_IssueTask_RCZB_TWG.finishElement.SetLocalPositionZ(-5);
        aT_IssueTask_RCZB_TWG.ChangeATElementState(false);
        aT_IssueTask_RCZB_TWG.triggerEle_TWG[this.gameID + index - 1].Init_Chat(false, "");
        CloseWindow();
        HCUtils.TimeTween(0.5f, null, () => { MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(this.gameID + index); });
    }

    void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_RCZB_TWG.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    void SeeAdCallBack(bool f)
    {
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            SkipGame();
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }

    public void OnClickSkipButton()
    {
        SeeAd();
    }

    void SkipGame()
    {
        if (skipButton.gameObject.activeSelf) HCUtils.Hide(skipButton.gameObject);
        // Skipping disables the bells and completes the task without checking any order.
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].enabled = false;
        }
        aT_IssueTask_RCZB_TWG.CompleteTask(Vector3.zero);
    }
}
