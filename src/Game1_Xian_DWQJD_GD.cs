/*
 * Draws a segment between two points by placing a thin RectTransform at their midpoint. Its height
 * is set to the distance between them and its rotation to the direction between them. It returns
 * itself so the caller can store the result.
 */
using System; // 引入System命名空间，包含基础类和常用功能
using UnityEngine; // 引入Unity引擎核心命名空间，包含GameObject、Transform等核心类
using UnityEngine.UI; // 引入Unity UI系统，用于管理游戏界面元素

public class Game1_Xian_DWQJD_GD : MonoBehaviour // 定义线条游戏元素类，继承自MonoBehaviour，用于游戏中的线条对象
{
    public RectTransform rect_Xian; // 线条矩形变换组件，控制线条的位置、大小和旋转

    public Game1_Xian_DWQJD_GD DrawLine(Game1_Point_DWQJD_GD point1,Game1_Point_DWQJD_GD point2) // 绘制线条方法，用于在两点之间绘制线条
    {
        rect_Xian.localPosition = GetBetweenPoint(point1.rect_Pos.localPosition,point2.rect_Pos.localPosition); // 计算两点的中点并设置为线条的位置
        // Because the length runs along the rect's local y axis, the rotation turns that axis onto
        // the segment. Example: for a horizontal vector (100,0), SignedAngle to down is -90, so
        // the segment is rotated by +90°.
        rect_Xian.localRotation = Quaternion.AngleAxis(-GetAngle(point1.rect_Pos.localPosition,point2.rect_Pos.localPosition),Vector3.forward); // 计算两点间的角度并设置线条的旋转
        
        var dis =  Vector2.Distance(point2.rect_Pos.localPosition, point1.rect_Pos.localPosition); // 计算两点之间的距离
        // Width 3, height equal to the distance. Coincident points still get a height of 1.
        rect_Xian.sizeDelta = new Vector2(3, Math.Max(1, dis)); // 设置线条的大小，宽度为3，高度为两点距离（至少为1）
        HCUtils.Show(gameObject); // 显示线条对象
        return this; // 返回当前对象实例，支持链式调用
    }
    
    public float GetAngle(Vector2 start,Vector2 end) // 计算两点间的角度方法，返回从start到end的方向角度
    {
        Vector2 v2 = end - start; // 计算两点间的向量
        // Passing the same vector through a new Vector2 does not change it.
        return Vector2.SignedAngle(new Vector2(v2.x, v2.y), Vector2.down); // 计算相对于向下方向的有符号角度
    }
    
    Vector2 GetBetweenPoint(Vector2 start,Vector2 end) // 计算两点中点的方法
    {
        return new Vector2(start.x+end.x,start.y+end.y)*0.5f; // 返回两点的中点坐标
    }
}
