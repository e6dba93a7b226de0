/*
 * Runs a three-floor timing game: a pointer spins, and the player presses stop while it overlaps a
 * randomly placed target, as reported by collider_comp. Start resets to floor 0 and begins
 * spinning. A hit enables next, which advances the floor and moves the target; next on the third
 * floor opens the success window and completes taskComp. A miss opens the fail window and then a
 * retry window, where retry restarts from floor 0 and quit closes the panel and fails the task. An
 * ad skip jumps straight to success.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TC_Game1_ZX_LS : BaseGamePanel
{
    public Transform pointer;
    public Transform goods;
    public Button stop_btn;
    private AT_Issue_ZangXiang taskComp;

    public Transform[] btn_texts;
    public Game1_TC_Collider_LS collider_comp;
    public Transform next_obj;
    public Button next_btn;
    public Button start_btn;
    public Text text;
    public Transform skip_btn;

    private bool isComplete;
    private int floor_idx;
    private Tween tweener;

    private bool isStarted;

    /// <summary>
    /// Prefix and suffix placed around the one-based floor number; replaced by dynamic text on the
    /// first InitPanel.
    /// </summary>
    private string[] info = new string[] { "第 ", " 层" };

    private bool isClick;
    private bool isFirst = true;

    private float rotate;

    public void InitTC(AT_Issue_ZangXiang comp)
    {
        taskComp = comp;
    }

    public override void InitPanel()
    {
        // Reopening after a start restarts the spin from the current angle, since CloseWindow
        // paused the previous tween.
        if (isStarted)
        {
            tweener = pointer.transform.DOLocalRotate(new Vector3(0, 0, 360 + pointer.localEulerAngles.z), 4 - floor_idx, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
        }
        HCUtils.Show(skip_btn);
        if (isInit) return;
        var dynamicText = MonoSingleton<CFGMananger>.Instance.GetDynamicText(new int[] { 1708, 1709 });
        info = dynamicText.Item1;
        text.font = dynamicText.Item2;

        isInit = true;
        text.text = info[0] + (floor_idx + 1) + info[1];
        isFirst = true;
        stop_btn.onClick.AddListener(() =>
        {
            if (isComplete) return;
            StopRotate();
        });
        next_btn.onClick.AddListener(() =>
        {
            if (isComplete) return;
            // isClick is set only by a stop that landed on the target, so next does nothing after
            // a miss or before stopping.
            if (!isClick) return;
            // Reached after a hit on the third floor (floor_idx 2), which ends the game.
            if (floor_idx >= 2)
            {
                isComplete = true;
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    CompleteGame();
                }, -1);
                taskComp.CompleteTask(Vector3.zero);
                return;
            }
            collider_comp.isShow = false;
            floor_idx++;
            RandomPointerPos();
            // The third floor swaps which of the two btn_texts labels is shown; InitGameData swaps
            // them back.
            if (floor_idx == 2)
            {
                HCUtils.Hide(btn_texts[0]);
                HCUtils.Show(btn_texts[1]);
            }
        });
        start_btn.onClick.AddListener(() =>
        {
            InitGameData();
            HCUtils.Hide(start_btn.gameObject);
            HCUtils.Show(stop_btn.gameObject);
            isStarted = true;
        });
    }

    private void InitGameData()
    {
        isComplete = false;
        floor_idx = 0;
        RandomPointerPos();
        HCUtils.Show(btn_texts[0]);
        HCUtils.Hide(btn_texts[1]);
    }

    private void StopRotate()
    {
        tweener.Pause();
        HCUtils.Hide(stop_btn.gameObject);
        // The spin is paused first, then collider_comp.isShow is read; false means the pointer was
        // not over the target.
        if (!collider_comp.isShow)
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                {
                    InitGameData();
                }, () =>
                {
                    CloseWindow();
                    taskComp.TaskManualFail();
                }, 1710, taskComp.achievementID);
            }, 1711, -1);
            return;
        }
        isClick = true;
    }

    private void RandomPointerPos()
    {
        text.text = info[0] + (floor_idx + 1) + info[1];
        // One full turn takes 4 - floor_idx seconds and loops forever: 4s on floor 0, 3s on floor
        // 1, 2s on floor 2.
        tweener = pointer.transform.DOLocalRotate(new Vector3(0, 0, 360 + pointer.localEulerAngles.z), 4 - floor_idx, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
        HCUtils.Show(stop_btn.gameObject);
        // The int overload yields 0 to 359 degrees.
        rotate = Random.Range(0, 360);
        next_obj.parent.localRotation = Quaternion.Euler(0, 0, rotate);
        // The target is flipped for angles 90 to 269: for example, 45 keeps scale (1,1,1) and 180
        // becomes (-1,-1,1).
        next_obj.localScale = ((rotate < 90) || (rotate >= 270)) ? new Vector3(1f, 1f, 1f) : new Vector3(-1f, -1f, 1f);
        isClick = false;
    }

    public override void CloseWindow()
    {
        HCUtils.Hide(skip_btn);
        // Null-conditional because no tween exists if the panel closes before start.
        tweener?.Pause();
        base.CloseWindow();
    }

    public void CompleteGame()
    {
        HCUtils.Hide(start_btn.gameObject);
        HCUtils.Hide(stop_btn.gameObject);
        HCUtils.Hide(next_obj);
        HCUtils.Hide(skip_btn);
        HCUtils.Hide(pointer);
        HCUtils.Show(goods);
        // Shows goods for two seconds, then closes the panel.
        HCUtils.TimeTween(2f, null, CloseWindow);
    }


    public void OnclickSkipButton()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallback, 10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallback(bool f)
    {
        if (f)
        {
            HCUtils.Hide(skip_btn);
            isComplete = true;
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                CompleteGame();
                taskComp.CompleteTask(Vector3.zero);
            }, taskComp.achievementID);
        }
    }
}
