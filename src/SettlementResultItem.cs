/*
 * One slot of the settlement list, with its parts found by child path in Awake. InitItem fills it
 * with a sprite, an optional new marker, a count and a gold line, or blanks it when isNull is
 * true.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettlementResultItem : MonoBehaviour
{
    private GameObject obj_Achieve;
    private Image img_Res;
    private GameObject obj_New;
    private Text txt_Count;
    private Text txt_GoldCount;

    private void Awake()
    {
        obj_Achieve = transform.Find("bgAchieve").gameObject;
        img_Res = transform.Find("img_Source").GetComponent<Image>();
        obj_New = transform.Find("img_Source/img_New").gameObject;
        txt_Count = transform.Find("img_Source/txt_Count").GetComponent<Text>();
        txt_GoldCount = transform.Find("img_Source/txt_GoldInfo").GetComponent<Text>();
    }

    public void InitItem(Sprite sprite, bool isNew,int count = -1,bool isNull = false, int goldCount = 0)
    {
        // The gold line sits under img_Source, so for an isNull slot it ends up hidden with the
        // image whatever goldCount is.
        if(goldCount == 0)
        {
            HCUtils.Hide(txt_GoldCount.gameObject);
        }
        else
        {
            txt_GoldCount.text = MonoSingleton<CFGMananger>.Instance.GetDynamicText(20050).Item1 + goldCount;
            HCUtils.Show(txt_GoldCount.gameObject);
        }
        // Hiding img_Source also hides obj_New and txt_Count, which sit under it, so the early
        // return needs nothing more.
        if (isNull)
        {
            HCUtils.Hide(img_Res.gameObject);
            HCUtils.Hide(obj_Achieve);
            return;
        }
        HCUtils.Show(img_Res.gameObject);

        img_Res.sprite = sprite;
        if (isNew)
        {
            HCUtils.Show(obj_New);
        }
        else
        {
            HCUtils.Hide(obj_New);
        }
        // -1 hides the count; a count of 5 shows "X 5".
        if (count != -1)
        {
            HCUtils.Show(txt_Count.gameObject);
            txt_Count.text = "X " + count;
        }
        else
        {
            HCUtils.Hide(txt_Count.gameObject);
        }
    }
}
