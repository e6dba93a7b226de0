/*
 * Runs a put-out-the-fires task over six elements in a shuffled order: only one small fire is
 * shown and armed at a time, and each click hides it and lights and arms the next one from
 * randomArray. clickTimes counts the clicks and picks the next slot in randomArray. Completion
 * shows the big fire, and InitSHHH shows it directly when achievement slot 2 is complete.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_SHHH_BJ : AT_IssueTask
{
    [Space(20)]
    public GameObject huo_big;
    public GameObject[] huo_small;
    /// <summary>
    /// This is the visit order of element indices, so it needs six elements and six huo_small
    /// entries to match.
    /// </summary>
    private int[] randomArray = new int[] { 0, 1, 2, 3, 4, 5 };
    /// <summary>
    /// Counts the fires handled so far; nothing here resets it.
    /// </summary>
    int clickTimes = 0;

    private void Start()
    {
        for (int i = 0; i < huo_small.Length; i++)
		{
			HCUtils.Hide(huo_small[i]);
		}
    }

    public void InitSHHH()
    {
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[2])
        {
            HCUtils.Show(huo_big);
        }
    }

    private void InitGame()
    {
        // Swaps each position with a random position anywhere in the array, so the result is
        // always a permutation of 0 to 5.
        for (int i = 0; i < randomArray.Length; i++)
        {
            int temp = 0;
            int index = Random.Range(0, randomArray.Length);
            temp = randomArray[i];
            randomArray[i] = randomArray[index];
            randomArray[index] = temp;
        }
        HCUtils.Show(huo_small[randomArray[0]]);
        ATelements[randomArray[0]].isShowTipsEffect = true;
        MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
    }

	public override void CompleteTask(Vector3 completePos)
	{
		base.CompleteTask(completePos);
        HCUtils.Show(huo_big);
    }

	protected override void ClickTriggerEle()
	{
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {
            bool isGot = MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
            if (isGot)
            {
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, true, ChatOffset.mid);
                for (int i = 0; i < ATelements.Count; i++)
                {
                    ATelements[i].Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(712).Item1);
                }
                InitGame();
                // The lambda reads clickTimes when it is clicked, not now. It still matches
                // because clickTimes only changes inside ClickAchieveItem, after the armed element
                // has been clicked.
                ATelements[randomArray[clickTimes]].ElementContent.SetL_ClickAction(()=> { ClickAchieveItem(randomArray[clickTimes]); });
            }
            else { FailToCLick(); }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        clickTimes++;
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        AddTaskInfo();
        MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false));
        chatModel.FlashChatStr(triggerChatStr, GetChatStr(), true);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);
        if (isEleShowEffect) ATelements[clickItemIndex].ShowEffect();
        // This guards the randomArray[clickTimes] lookups, because after the sixth click
        // clickTimes is 6 and the array ends at index 5. Example: with order {3,0,5,1,4,2}, the
        // first click on element 3 makes clickTimes 1, hides fire 3, shows fire 0 and arms element
        // 0.
        if (clickTimes <= 5)
        {
            ATelements[randomArray[clickTimes - 1]].isShowTipsEffect = false;
            ATelements[randomArray[clickTimes]].isShowTipsEffect = true;
            MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
            HCUtils.Hide(huo_small[clickItemIndex]);
            HCUtils.Show(huo_small[randomArray[clickTimes]]);
            if (clickTimes > 0)
            {
                ATelements[randomArray[clickTimes]].ElementContent.SetL_ClickAction(() => { ClickAchieveItem(randomArray[clickTimes]); });
            }
        }
        if (nowCount == setCount && setCount != 0)
        {
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
            // The last element's tip is turned off here because no next element takes it over.
            ATelements[randomArray[5]].isShowTipsEffect = false;
        }
    }
}
