/*
 * One clickable cell of a grid that is six columns wide and 42 cells long. Init stores the cell's
 * neighbour indices and type, UpdateView draws the type, and a click reports the type and index
 * back to the game component. Cells that start with a non-zero type are start points and keep that
 * type through ClearState.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Game4_Item_MELSATOR : MonoBehaviour
{
    public List<Sprite> btn_sps;
    private TC_Game4_LongJiao_MELSATOR game_comp;
    private int _idx;
    [HideInInspector]
    public int top_idx = -1;
    [HideInInspector]
    public int bottom_idx = -1;
    [HideInInspector]
    public int left_idx = -1;
    [HideInInspector]
    public int right_idx = -1;
    [HideInInspector]
    public bool isStartPoint;
    [HideInInspector]
    public int item_type;

    /// <summary>
    /// Must run before the first click, since the click listener calls the stored game component.
    /// </summary>
    public void Init(TC_Game4_LongJiao_MELSATOR comp,int type,int idx)
    {
        game_comp = comp;
        item_type = type;
        _idx = idx;
        // Example: idx 5 gives top -1, bottom 11, left 4 and right -1, where -1 means there is no
        // neighbour.
        top_idx = idx - 6 < 0 ? -1 : idx - 6;
        bottom_idx = idx + 6 >= 42 ? -1 : idx + 6;
        left_idx = idx % 6 == 0 ? -1 : idx - 1;
        right_idx = idx % 6 == 5 ? -1 : idx + 1;
        isStartPoint = item_type != 0;
    }

    private void UpdateView()
    {
        Image img = transform.GetComponent<Image>();
        if (item_type != 0)
        {
            img.color = new Color(1, 1, 1, 1);
            // Types start at 1, so type n uses btn_sps[n-1]; type 0 is drawn fully transparent.
            img.sprite = btn_sps[item_type - 1];
        }
        else
        {
            img.color = new Color(1, 1, 1, 0);
        }
    }

    public void ClearState()
    {
        if (!isStartPoint)
        {
            item_type = 0;
        }
        ShowLight(false);
        UpdateView();
    }

    public void SetItemType(int type)
    {
        item_type = type;
        UpdateView();
    }

    /// <summary>
    /// The light is child 0. Turning it off also makes the image fully transparent; ClearState
    /// runs UpdateView after it, so a start point stays shown.
    /// </summary>
    public void ShowLight(bool isShow = true)
    {
        try
        {
            transform.GetChild(0).gameObject.SetActive(isShow);
            if (!isShow)
            {
                transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }
        }
        catch
        {
            // Reached when the cell has no child, so GetChild(0) throws; the error is only logged.
            print("没有子节点");
        }
        
    }

    private void Start()
    {
        transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            game_comp.ClickBlockOfIndex(item_type,_idx);
        });
    }
}
