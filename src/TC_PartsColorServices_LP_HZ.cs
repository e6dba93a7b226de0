/*
 * Colours one part of a picture by flood fill. SetColor recolours this part and, through
 * adjacentELe, every connected part that shares its old colour. It sets the game's isCanReduce to
 * say whether anything changed. ReSetColor returns the part to the colour it had in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TC_PartsColorServices_LP_HZ : MonoBehaviour
{
    public ColorType colorType;

    IrregularShapeImage img;

    /// <summary>
    /// 可选的四种颜色
    /// </summary>
    Color[] fourColors = new Color[] { UnityEngine.Color.white, new Color(1f, 0.57254905f, 0.85490197f, 1), new Color(0.627451f, 0.9019608f, 0.5137255f, 1), new Color(0.92941177f, 0.827451f, 0.49411765f, 1) };

    /// <summary>
    /// 当被点击后将会把相临的部分都改为相同的颜色
    /// </summary>
    public TC_PartsColorServices_LP_HZ[] adjacentELe;

    TC_Game3_LP_HZ tC_Game3_LP_HZ;

    Color startColor;

    ColorType startColorType;

    [HideInInspector]
    public bool isAlreadSet = false;

    private void Start()
    {
        img = GetComponent<IrregularShapeImage>();

        tC_Game3_LP_HZ = FindObjectOfType<TC_Game3_LP_HZ>();

        startColor = img.color;

        startColorType = colorType;
    }

    public void SetColor(int index)
    {
        // Choosing the part's current colour changes nothing and clears isCanReduce.
        if ((int)colorType == index)
        {
            tC_Game3_LP_HZ.isCanReduce = false;
            return;
        }

        // The flag stops neighbours from recursing back into this part. For example, take pink A
        // beside pink B beside green C. SetColor(3) on A marks A and recolours B. B skips A
        // because of the flag and skips C because it is green. Then both end as type 3.
        isAlreadSet = true;

        img.color = fourColors[index];

        for (int i = 0; i < adjacentELe.Length; i++)
        {
            int buffer = i;
            if (adjacentELe[buffer].colorType == colorType && adjacentELe[buffer].isAlreadSet == false)
            {
                adjacentELe[buffer].SetColor(index);
            }
        }
        // colorType changes only after the loop, so neighbours are matched against the old colour.
        colorType = (ColorType)index;
        // Cleared so the part can be recoloured by a later click.
        isAlreadSet = false;

        tC_Game3_LP_HZ.isCanReduce = true;
    }

    /// <summary>
    /// 恢复所有
    /// </summary>
    public void ReSetColor()
    {
        // Restores the colour and type captured in Start.
        if (colorType != startColorType)
        {
            img.color = startColor;
            colorType = startColorType;
        }
    }
}
