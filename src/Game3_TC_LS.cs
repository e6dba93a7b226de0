/*
 * Handles pop-up multiple-choice windows for a parent TC_Game3_WZJQ_LS. The base class stores the
 * parent and tracks whether the window is open. Each subclass wires its buttons so that a click
 * hides the window, tells the parent to close, then reports a pass or a fail. InitTC must run
 * before any click, because the handlers call into parentTC_comp.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game3_TC_LS : MonoBehaviour
{
    protected TC_Game3_WZJQ_LS parentTC_comp;
    [HideInInspector]
    public bool isOpened;
    protected bool isInit;

    public virtual void InitTC(TC_Game3_WZJQ_LS comp)
    {
        parentTC_comp = comp;
        isOpened = false;
    }

    public virtual void OpenWindow()
    {
        HCUtils.Show(transform);
        isOpened = true;
    }
}

public class Game3_TC1_LS : Game3_TC_LS
{
    public System.Collections.Generic.List<Button> select_btns;

    public override void InitTC(TC_Game3_WZJQ_LS comp)
    {
        base.InitTC(comp);
        // isOpened is reset on every call, but listeners are added only on the first call, so
        // repeated InitTC calls do not stack handlers.
        if (isInit) return;
        isInit = true;
        for (int i = 0; i < select_btns.Count; i++)
        {
            // Copies the loop index, because the lambda would otherwise capture the shared i and
            // see select_btns.Count on every click.
            int idx = i;
            select_btns[i].onClick.AddListener(() =>
            {
                HCUtils.Hide(transform);
                parentTC_comp.CloseTC();
                // Only the fourth button (index 3) passes; in Game3_TC2_LS the passing button is
                // the third (index 2).
                if (idx == 3)
                {
                    parentTC_comp.NextCompleteFirstTask();
                }
                else
                {
                    parentTC_comp.TaskFail();
                }
            });
        }
    }
}

public class Game3_TC2_LS : Game3_TC_LS
{
    public System.Collections.Generic.List<Button> select_btns;

    public override void InitTC(TC_Game3_WZJQ_LS comp)
    {
        base.InitTC(comp);
        if (isInit) return;
        isInit = true;
        for (int i = 0; i < select_btns.Count; i++)
        {
            int idx = i;
            select_btns[i].onClick.AddListener(() =>
            {
                HCUtils.Hide(transform);
                parentTC_comp.CloseTC();
                if (idx == 2)
                {
                    parentTC_comp.NextCompleteSecondTask();
                }
                else
                {
                    parentTC_comp.TaskFail();
                }
            });
        }
    }
}
