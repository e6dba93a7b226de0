/*
 * Keeps one grid cell's knife type and shows it by using that type as an index into either the
 * normal or the highlighted sprite list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MengGuDao_Item : MonoBehaviour
{
    public List<Sprite> sprites;
    public List<Sprite> seleteSps;
    Image image;

    int knifeType;
    public int KnifeType
    {
        set
        {
            knifeType = value;
            // The value must be a valid index into both sprite lists.
            GetComponent<Image>().sprite = sprites[value];
        }
        get
        {
            return knifeType;
        }
    }

    public void ChangeState(bool isSelect)
    {
        List<Sprite> sps = new List<Sprite>();
        sps = isSelect ? seleteSps : sprites;
        GetComponent<Image>().sprite = sps[knifeType];
    }
}
