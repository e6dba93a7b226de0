/*
 * Shows this block image while at least one type is registered on it, using that type's own sprite
 * for one type and sps[4] once two or more overlap.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game3_Block_Item_MELSATOR : MonoBehaviour
{
    public List<Sprite> sps;
    private List<int> types = new List<int>();

    public void ControlShow(bool isShow,int type)
    {
        if (isShow)
        {
            // Duplicates count: adding the same type twice gives two entries, so sps[4] shows.
            types.Add(type);
        }
        else
        {
            types.Remove(type);
        }

        if (types.Count <= 0)
        {
            HCUtils.Hide(transform);
        }
        else
        {
            if (!gameObject.activeSelf)
            {
                HCUtils.Show(transform);
            }
            transform.GetComponent<Image>().sprite = types.Count > 1 ? sps[4] : sps[types[0]];
        }
    }

    public void ClearState()
    {
        HCUtils.Hide(transform);
        types.Clear();
    }
}
