/*
 * Runs a timing task in which clicking each element sends its matching hudie transform toward pos,
 * with a travel time that depends on the element index. Every arrival plays the shu armature for a
 * second and adds to sum. The first arrival starts a 0.5 s window, and only if all elements have
 * arrived by its end does prop fly out to endPos and show. Otherwise a failure window leads to a
 * retry prompt that resets through GameAgain or fails the task through CloseGame.
 */
using DragonBones;
using DG.Tweening;
using UnityEngine;

///绫线
public class AT_TaskBase_GX_TWG : AT_TaskBase
{
    public Transform pos;
    public Transform[] hudie;
    public AT_CollectElement prop;
    public float endTime;
    public Vector3 endPos;
    public UnityArmatureComponent shu;

    private Vector3[] startPos;

    private int sum;



    public override void Awake()
    {
        base.Awake();
        shu.animation.Stop();
    }

    protected override void InitATItem()
    {
        // GameAgain restores positions before calling this again, so the recapture still records
        // the original positions.
        startPos = new Vector3[this.ATelements.Count];
        for (int i = 0; i < this.ATelements.Count; i++)
        {
            this.ATelements[i].ElementContent.SetBoxState(true);
            int tempInt = i;
            startPos[i] = hudie[i].localPosition;
            // Existing click actions are removed first, so rebinding on retry does not stack
            // handlers.
            this.ATelements[i].ElementContent.RmL_AllAction();
            this.ATelements[i].ElementContent.AddL_ClickAction(() => this.ClickAchieveItem(tempInt));
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        this.ATelements[clickItemIndex].ElementContent.SetBoxState(false);

        // The duration is endTime minus one second per step below index 2. Example with endTime 5:
        // index 0 takes 3 s, index 1 takes 4 s and index 2 takes 5 s. Clicking index 2 first and
        // index 0 two seconds later makes them arrive together.
        hudie[clickItemIndex].transform.DOMove(pos.position, endTime - 1f * (2 - clickItemIndex)).SetEase(Ease.Linear).OnComplete(
            () => 
            {
                isGameOver(clickItemIndex);
            });
        Debug.Log(endTime - 0.8f * (2 - clickItemIndex));
    }

    private void isGameOver(int clickItemIndex)
    {
        sum++;
        HCUtils.TimeTween(1, ()=> 
        {
            shu.animation.Play(null, -1);
        }, ()=> 
        {
            shu.animation.Stop();
        });
        // Only the first arrival schedules the check. Later arrivals just raise sum, and arrivals
        // after the 0.5 s check do not change the result.
        if (sum == 1)
        {
            HCUtils.TimeTween(0.5f, null, () =>
            {
                if (sum >= ATelements.Count)
                {
                    HCUtils.Show(prop.MainObj);
                    prop.ElementContent.transform.localScale = Vector3.one * 0.6f;
                    prop.transform.DOLocalMove(endPos, 0.7f).SetEase(Ease.OutBack)
                    .OnComplete(() => prop.Show());
                }
                else
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(
                    () =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(
                    GameAgain, CloseGame, "胜败乃兵家常事， 您要重新来过吗？", this.achievementID);
                    }, 621, this.achievementID);
                }
            });
        }
    }

    private void GameAgain()
    {
        sum = 0;
        for (int i = 0; i < startPos.Length; i++)
        {
            // Kills tweens without completing them, so an interrupted flight never reaches
            // isGameOver.
            this.hudie[i].transform.DOKill(false);
            this.hudie[i].localPosition = startPos[i];
        }
        this.InitATItem();
    }

    private void CloseGame()
    {
        this.TaskManualFail();
    }
}
