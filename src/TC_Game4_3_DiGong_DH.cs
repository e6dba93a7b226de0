/*
 * Drives the DiGong puzzle: each scripture button lights its own mark once, and the sixth accepted
 * click plays a chain of effects that ends by opening the door and showing the task's finish
 * element. Start registers a level handler that sets the same final state at once when entry 10 of
 * the achievement completion info is true. That handler uses the same fill amounts the animation
 * tweens to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 功能：地宫核心
/// </summary>
public class TC_Game4_3_DiGong_DH:BaseGamePanel {
    [Space(20)]
    public Button[] jingwen_buttons;
    public GameObject[] jingwen_liang;

    public GameObject[] huoju_modules;
    public GameObject[] diaoxiang_dian;

    public Image[] tieshuiImages;
    public Image[] jiguangImages;

    public GameObject jujiaodian;
    public GameObject baozhu_jihuo;

    public GameObject door;

    public AT_TaskBase aT_TaskBase_jgsl;

    public GameObject bigZheZhao;
    /// <summary>
    /// Counts accepted clicks; each button is disabled when clicked, so reaching six needs six
    /// different buttons.
    /// </summary>
    private int clickTimes = 0;

    private void Start()
    {
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() => {
            bool isComplete = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[10];
            if (isComplete)
            {
                // jingwen_buttons is indexed up to jingwen_liang.Length, so it must have at least
                // as many entries.
                for (int i = 0; i < jingwen_liang.Length; i++)
                {
                    HCUtils.Show(jingwen_liang[i]);
                    jingwen_buttons[i].interactable = false;
                }
                for (int i = 0; i < diaoxiang_dian.Length; i++)
                {
                    HCUtils.Show(diaoxiang_dian[i]);
                }
                for (int i = 0; i < huoju_modules.Length; i++)
                {
                    HCUtils.Show(huoju_modules[i]);
                }
                // These fill values equal the GameSuccess targets, so a restored panel looks the
                // same as one that just finished.
                tieshuiImages[0].fillAmount = 0.75f;
                tieshuiImages[1].fillAmount = 0.75f;

                jiguangImages[0].fillAmount = 0.808f;
                jiguangImages[1].fillAmount = 0.849f;
                jiguangImages[2].fillAmount = 0.842f;
                jiguangImages[3].fillAmount = 0.808f;

                HCUtils.Show(jujiaodian);
                HCUtils.Show(baozhu_jihuo);
                HCUtils.Hide(door);
            }
        });
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    /// <summary>
    /// Plays its own open animation instead of calling the base: the panel scales from 0 to 1 in
    /// 0.35 s with OutBack while obj_Close is hidden. The close button and bigZheZhao appear only
    /// when the scale ends.
    /// </summary>
    public override void OpenGameWindow(System.Action action)
    {
        #region 更改
        if (obj_Close != null) { HCUtils.Hide(obj_Close); }
        HCUtils.Show(main);
        HCUtils.Show(zhezhao);
        main.transform.localScale = Vector3.zero;
        main.transform.DOScale(1, 0.35f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            if (obj_Close != null) { HCUtils.Show(obj_Close); }
            if (!bigZheZhao.activeSelf) { HCUtils.Show(bigZheZhao); }
        });
        #endregion

        closeAc = action;
        InitPanel();

    }
    /// <summary>
    /// 点击经文按钮
    /// </summary>
    /// <param name="index"></param>
    public void Z_ClickJingWen(int index) {
        clickTimes++;
        // Disabling the button keeps a second click on it from counting again.
        jingwen_buttons[index].interactable = false;
        HCUtils.Show(jingwen_liang[index]);
        if (clickTimes == 6) {
            StartCoroutine(GameSuccess());
        }
    }

    private IEnumerator GameSuccess()
    {
        // Torches appear one every 0.2 s, so four torches take 0.8 s before the fills start.
        for (int i = 0; i < huoju_modules.Length; i++)
        {
            HCUtils.Show(huoju_modules[i]);
            yield return new WaitForSeconds(0.2f);
        }
        // Both tieshuiImages fills go to 0.75 over 1.5 s after a 0.4 s delay; only the second
        // one's completion drives the rest, which works because both share the same timing.
        DOTween.To(() => {

            return tieshuiImages[0].fillAmount;
        },(x)=> {

            tieshuiImages[0].fillAmount = x;
        },0.75f, 1.5f).SetDelay(0.4f);

        DOTween.To(() => {
             return tieshuiImages[1].fillAmount;
        }, (x) => {
             tieshuiImages[1].fillAmount = x;
        }, 0.75f, 1.5f).SetDelay(0.4f).OnComplete(()=> {
            // Next, the statue points show and the four jiguangImages fills run together for 0.7
            // s, each to its own target.
            for(int i = 0; i < diaoxiang_dian.Length; i++)
            {
                HCUtils.Show(diaoxiang_dian[i]);
            }
            DOTween.To(() =>
            {
                return jiguangImages[0].fillAmount;
            }, (x) =>
            {
                jiguangImages[0].fillAmount = x;
            }, 0.808f, 0.7f);

             DOTween.To(() =>
             {
                 return jiguangImages[1].fillAmount;
             }, (x) =>
             {
                 jiguangImages[1].fillAmount = x;
             }, 0.849f, 0.7f);

             DOTween.To(() =>
             {
                 return jiguangImages[2].fillAmount;
             }, (x) =>
             {
                 jiguangImages[2].fillAmount = x;
             }, 0.842f, 0.7f);

             DOTween.To(() =>
             {
                 return jiguangImages[3].fillAmount;
             }, (x) =>
             {
                 jiguangImages[3].fillAmount = x;
             }, 0.808f, 0.7f).OnComplete(()=> {
                 HCUtils.Show(jujiaodian);
                 HCUtils.Show(baozhu_jihuo);
                 HCUtils.Hide(door);
                 aT_TaskBase_jgsl.finishElement.Show();
             });
        });
    }
}
