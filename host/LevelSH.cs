using UnityEngine;

/// <summary>SH: the answer bubbles of the JDHCB task, the water bubbles of the SHYD pop-up.</summary>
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

    /// <summary>
    /// SHYD: the bubbles side by side, each a step lower than the last and on its clickable content, and the wall
    /// above them. A burst copies the bubble's hidden water (fenlie): two pieces, the second a little lower, on layer 4,
    /// that rise (AT_ItemMove_SH) as triggers on kinematic bodies until they reach the wall.
    /// </summary>
    static void ShydWater(TC_Game3_SHYD_SH panel)
    {
        for (int k = 0; k < panel.aT_TaskItem_PaoPao_SH.Length; k++)
        {
            AT_TaskItem_PaoPao_SH bubble = panel.aT_TaskItem_PaoPao_SH[k];
            bubble.transform.localPosition = new Vector3(3 * k - 4.5f, 6 - k, 0);
            bubble.thisElem.transform.localPosition = Vector3.zero;
            bubble.fenlie = Child("fenlie", bubble.transform, Vector3.zero);
            for (int i = 0; i < 2; i++)
            {
                GameObject piece = Child("water" + i, bubble.fenlie.transform, new Vector3(i - 0.5f, -0.5f * i, 0));
                piece.layer = 4;
                BoxCollider2D box = piece.AddComponent<BoxCollider2D>();
                box.size = new Vector2(0.4f, 0.4f);
                box.isTrigger = true;
                piece.AddComponent<Rigidbody2D>().isKinematic = true;
                piece.AddComponent<AT_ItemMove_SH>().tC_Game3_SHYD_SH = panel;
            }
            bubble.fenlie.SetActive(false);
        }
        Child("wall", panel.main.transform, new Vector3(0, 7, 0)).AddComponent<BoxCollider2D>().size = new Vector2(12, 1);
    }
}
