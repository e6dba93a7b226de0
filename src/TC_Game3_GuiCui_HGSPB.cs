/*
 * Runs a four-digit code lock panel. Each button cycles its digit from 0 to 9 and shows the
 * matching sprite. After every click, CheckResult compares all digits to password. A full match
 * shows the success window, then closes the panel and completes the task. A watched ad shows the
 * password digits and completes the task at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game3_GuiCui_HGSPB : BaseGamePanel
{
    public Transform skip_btn;
    public AT_BaseTask_GC_HGSPB taskComp;

    public List<Button> buttons;

    public List<Sprite> sprites;

    private int[] password =  new int[4] { 5, 1, 3, 7 };
    /// <summary>
    /// Current digit for each button index, all 0 at first.
    /// </summary>
    private Dictionary<int, int> passward_dic = new Dictionary<int, int>();

    public override void InitPanel()
    {
        HCUtils.Show(skip_btn);
        if (isInit)
        {
            return;
        }
        isInit = true;

        for (int i = 0; i < buttons.Count; i++)
        {
            // Added only once, guarded by isInit, so keys are never added twice.
            passward_dic.Add(i, 0);
            int idx = i;
            buttons[i].onClick.AddListener(delegate
            {

                ClickButtonOfIndex(idx);
            });
        }
    }

    void ClickButtonOfIndex(int idx)
    {
        int index = passward_dic[idx];
        // Wraps after 9, so a button showing 9 goes back to 0; sprites needs ten entries.
        index = index + 1 > 9 ? 0 : index + 1;

        buttons[idx].GetComponent<Image>().sprite = sprites[index];

        passward_dic[idx] = index;

        CheckResult();
    }

    void CheckResult()
    {
        // Button 0 must reach 5, which takes five clicks from 0.
        for (int i = 0; i < passward_dic.Count; i++)
        {
            if (passward_dic[i] != password[i])
                return;
        }

        HCUtils.Hide(skip_btn);
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            taskComp.finishElement.Show();
            taskComp.CompleteTask();
        }, taskComp.achievementID);
    }

    public override void CloseWindow()
    {
        HCUtils.Hide(skip_btn);
        base.CloseWindow();
    }

    public void OnClickSkipButton()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }

    void SeeAdCallBack(bool f)
    {
        if (f)
        {
            HCUtils.Hide(skip_btn);
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].GetComponent<Image>().sprite = sprites[password[i]];
            }
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                CloseWindow();
            }, taskComp.achievementID);
            // Here the task completes before the window closes; in CheckResult it waits for the
            // window callback.
            taskComp.finishElement.Show();
            taskComp.CompleteTask();
        }
    }
}
