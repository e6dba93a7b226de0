/*
 * Timed shopping task. After acceptance and a countdown-start window, the items become clickable
 * and a 30-second countdown runs with a skip button. Each item click adds its AT_TaskItem_LSDLB_LN
 * price to totalPrice, updates sum and floats a +price label; a total from 31 to 32 stops the
 * countdown and completes the task. When time runs out, a fail window leads to a retry-or-close
 * choice: GameAgain resets the items and restarts the count, and CloseGame fails the task. The
 * skip button plays an ad and completes the task only if the ad reports success.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AT_IsuueTask_LSDLB_LN : AT_IssueTask
{
    [Space(20)]
    public Text timer;//计时器
    public Text price;//消费额
    public Text sum;//总额

    public GameObject skipBtn;

    float totalPrice;

    protected override void ClickTriggerEle()
    {
        if (isChatAni == true) return;
        isChatAni = true;

        if (isTaskTrigger == false)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo()) == true)
            {
                TriggerTask();
                triggerEle.TriggerGame();

                //聊天气泡的生成
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                // The items are wired and the timer starts only after the bubble and the
                // countdown-start window both finish, so nothing is clickable during the intro.
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0.35f, () =>
                    {
                        InitATItem();
                        ShowCountDown();
                        HCUtils.Show(skipBtn);
                    });
                }, isTriggerEle: true, chatOffset);
            }
            else { FailToCLick(); }

            return;
        }

        chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
        {
            isChatAni = false;
        });
    }

    /// <summary>
    /// This handler calls no AddTaskInfo and does not refresh the chat; progress is only the price
    /// total that IsGameOver checks.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        ATelements[clickItemIndex].isShowTipsEffect = false;

        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());

        //等级任务表现改变
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);

        if (isEleShowEffect) ATelements[clickItemIndex].ShowEffect();

        // The price lookup expects every element to be an AT_TaskItem_LSDLB_LN.
        totalPrice += (ATelements[clickItemIndex] as AT_TaskItem_LSDLB_LN).price;
        sum.text = totalPrice.ToString();
        ShowPrice((ATelements[clickItemIndex] as AT_TaskItem_LSDLB_LN).price);

        IsGameOver();
    }

    void ShowCountDown()
    {
        //AD按钮的隐藏和出现
        HCUtils.Show(skipBtn);

        // The coroutine is started by name so that StopCoroutine("PlayCountDown") in IsGameOver
        // and SkipGame can stop it.
        StartCoroutine("PlayCountDown");
    }
    //倒计时
    IEnumerator PlayCountDown()
    {
        // Shows 30 down to 1, one second each, then 0, so about 30 seconds pass before the fail
        // window opens.
        for (int i = 30; i > 0; i--)
        {
            timer.text = i.ToString();
            yield return new WaitForSeconds(1);
        }
        timer.text = "0";

        HCUtils.Hide(skipBtn);

        // The fail window uses text ID 2522, and the retry window uses 2523, with GameAgain and
        // CloseGame as its two choices.
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, 2523, achievementID);
        }, 2522, achievementID);
    }

    void ShowPrice(float pri)
    {
        // Zero-duration tweens snap the label to full alpha at y 140; it then fades out while
        // rising to y 190 over one second.
        price.DOFade(1, 0);
        price.transform.DOLocalMoveY(140, 0);
        price.text = "+￥" + pri.ToString();

        price.DOFade(0, 1);
        price.transform.DOLocalMoveY(190, 1);
    }

    void IsGameOver()
    {
        // The range is inclusive: prices summing to 31.5 complete the task, while 30 or 33 do not.
        // Prices only add up, so once a total passes 32, only the timer can end that round.
        if (totalPrice >= 31f && totalPrice <= 32f)
        {
            StopCoroutine("PlayCountDown");
            price.text = string.Empty;
            timer.text = string.Empty;
            totalPrice = 0;

            for (int i = 0; i < ATelements.Count; i++) ATelements[i].ElementContent.SetBoxState(false);

            CompleteTask(Vector3.zero);
        }
    }

    void CloseGame()
    {
        price.text = string.Empty;
        timer.text = string.Empty;
        sum.text = string.Empty;

        totalPrice = 0;
        for (int i = 0; i < ATelements.Count; i++) ATelements[i].ElementContent.SetBoxState(false);

        TaskManualFail();
    }

    void GameAgain()
    {
        // Restores each item's sprite scale, position and color, plus its box and click state,
        // undoing changes made by earlier clicks.
        for (int i = 0; i < ATelements.Count; i++)
        {
            int temp = i;
            HCUtils.Show(ATelements[temp].MainObj);
            ATelements[temp].ElementContent.SprteR.transform.localScale = Vector3.one;
            ATelements[temp].ElementContent.SprteR.transform.localPosition = Vector3.zero;
            ATelements[temp].ElementContent.SprteR.color = Color.white;
            ATelements[temp].ElementContent.SetBoxState(true);
            ATelements[temp].ElementContent.SetClickState(true);

            // Clearing the actions first keeps each retry from adding a second ClickAchieveItem
            // handler.
            ATelements[temp].ElementContent.RmL_AllAction();
            ATelements[temp].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(temp); });
        }

        totalPrice = 0;
        ShowCountDown();
    }

    void SeeAd()
    {
        // Passes 10 and an absolute ID built from achievementID and the level ID; the result comes
        // back through SeeAdCallBack.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    void SeeAdCallBack(bool f)
    {
        if (f == true)
        {
            Debug.Log("看广告成功，跳过玩法");
            SkipGame();
        }
        else { Debug.Log("看广告失败，无法跳过"); }
    }

    public void OnClickSkipButton()
    {
        SeeAd();
        // The button stays hidden after a failed ad while the countdown keeps running.
        HCUtils.Hide(skipBtn);
    }

    /// <summary>
    /// Ends the round as a success without the price check.
    /// </summary>
    void SkipGame()
    {
        StopCoroutine("PlayCountDown");
        price.text = string.Empty;
        HCUtils.Hide(price.gameObject);
        for (int i = 0; i < ATelements.Count; i++) ATelements[i].ElementContent.SetBoxState(false);

        CompleteTask(Vector3.zero);
    }
}
