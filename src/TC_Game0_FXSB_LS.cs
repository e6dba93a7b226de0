/*
 * Runs a four-digit combination puzzle. Each button cycles its displayed digit, and after every
 * click the shown digits are compared position by position with pwds. A full match hides the skip
 * button and opens the shared success window, whose callback closes this panel and completes
 * taskComp. The skip button instead plays an ad and, on success, fills in the digits and takes the
 * same success path. InitTC must supply taskComp before a win or a skip.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TC_Game0_FXSB_LS : BaseGamePanel
{
    public System.Collections.Generic.List<Button> pwd_btns;
    public Transform skip_btn;
    private AT_Issue_FoXiangShouBan taskComp;
    private int[] pwds = new int[] { 5, 4, 1, 8 };
    private bool isCanClick = true;

    public void InitTC(AT_Issue_FoXiangShouBan comp)
    {
        taskComp = comp;
    }

    public override void InitPanel()
    {
        HCUtils.Show(skip_btn);
        // skip_btn is shown on every open, but the digit listeners are added only once.
        if (isInit) return;
        isInit = true;
        for (int i = 0; i < pwd_btns.Count; i++)
        {
            int idx = i;
            pwd_btns[i].onClick.AddListener(() =>
            {
                ClickPWDOfIndex(idx);
            });
        }
    }

    private void ClickPWDOfIndex(int clickIdx)
    {
        if (!isCanClick) return;
        // Input stays locked until CheckResult finds a mismatch; after a full match it is never
        // unlocked.
        isCanClick = false;
        Text text = pwd_btns[clickIdx].transform.GetChild(0).GetComponent<Text>();
        int num = int.Parse(text.text);
        num++;
        // Wraps after nine: 9 becomes 10, then 0.
        num = num > 9 ? 0 : num;
        text.text = num.ToString();
        CheckResult();
    }

    private void CheckResult()
    {
        for (int i = 0; i < pwd_btns.Count; i++)
        {
            // Button index i also indexes pwds, which holds four targets.
            if (int.Parse(pwd_btns[i].transform.GetChild(0).GetComponent<Text>().text) != pwds[i])
            {
                isCanClick = true;
                return;
            }
        }
        HCUtils.Hide(skip_btn);
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            taskComp.CompleteTask(Vector3.zero);
        }, taskComp.achievementID);
    }

    public void OnclickSkipButton()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallback, 10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallback(bool f)
    {
        if (f)
        {
            AtuoSucc();
            HCUtils.Hide(skip_btn);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                CloseWindow();
                taskComp.CompleteTask(Vector3.zero);
            }, taskComp.achievementID);
        }
    }

    public void AtuoSucc()
    {
        for (int i = 0; i < pwd_btns.Count; i++)
        {
            pwd_btns[i].transform.GetChild(0).GetComponent<Text>().text = pwds[i].ToString();
        }
    }

    public override void CloseWindow()
    {
        HCUtils.Hide(skip_btn);
        base.CloseWindow();
    }
}
