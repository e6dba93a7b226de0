/*
 * Tests whether a point lies in a rectangle that is shrunk inward by the offsets on each side; z
 * is ignored and points on the edges count as inside.
 */
using UnityEngine;

public class GameArea : MonoBehaviour
{
    /// <summary>
    /// 判断是否在游戏区域内
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool IsInArea(Vector3 pos)
    {
        // Example: bounds of -5 to 5 with checkAreaOffSetX at 1 accept x from -4 to 4, so an x of
        // 4.5 returns false.
        if (pos.x < boundaryMin.x + checkAreaOffSetX || pos.x > boundaryMax.x - checkAreaOffSetX) return false;
        if (pos.y < boundaryMin.y + checkAreaOffSetY || pos.y > boundaryMax.y - checkAreaOffSetY) return false;
        return true;
    }

    /// <summary>
    /// 区域边界范围
    /// </summary>
    public Vector2 boundaryMin = new Vector2(-5f, -5f); // 区域左下角

    public Vector2 boundaryMax = new Vector2(5f, 5f); // 区域右上角

    public bool isOpenGizmos = true;

    /// <summary>
    /// 区域偏移值
    /// </summary>
    public float checkAreaOffSetX;

    public float checkAreaOffSetY;

    public Color gizmosColor = new Color(0f, 1f, 0f, 1f);
}
