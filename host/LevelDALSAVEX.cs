using UnityEngine;

/// <summary>The DALSAVEX scene's parts that its pop-ups and tasks use beyond their fields.</summary>
public static partial class Builders
{
    /// <summary>The nine tiles call the swap handler from their scene events.</summary>
    static void FCTiles(AT_IssueTask_FC_DALSAVEX fc)
    {
        for (int i = 0; i < fc.nineTran.Length; i++)
        {
            int index = i;
            Have(fc.nineTran[i], typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(ElementContent));
            ElementContent tile = fc.nineTran[i].GetComponent<ElementContent>();
            tile.clickEvent = new UnityEngine.Events.UnityEvent();
            tile.clickEvent.AddListener(() => fc.Z_ClickZi(index));
        }
    }

    /// <summary>The paint buckets call the task's pick handlers from their scene events.</summary>
    static void BXBuckets(AT_IssueTask_BX_DALSAVEX bx)
    {
        for (int i = 0; i < bx.elementContents_youqitong.Length; i++)
        {
            int index = i;
            bx.elementContents_youqitong[i].clickEvent = new UnityEngine.Events.UnityEvent();
            bx.elementContents_youqitong[i].clickEvent.AddListener(() => { bx.Z_ClickYouQiTong(index); bx.Y_ClickYanLiao(index); });
        }
    }

    /// <summary>The four people's standing figures are chat elements, hidden until each is found.</summary>
    static void NGGStanding(AT_IssueTask_NGG_DALSAVEX ngg)
    {
        for (int i = 0; i < ngg.fourPersons_stand.Length; i++)
        {
            Transform old = ngg.fourPersons_stand[i].transform;
            ngg.fourPersons_stand[i] = Element<ChatElement>(old.name, ngg.transform, old.localPosition + new Vector3(1.5f, 0, 0)).gameObject;
            UnityEngine.Object.DestroyImmediate(old.gameObject);
            ngg.fourPersons_stand[i].SetActive(false);
        }
    }

    /// <summary>The plates' buttons and the skip button; the plate stand is in the level, beside the plate task (slot 8), not in the pop-up.</summary>
    static void GJTPlates(TC_Game0_GJT_DALSAVEX gjt)
    {
        OnClick(gjt.skipButton.gameObject, gjt.OnClickSkipButton, hidden: true);
        gjt.elementContent_guanjingtai = Content("guanjingtai", null, new Vector3(5.5f, 6, 0));
        for (int i = 0; i < 6; i++) { int index = i; gjt.sixButtons[i].onClick.AddListener(() => gjt.Z_ClickPanZi(index)); }
    }
}
