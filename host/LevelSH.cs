using UnityEngine;

/// <summary>SH: the answer bubbles of the JDHCB task.</summary>
public static partial class Builders
{
    /// <summary>
    /// Each person's two bubbles, hidden until the task shows them: the first answers right (Z_ClickYesPaoPao with the
    /// person's index), the second wrong (Z_FalsePaoPao).
    /// </summary>
    static void JdhcbBubbles(AT_IssueTask_JDHCB_SH task)
    {
        for (int i = 0; i < task.ATelements.Count; i++)
        {
            int person = i;
            ElementContent[] bubbles = ((AT_TaskItem_JDHCB_SH)task.ATelements[i]).btns;
            for (int b = 0; b < bubbles.Length; b++)
            {
                bubbles[b].GetComponent<BoxCollider2D>().enabled = false;
                bubbles[b].clickEvent = bubbles[b].clickEvent ?? new UnityEngine.Events.UnityEvent();
                if (b == 0) bubbles[b].clickEvent.AddListener(() => task.Z_ClickYesPaoPao(person));
                else bubbles[b].clickEvent.AddListener(task.Z_FalsePaoPao);
            }
        }
    }
}
