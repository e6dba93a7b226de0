/*
 * Gates element 5 behind a first click on p66. While achievement 13 is incomplete, clicking p66
 * once repositions p65 and p66 and starts both chats. It also sets isShow, which ClickAchieveItem
 * needs before element 5 counts. Clicking element 0 additionally shows pJI's chat.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_JMJZ_HGSPB : AT_IssueTask
{
    public ChatElement p65;
    public AT_TaskItem_HGSPB p66;
    public AT_TaskItem_HGSPB pJI;
    private bool isShow;
    
    void Start() {
        if (!MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[13]) //未完成
        {
            p66.ElementContent.SetClickState(true);
            p66.ElementContent.SetL_ClickAction(()=>{
                if (isShow) return;
                isShow = true;
                p65.transform.localPosition = new Vector3(-4.8f, -1.8f, 0);
                p65.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(909).Item1);

                p66.transform.localPosition = new Vector3(-4.4f, -1f, 0);
                p66.Init_Chat(false, "");
            });
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // Clicks on element 5 are ignored until p66's click handler has set isShow.
        if (clickItemIndex == 5 && !isShow) return;
        base.ClickAchieveItem(clickItemIndex);
        if (clickItemIndex == 0)
        {
            pJI.ShowChat();
        }
    }
}
