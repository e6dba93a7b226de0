/*
 * Runs an open-the-box game in which each click opens a box, shows a sprite behind it, and makes
 * one random draw that decides whether this box holds the doubleperson sprite. A win locks all
 * boxes and completes the task a second later. Three misses in a round lock clicks and lead from
 * the fail window into a retry prompt; its retry path re-enables clicks and clears the miss count.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_HB_SH : AT_IssueTask
{
    public Sprite openSpr;
    public Sprite[] person;
    public Sprite doubleperson;
    public SpriteRenderer[] sprRender;

    private int count = 0;

    /// <summary>
    /// Upper bound of the draw in IsGameOver. It shrinks with each draw and never drops below 1,
    /// and GameAgain leaves it unchanged, so the odds keep rising across retries.
    /// </summary>
    private int randIndex = 9;

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        #region 视频打点
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        #endregion
        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        ATelements[clickItemIndex].ElementContent.SprteR.sprite = openSpr;
        // Counted before the win check, so a winning third click still wins.
        count++;
        if (IsGameOver(clickItemIndex))
        {
            for (int i = 0; i < ATelements.Count; i++)
            {
                ATelements[i].ElementContent.SetBoxState(false);
            }
            HCUtils.TimeTween(1, null, () =>
             {
                 CompleteTask(Vector3.zero);
             });
        }
        else
        {
            if (count == 3)
            {
                for (int i = 0; i < ATelements.Count; i++)
                {
                    ATelements[i].ElementContent.SetClickState(false);
                }
                HCUtils.TimeTween(1, null, () =>
                 {

                     LevelCommonEffectMgr.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                     {
                         LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "胜败乃兵家常事， 您要重新来过吗？", achievementID);
                     }, "", achievementID);
                 });
            }
        }

    }

    private void CloseGame()
    {
        TaskManualFail();
    }

    private void GameAgain()
    {
        count = 0;
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetClickState(true);
        }
    }

    private bool IsGameOver(int index)
    {
        HCUtils.Show(sprRender[index].gameObject);
        // A win needs rand == 0, a chance of 1/randIndex: the first click is 1 in 9, then 1 in 8,
        // then 1 in 7. Once randIndex reaches 1, every draw wins.
        int rand = Random.Range(0, randIndex);
        randIndex--;
        if (randIndex == 0)
        {
            randIndex = 1;
        }
        if (rand < 1)
        {
            sprRender[index].sprite = doubleperson;
            return true;
        }
        else
        {
            sprRender[index].sprite = person[Random.Range(0, person.Length)];
            return false;
        }
    }
}
