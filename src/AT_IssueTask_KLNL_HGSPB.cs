/*
 * Plays an idle animation loop and reveals at_taskItem on demand. Update calls PlayAnim after a
 * random wait of 10 to 29 seconds, alternating a random pick of bird1 or bird2 with bird3.
 * Clicking at_taskItem, or clicking element 7 for the first time, moves the item into view through
 * ShowYuMao.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_KLNL_HGSPB : AT_IssueTask
{
    bool isAtLeft = true;
    public Animation anim;
    string[] animNames = new string[] { "bird1", "bird2" };
    public AT_TaskItem at_taskItem;
    bool isShow;
    private float total_time = 10f;  //几秒动画一次
    private float d_t = 0;

    void Start()
    {
        // Integer Range excludes 30, so each wait is a whole number from 10 to 29.
        total_time = Random.Range(10, 30);
        at_taskItem.ElementContent.AddL_ClickAction(() => {
            if (isShow) return;
            ShowYuMao();
        });
    }

    private void PlayAnim()
    {
        if (isAtLeft)
        {
            int idx = Random.Range(0, 2);
            anim.Play(animNames[idx]);
        }
        else
        {
            anim.Play("bird3");
        }
        isAtLeft = !isAtLeft;
    }

    void Update()
    {
        d_t += Time.deltaTime;
        if (d_t > total_time)
        {
            total_time = Random.Range(10, 30);
            d_t = 0;
            PlayAnim();
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // The first click on element 7 only reveals the item; later clicks reach the base handler.
        if (clickItemIndex == 7 && !isShow)
        {
            ShowYuMao();
            return;
        }
        base.ClickAchieveItem(clickItemIndex);
    }

    private void ShowYuMao()
    {
        at_taskItem.transform.localPosition = new Vector3(5f, 5.6f, 0);
        isShow = true;
    }
}
