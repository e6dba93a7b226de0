/*
 * Holds a tile level. Setting PicType also swaps the Image sprite to sprites[PicType], so every
 * value must index sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Game0_XiangShui_Item : MonoBehaviour
{
    public List<Sprite> sprites;
    private int type;

    public int PicType
    {
        get { return type; }
        set { type = value; transform.GetComponent<Image>().sprite = sprites[type]; }
    }
}
