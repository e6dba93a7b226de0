/*
 * Blinks an item. Start sets its alpha at once from isShow and disables its box. After IsActive,
 * ShowAndHide runs every 7 seconds and fades the item out or in over 1 second.
 */
using DG.Tweening;
using UnityEngine;

public class AT_TaskItem_JZY_YCL : AT_TaskItem
{
    public bool isShow;

    public override void Start()
    {
        base.Start();
        if (!isShow)
        {
            ElementContent.SprteR.DOFade(0, 0).OnPlay(()=>{ ElementContent.SetBoxState(false); });
        }
        else
        {
            ElementContent.SprteR.DOFade(1, 0).OnPlay(() => { ElementContent.SetBoxState(false); });
        }
    }

    public void IsActive()
    {
        InvokeRepeating("ShowAndHide", 7, 7);
    }

    void ShowAndHide()
    {
        // This is skipped while the y scale is exactly 1.2, though isShow still flips below.
        // Fading in re-enables the box and fading out disables it.
        if (ElementContent.transform.localScale.y != 1.2f)
        {
            if (isShow)
            {
                ElementContent.SprteR.DOFade(1, 0);
                ElementContent.SprteR.DOFade(0, 1).OnPlay(() => { ElementContent.SetBoxState(false); });
            }
            else
            {
                ElementContent.SprteR.DOFade(0, 0);
                HCUtils.Show(MainObj);
                ElementContent.SprteR.DOFade(1, 1).OnPlay(() => { ElementContent.SetBoxState(true); });
            }
        }

        isShow = !isShow;
    }
}
