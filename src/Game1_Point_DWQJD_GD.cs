using System; // 引入System命名空间，包含基础类和常用功能
using UnityEngine; // 引入Unity引擎核心命名空间，包含GameObject、Transform等核心类
using UnityEngine.UI; // 引入Unity UI系统，用于管理游戏界面元素

/// <summary>
/// A grid dot. The eight flags record which directions already have a line touching this dot.
/// </summary>
public class Game1_Point_DWQJD_GD : MonoBehaviour // 定义点位游戏元素类，继承自MonoBehaviour，用于游戏中的点位对象
{
    public int X; // 点位X坐标值，用于在网格系统中定位该点位
    public int Y; // 点位Y坐标值，用于在网格系统中定位该点位
    public RectTransform rect_Pos; // 点位的矩形变换组件，控制点位的位置和大小
    public Button btn_Click; // 点位的按钮组件，用于响应玩家的点击操作

    public bool isTop; // 是否有线条连接到点位的上方标记
    public bool isButtom; // 是否有线条连接到点位的下方标记
    public bool isLeft; // 是否有线条连接到点位的左侧标记
    public bool isRight; // 是否有线条连接到点位的右侧标记
    
    public bool isRightTop; // 是否有线条连接到点位的右上方标记
    public bool isRightButtom; // 是否有线条连接到点位的右下方标记
    public bool isLeftTop; // 是否有线条连接到点位的左上方标记
    public bool isLeftButtom; // 是否有线条连接到点位的左下方标记

    public void Enlarge() // 放大点位方法，将点位放大2倍
    {
        rect_Pos.transform.localScale = Vector3.one*2; // 将点位的缩放比例设置为2倍
    }
    
    public void Reduce() // 缩小点位方法，将点位缩小为1倍（原始大小）
    {
        rect_Pos.transform.localScale = Vector3.one*1; // 将点位的缩放比例设置为1倍（原始大小）
    }

    /// <summary>
    /// Listeners are cleared first, so calling this again on the same dot never stacks callbacks.
    /// </summary>
    public void SetPointPos(int x,int y,Vector2 pos,Action<Game1_Point_DWQJD_GD> clickAc) // 设置点位位置和点击回调方法
    {
        HCUtils.Show(gameObject); // 显示点位对象
        X = x; // 设置点位X坐标
        Y = y; // 设置点位Y坐标
        rect_Pos.anchoredPosition = pos; // 设置点位的锚定位置，确定在界面上的显示位置
        btn_Click.onClick.RemoveAllListeners(); // 移除按钮的所有点击事件监听器
        btn_Click.onClick.AddListener(() => // 添加新的点击事件监听器
        {
            clickAc?.Invoke(this); // 调用点击回调方法并传递当前点位对象
        });
    }

    public void ResetPoint() // 重置点位连接状态方法，清除所有线条连接标记
    {
        isTop = false; // 重置上方连接状态为false
        isButtom = false; // 重置下方连接状态为false
        isLeft = false; // 重置左侧连接状态为false
        isRight = false; // 重置右侧连接状态为false

        isRightTop = false; // 重置右上方连接状态为false
        isRightButtom = false; // 重置右下方连接状态为false
        isLeftTop = false; // 重置左上方连接状态为false
        isLeftButtom = false; // 重置左下方连接状态为false
    }

    public bool IsChoosePoint(int x,int y) // 判断是否为选择的点位方法，检查给定坐标是否与当前点位坐标匹配
    {
        if (X == x && Y == y) // 如果给定坐标与点位坐标完全匹配
        {
            return true; // 返回true，表示匹配成功
        }

        return false; // 否则返回false，表示匹配失败
    }

    /// <summary>
    /// Adjacency means a step of at most 4 in X and at most 3 in Y, one grid step in each
    /// direction. That gives the eight neighbours; the same dot also passes.
    /// </summary>
    public bool isCanCLick(Game1_Point_DWQJD_GD other) // 判断点位之间是否可点击连接方法
    {
        if (Mathf.Abs(X - other.X) > 4) // 如果两点之间的X坐标距离大于4
        {
            return false; // 返回false，表示不能连接
        }

        if (Mathf.Abs(Y - other.Y) > 3) // 如果两点之间的Y坐标距离大于3
        {
            return false; // 返回false，表示不能连接
        }

        return true; // 返回true，表示可以连接
    }
}
