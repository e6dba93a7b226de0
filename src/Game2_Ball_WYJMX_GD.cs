/*
 * A single clickable ball. SetOnClick shows the ball and installs a handler that makes it
 * unclickable and fades it out, followed by the caller's action. SetImage hides the ball when
 * given null.
 */
using DG.Tweening; // 引入DOTween动画插件，用于实现补间动画效果
using UnityEngine; // 引入Unity引擎核心命名空间，包含GameObject、Transform等核心类
using UnityEngine.UI; // 引入Unity UI系统，用于管理游戏界面元素

public class Game2_Ball_WYJMX_GD : MonoBehaviour // 定义球类游戏元素类，继承自MonoBehaviour，用于游戏中的球对象
{
    public Button btn_Ball; // 球对象的按钮组件，用于响应玩家的点击操作
    public void SetImage(Sprite sp) // 设置球对象图片方法，更改球的显示外观
    {
        if (sp == null) // 如果传入的精灵为空
        {
            HCUtils.Hide(gameObject); // 隐藏球对象
            return; // 直接返回
        }

        btn_Ball.image.sprite = sp; // 设置球按钮的图片为指定精灵
    }

    public void SetOnClick(UnityEngine.Events.UnityAction action) // 设置球对象点击事件方法，配置球的点击响应
    {
        HCUtils.Show(gameObject); // 显示球对象
        btn_Ball.onClick.RemoveAllListeners(); // 移除球按钮的所有点击事件监听器
        // ClickBall is added first, so raycasts are already disabled before the caller's action
        // runs.
        btn_Ball.onClick.AddListener(ClickBall); // 添加默认的点击事件监听器（用于禁用射线检测）
        btn_Ball.onClick.AddListener(action); // 添加自定义的点击事件监听器
    }

    void ClickBall() // 球点击方法，处理球被点击后的行为
    {
        // Turning off raycasts stops a second click from registering while the fade is still
        // running.
        btn_Ball.image.raycastTarget = false; // 禁用图像的射线检测，确保球被点击后不再响应后续点击
        btn_Ball.image.DOFade(0, 0.25f); // 执行球对象的透明度动画（0.25秒内渐变到透明）
    }
}
