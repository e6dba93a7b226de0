/*
 * Bubble splash game: the player has count clicks to burst every AT_TaskItem_PaoPao_SH, and each
 * burst adds the children of its spawned object to splitWater. When the click budget runs out or a
 * droplet hits the wall, IsSplitWater waits 0.1 s and, once every tracked droplet is destroyed,
 * calls IsGameOver. Success completes the issue task; failure at zero clicks offers a retry
 * through GameAgain or a close that fails the task. A rewarded ad bursts every remaining bubble at
 * no cost.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game3_SHYD_SH : BaseGamePanel
{
    [Space(20)]
    public Sprite[] btnSpr;
    public GameObject btn;
    public Button skipBtn;
    public int count = 6;
    int[] clickCount;
    public List<GameObject> splitWater = new List<GameObject>();

    public AT_TaskItem_PaoPao_SH[] aT_TaskItem_PaoPao_SH;
    public AT_IssueTask_SHYD_SH aT_IssueTask_SHYD_SH;
    public Text countText;

    public override void OpenGameWindow(System.Action action)
    {
        // Scheduled before base.OpenGameWindow but runs 0.35 s later; it then shows the button,
        // the count and any droplets still alive from a previous visit.
        HCUtils.TimeTween(0.35f, null, () =>
        {
            btn.SetActive(true);
            countText.text = count.ToString();
            if (splitWater != null)
            {
                for (int i = 0; i < splitWater.Count; i++)
                {
                    if (splitWater[i] != null)
                    {
                        splitWater[i].Show();
                    }
                }
            }
        });
        base.OpenGameWindow(action);
    }

    public override void CloseWindow()
    {
        btn.SetActive(false);

        if (splitWater != null)
        {
            for (int i = 0; i < splitWater.Count; i++)
            {
                if (splitWater[i] != null)
                {
                    splitWater[i].Hide();
                }
            }
        }

        base.CloseWindow();
    }

    public void CountReduce()
    {
        count--;
        countText.text = count.ToString();
        if (count <= 0)
        {
            // Only bubbles already burst lose their box here; the rest keep it, but Z_Click
            // ignores clicks on them once count is 0.
            for (int i = 0; i < aT_TaskItem_PaoPao_SH.Length; i++)
            {
                if (aT_TaskItem_PaoPao_SH[i].i == 0)
                {
                    aT_TaskItem_PaoPao_SH[i].SetBoxState(false);
                }
            }
            IsSplitWater();
        }
    }

    public bool IsGameOver()
    {
        for (int i = 0; i < aT_TaskItem_PaoPao_SH.Length; i++)
        {

            // Any unburst bubble means no win. With clicks left, this returns false quietly and
            // play goes on; at zero it opens the fail and retry windows.
            if (aT_TaskItem_PaoPao_SH[i].i != 0)
            {
                if (count == 0)
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame,
                            "胜败乃兵家常事， 您要重新来过吗？", aT_IssueTask_SHYD_SH.achievementID);


                    }, "", aT_IssueTask_SHYD_SH.achievementID);


                }
                return false;
            }
        }
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {

            CloseWindow();
            aT_IssueTask_SHYD_SH.CompleteTask(Vector3.zero);

        }, aT_IssueTask_SHYD_SH.achievementID);
        for (int i = 0; i < aT_TaskItem_PaoPao_SH.Length; i++)
        {
            aT_TaskItem_PaoPao_SH[i].SetBoxState(false);
        }

        return true;
    }

    void CloseGame()
    {
        CloseWindow();
        aT_IssueTask_SHYD_SH.TaskManualFail();
    }

    void GameAgain()
    {
        for (int i = 0; i < aT_TaskItem_PaoPao_SH.Length; i++)
        {
            aT_TaskItem_PaoPao_SH[i].RandomPaoPao();
            // Restores the click budget to six and reopens every box after re-rolling the bubbles.
            count = 6;
            countText.text = count.ToString();
            for (int x = 0; x < aT_TaskItem_PaoPao_SH.Length; x++)
            {
                aT_TaskItem_PaoPao_SH[x].SetBoxState(true);
            }
        }
    }

    public void IsSplitWater()
    {
        HCUtils.TimeTween(0.1f, null, () =>
        {
            for (int i = 0; i < splitWater.Count; i++)
            {
                // Destroyed Unity objects compare equal to null, so a non-null entry is a droplet
                // still in flight, and the check waits for a later call.
                if (splitWater[i] != null)
                {
                    return;
                }
            }
            //此处调游戏胜利/失败
            IsGameOver();
        });
    }


    public void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10,
            HCUtils.ConvertToAbsoluteID(aT_IssueTask_SHYD_SH.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    void SeeAdCallBack(bool f)
    {
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            Z_Skip();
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

    private void Z_Skip()
    {
        for (int i = 0; i < aT_TaskItem_PaoPao_SH.Length; i++)
        {

            // Unburst bubbles burst without using clicks; their droplets then reach the wall and
            // end the game through IsSplitWater.
            aT_TaskItem_PaoPao_SH[i].SkipPaoPao();
            aT_TaskItem_PaoPao_SH[i].SetBoxState(false);

        }

        skipBtn.gameObject.Hide();
    }
}
