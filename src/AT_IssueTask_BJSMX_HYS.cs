/*
 * Runs a find task in which element 0 cannot be collected until a separate piece, NJ, has been
 * clicked. Setup shows NJ, sets the target count to four and wires the item clicks. Clicking NJ
 * hides it, changes element 0's sprite, and only then routes element 0's clicks into the normal
 * collection path. Completion or manual failure clears element 0's isTrigger flag after the base
 * handling.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_BJSMX_HYS : AT_IssueTask
{
    /// <summary>
    /// Set by GetNiuJiao; until then ClickAchieveItem ignores index 0.
    /// </summary>
    bool NiuJiao;
    public ElementContent NJ;
    public Sprite niuSpr;
    public GameObject spine;
    ATFoundEffect atFoundEffect;

    public override void InitTask()
    {
        HCUtils.Show(NJ.gameObject);

        base.InitTask();
        // 属性初始化
        setCount = 4;
        HCUtils.Hide(spine);
        // Element 0's sprite color is reset to white on every init.
        ATelements[0].ElementContent.SprteR.color = Color.white;
    }

    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            HCUtils.SetLocalPositionZ(ATelements[i].transform, -4);

            // The last element only gets its depth set, because the return skips its collider and
            // click wiring.
            if (i == ATelements.Count - 1) return;

            ATelements[i].ElementContent.SetBoxState(true);//设置碰撞盒

            // Element 0 gets no ClickAchieveItem action here; that action is bound in GetNiuJiao
            // once NJ is found.
            if (i != 0)
            {
                int temp = i;
                ATelements[i].InitControlAndID<AT_IssueTask_BJSMX_HYS>(this);
                ATelements[i].ElementContent.SetL_ClickAction(() => ClickAchieveItem(temp));
            }
            else
            {
                ATelements[0].chatStr = "我有一只牛角不见了！帮我找找。";
                ((AT_TaskItem_BJSMX_HYS)ATelements[0]).ChangeDialogAndSetBox(NJ);

                NJ.SetL_ClickAction(() => GetNiuJiao());
                ((AT_TaskItem_BJSMX_HYS)ATelements[0]).isTrigger = true;
            }
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (clickItemIndex == 0 && !NiuJiao) return;
        base.ClickAchieveItem(clickItemIndex);
    }

    public void GetNiuJiao()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        NiuJiao = true;

        if (isEleShowEffect) { ShowEffect(NJ); }

        // Element 4 is hard-coded as the element whose tip is turned off and which moves up when
        // NJ is found.
        ATelements[4].isShowTipsEffect = false;
        ATelements[4].TaskMoveUp();
        if (isEleShowEffect)
        {
            ATelements[4].ShowEffect();
        }
        HCUtils.Hide(NJ.gameObject);
        // Rebinding element 0's click here is what lets it be collected after NJ.
        ATelements[0].ElementContent.SetL_ClickAction(() => ClickAchieveItem(0));
        ATelements[0].ElementContent.SprteR.sprite = niuSpr;
    }

    public void ShowEffect(ElementContent ec)
    {
        // Takes a found effect from the pool under this transform and plays it at the sprite's
        // size, one sorting order below the sprite so it draws behind.
        atFoundEffect = MonoSingleton<PoolManager>.Instance.atFindEffect.Get<ATFoundEffect>(transform);

        atFoundEffect.Play(
            ec.SprteR.size,
            ec.SprteR.sortingOrder - 1
        );
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        ((AT_TaskItem_BJSMX_HYS)ATelements[0]).isTrigger = false;
    }

    public override void TaskManualFail()
    {
        base.TaskManualFail();
        ((AT_TaskItem_BJSMX_HYS)ATelements[0]).isTrigger = false;
    }
}
