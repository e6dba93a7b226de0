using System; // 引入System命名空间，包含基础类和常用功能
using UnityEngine; // 引入Unity引擎核心命名空间，包含GameObject、Transform等核心类
using UnityEngine.UI; // 引入Unity UI系统，用于管理游戏界面元素

/// <summary>
/// One digit of the JQMD dial: its image shows the digit, and a click passes its index to the game.
/// </summary>
public class Game0_Answer_JQMD_GD : MonoBehaviour // 定义密码数字元素类，继承自MonoBehaviour，用于游戏中的一位数字
{
    public Button btn_Click; // 数字的按钮组件，用于响应玩家的点击操作

    public void ChangeValue(Sprite sp) // 更改数字显示方法
    {
        btn_Click.image.sprite = sp; // 设置按钮图片为对应数字的精灵
    }

    public void Init(Action<int> clickAc, int id) // 初始化数字点击事件方法
    {
        btn_Click.onClick.RemoveAllListeners(); // 移除按钮的所有点击事件监听器
        btn_Click.onClick.AddListener(() => // 添加新的点击事件监听器
        {
            clickAc?.Invoke(id); // 调用点击回调方法并传递数字的序号
        });
    }

    public void SetClickState(bool isCanClick) // 设置数字是否可点击方法
    {
        btn_Click.interactable = isCanClick; // 设置按钮的可交互状态
    }
}
