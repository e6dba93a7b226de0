/*
 * Runs a guessing task. InitTask shows mianju, hides didi and picks a random element index as the
 * answer. Clicking the answer moves it aside and makes it clickable once more to collect it and
 * complete the task. A wrong click shows a fail text and a fail window, then offers a retry or
 * giving up.
 */
using UnityEngine;
using DG.Tweening;
#pragma warning disable CS0246

public class AT_IssueTask_NMJ_TWG : AT_IssueTask
{

    public GameObject mianju;
    public GameObject didi;
    private int tempIndex;
    public override void InitTask()
    {
        base.InitTask();
 
            mianju.Show();
            didi.Hide();
        // The int overload of Range excludes its maximum, so the answer is 0, 1, 2 or 3. It stays
        // fixed across retries until InitTask runs again.
        tempIndex = UnityEngine.Random.Range(0, 4);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
        if (tempIndex == clickItemIndex)
        {
            ATelements[clickItemIndex].transform.Translate(Vector3.right * 0.2f);
            ATelements[clickItemIndex].ElementContent.SetBoxState(true);
            // Old click actions are removed before the new one is set, so the second click
            // collects the element instead of guessing again.
            ATelements[clickItemIndex].ElementContent.RmL_AllAction();
            ATelements[clickItemIndex].ElementContent.SetL_ClickAction(() =>
            {
                ATelements[clickItemIndex].TaskMoveUp(Vector3.zero);
                if (isEleShowEffect)
                {
                    ATelements[clickItemIndex].ShowEffect();
                }
                didi.Show();
                CompleteTask(Vector3.zero);
            });
        }
        else
        {

            // Only the clicked element's box reopens, for its chat. The other boxes stay closed
            // until GameAgain reopens them.
            ATelements[clickItemIndex].ElementContent.SetBoxState(true);
            ATelements[clickItemIndex].Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(611).str);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, 612,achievementID);
            }, 613, achievementID);

        }
    }
    private void GameAgain()
    {
       
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(true);
        }
    }
    private void CloseGame()
    {
        
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
        TaskManualFail();
    }
}
