/*
 * The second tent panel. The lazhu button starts disabled and is enabled by the YGB task's
 * trigger; clicking it reveals ygb, shows the mask, dims the sprite and puts out the fire. The
 * chest opens once, with visual 2 appearing 0.1 s after the others. If achievement 8 was complete
 * on load, the chest shows opened with visual 2 hidden.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game2_ZhangPeng2_DH : BaseGamePanel
{
    [Space(20)]
    public GameObject ygb;
    public Button lazhuButton;

    public AT_IssueTask_YGB_DH aT_IssueTask_YGB_DH;
    public GameObject mask;
    public GameObject zhuhuo;
    public SpriteRenderer spriteRenderer;
    public GameObject[] baoxiang;
    public Button baoxiang_button;
    public AT_TaskItem aT_TaskItem_FSS;
  
    public AT_IssueTask_FSS_DH aT_IssueTask_FSS_DH;

    private void Start()
    {
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() =>
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[8])
            {
                baoxiang_button.interactable = false;
                HCUtils.Hide(baoxiang[0]);
                HCUtils.Show(baoxiang[1]);
                HCUtils.Hide(baoxiang[2]);
            }
        });
        HCUtils.Hide(ygb);
        lazhuButton.interactable = false;
    }

    public void Z_ClickLaZhu()
    {
        HCUtils.Show(ygb);
        lazhuButton.interactable = false;
        HCUtils.Show(mask);
        // 144/255 gives an alpha of about 0.565.
        HCUtils.Alpha(spriteRenderer, 144f / 255f);
        HCUtils.Hide(zhuhuo);
    }

    public void Z_OpenBaoXiang()
    {
        // The FSS item's chat is switched off with Init_Chat(false) only while the FSS task hasn't
        // set isInitDXT.
        if(!aT_IssueTask_FSS_DH.isInitDXT)
        {
            aT_TaskItem_FSS.Init_Chat(false);
        }
        baoxiang_button.interactable = false;
        HCUtils.Hide(baoxiang[0]);
        HCUtils.Show(baoxiang[1]);
        HCUtils.TimeTween(0.1f, null, () => {
            HCUtils.Show(baoxiang[2]);
        });
    }
}
