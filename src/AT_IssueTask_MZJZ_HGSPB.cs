/*
 * Runs a click-the-appearing-target game. Once InitATItem starts it, Update picks a random entry
 * of fishs after 3 seconds and then every 8 or 9 seconds. Each time it resets that entry's click
 * flags, plays the splash sprite and starts its animation. A target click raises fishNum and hides
 * the current fish, and clickYuFu counts once, one second after its click. The task completes when
 * fishNum reaches 8 and clickYuFu has counted, whichever happens last. AT_TaskItem_HGSPB calls
 * PlayOnceSprite back from its animation event.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AT_IssueTask_MZJZ_HGSPB : AT_IssueTask
{
    public AT_TaskItem clickYuFu;
    public List<AT_TaskItem_HGSPB> fishs;
    public HCUvPlay_Sprite sprite_comp;

    private bool isGameRun;
    private float show_time;
    private bool isClick;
    private int fishNum;
    private bool isClickYuFu;
    private AT_TaskItem_HGSPB fish;
    private float d_t = 0;

    /// <summary>
    /// Replaces the base InitTask without calling it. It marks finishElement initialised, enables
    /// the elements, sets the goal and wires the trigger element's click.
    /// </summary>
    public override void InitTask()
    {
        finishElement.isInit = true;
        ChangeATElementState(true);
        // Nine counts in total: eight targets plus the single clickYuFu count.
        setCount = 9;
        triggerEle.InitTriggerState(finishElement, this);
        triggerEle.ElementContent.SetL_ClickAction(ClickTriggerEle);

    }

    protected override void InitATItem()
    {
        //对基础类当中的任务目标物体进行出事画
        base.InitATItem();
        isGameRun = true;
        show_time = 3;
        for (int i = 0; i < fishs.Count; i++)
        {
            fishs[i].ElementContent.SetL_ClickAction(() =>
            {
                // isClick lets only one click count per appearance; Update clears it when it picks
                // the next target.
                if (isClick) return;
                isClick = true;
                Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

                fishNum++;
                // Keeps nowCount one ahead of fishNum once clickYuFu has counted. For example,
                // fishNum 3 with nowCount 3 gives 4; with nowCount 2 it gives 3.
                nowCount = nowCount > fishNum - 1 ? fishNum + 1 : fishNum;
                MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
                chatModel.FlashChatStr(triggerChatStr, GetChatStr());

                fish.ShowEffect();
                // Zero scale hides the current target; PlayMoveAnim restores scale 1 when a target
                // is next shown.
                fish.MainObj.transform.localScale = new Vector3(0, 0);
                fish.ShowNameInfo(MonoSingleton<LevelSceneMananger>.Instance.GetSouNameColor());
                // Stops AnimationEvent from playing the splash for a target that has already been
                // clicked.
                fish.isClickHide = true;

                // Reaching 8 stops Update from showing targets; completion still waits for
                // clickYuFu if it has not counted yet.
                if (fishNum >= 8)
                {
                    isGameRun = false;
                    if (isClickYuFu)
                    {
                        CompleteTask(Vector3.zero);
                    }
                }
            });
        }

        clickYuFu.ElementContent.SetL_ClickAction(() => {
            var dragonBones = clickYuFu.ElementContent.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>();
            dragonBones.animation.Play("02", -1);
            clickYuFu.ElementContent.SetBoxState(false);
            clickYuFu.isShowTipsEffect = false;
            clickYuFu.ShowEffect();
            clickYuFu.ShowNameInfo(MonoSingleton<LevelSceneMananger>.Instance.GetSouNameColor());

            // Counts clickYuFu one second after its click and switches its animation back to 01.
            // It also completes here if all 8 targets were already clicked.
            HCUtils.TimeTween(1, null, ()=> {
                isClickYuFu = true;
                nowCount++;
                MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo());
                chatModel.FlashChatStr(triggerChatStr, GetChatStr());

                dragonBones.animation.Play("01", -1);
                if (fishNum >= 8) CompleteTask(Vector3.zero);
            });
        });
    }

    public void PlayOnceSprite(bool isOver = false)
    {
        MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_ShuiHua_HGSPB");
        // Places the splash at the current fish's local position, so fish must be set before this
        // call.
        sprite_comp.transform.localPosition = new Vector3(fish.transform.localPosition.x, fish.transform.localPosition.y, 0);
        HCUtils.Show(sprite_comp.transform);
        sprite_comp.Play();
        // When called with isOver (from the animation event), this clears fish after positioning
        // the splash.
        if (isOver) fish = null;
        HCUtils.TimeTween(1, null, () => {
            HCUtils.Hide(sprite_comp.transform);
        });
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);

        // Turns off tip effects on every element once the task completes.
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].isShowTipsEffect = false;
        }
    }

    public override void CloseTask()
    {
        base.CloseTask();

        // Same tip-effect shutdown when the task is closed.
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].isShowTipsEffect = false;
        }
    }

    private void PlayMoveAnim()
    {
        HCUtils.Show(fish.transform);
        fish.MainObj.transform.localScale = new Vector3(1, 1);
        fish.PlayAnimation(this);
    }

    void Update()
    {
        // Nothing spawns before InitATItem sets isGameRun or after 8 targets are counted.
        if(!isGameRun) return;
        d_t += Time.deltaTime;
        if (d_t > show_time)
        {
            d_t = 0;
            // The next interval is 8 or 9 seconds, because the integer Range excludes 10.
            show_time = UnityEngine.Random.Range(8, 10);
            int idx = Random.Range(0, fishs.Count);
            fish = fishs[idx];
            fish.isClickHide = false;
            isClick = false;
            PlayOnceSprite();
            PlayMoveAnim();
        }
    }
}
