/*
 * A six-digit combination lock: each of the six answer slots shows a digit sprite, and each click
 * on a slot advances its digit. Clicks arrive through ClickNum, which updates nowArray and the
 * slot's sprite and then compares all six digits against rightArray. A full match opens the shared
 * success popup, whose callback completes the task and closes the panel. Two other paths end the
 * game: TaskTimeOutFail opens the failure popup, and Z_BtnClick_Skip plays an ad that solves the
 * lock when it succeeds.
 */
using System; // 引入System命名空间，包含基础类和常用功能
using System.Collections.Generic; // 引入System.Collections.Generic，支持泛型集合类如List
using DG.Tweening; // 引入DOTween动画插件，用于实现补间动画效果
using HCUtilsFunc; // 引入自定义工具函数库，提供游戏开发辅助方法
using UnityEngine; // 引入Unity引擎核心命名空间，包含GameObject、Transform等核心类
using UnityEngine.UI; // 引入Unity UI系统，用于管理游戏界面元素

public class Game0_JQMD_GD : BaseGamePanel // 定义游戏0：数字密码游戏，继承自BaseGamePanel基类
{
    /// <summary>
    /// Indexed directly by digit value 0–9, so it must hold at least ten sprites in digit order.
    /// </summary>
    public Sprite[] sprites; // 图片资源数组，用于显示不同数字或状态的图片
    public List<Game0_Answer_JQMD_GD> answer=new List<Game0_Answer_JQMD_GD>(); // 存储答案对象的列表，用于管理6个答案组件
    /// <summary>
    /// Every slot starts at 0, so InitPanel first shows sprites[0] in all six slots.
    /// </summary>
    int[] nowArray=new int[6]; // 当前数组，存储6个答案的当前状态值（0-9）
    int[] rightArray=new int[] {1,7,5,8,7,1}; // 正确数组，存储游戏的正确答案状态值
    public AT_Task00_JQMD_GD task; // 游戏任务对象，管理游戏的通关逻辑和进度
    public GameObject obj_Skip; // 跳过按钮对象，用于在特定情况下跳过游戏
    /// <summary>
    /// Set before the base open and cleared after the base close, so callbacks that fire later can
    /// tell whether the panel is still showing.
    /// </summary>
    bool isGameOpen = false; // 游戏开启状态标记，记录游戏界面是否已打开
    public override void OpenGameWindow(Action action) // 重写打开游戏窗口方法
    {
        isGameOpen = true; // 设置游戏开启状态为true
        base.OpenGameWindow(action);
    }
    public override void CloseWindow() // 重写关闭窗口方法
    {
        base.CloseWindow();
        isGameOpen = false;
    }
    public override void InitPanel() // 重写游戏面板初始化方法
    {
        if (isInit) //游戏面板是否已经加载过了
        {
            return; // 如果已初始化，直接返回
        }
        isInit = true; // 设置初始化标记为true
        for (int i = 0; i < 6; i++) // 遍历6个答案
        {
            // Each slot receives ClickNum together with its own index, which comes back as the id
            // in ClickNum.
            answer[i].ChangeValue(sprites[nowArray[i]]); // 根据当前状态值更新答案显示
            answer[i].Init(ClickNum,i); // 初始化答案点击事件
        }
    }

    void ClickNum(int id) // 点击数字回调方法，处理答案组件的点击事件
    {
        // Digits wrap around: 8 becomes 9, and 9 becomes 0.
        if(nowArray[id] == 9) // 如果点击的答案值为9
        {
            nowArray[id] = 0; // 循环重置为0
        }
        else // 否则答案值加1
        {
            nowArray[id] += 1;
        }

        answer[id].ChangeValue(sprites[nowArray[id]]); // 更新点击答案的显示

        // The lock is checked after every click, so the popup opens on the click that completes
        // the sixth matching digit.
        if (JudgeIsSuc()) // 如果游戏通关
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() => // 打开通关提示界面
            {
                task.CompleteTask(Vector3.zero); // 完成当前任务
                task.CloseTcElement(); // 关闭相关介绍元素
                
                HCUtils.Hide(obj_Skip.gameObject); // 隐藏跳过按钮
                
                CloseWindow(); // 关闭游戏窗口
            },task.achievementID);
        }
    }

    private bool JudgeIsSuc() // 判断游戏是否通关
    {
        for (int i = 0; i < 6; i++) // 遍历6个答案
        {
            if(nowArray[i] != rightArray[i]) // 如果任何一个答案与正确答案不匹配
            {
                return false; // 返回false，表示未通关
            }
        }

        return true; // 所有答案都匹配，返回true，表示通关
    }

    /// <summary>
    /// Clicks are disabled only inside the popup callback. Until the popup is dismissed, the slots
    /// still accept input.
    /// </summary>
    public void TaskTimeOutFail() // 任务超时失败处理方法
    {
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
        {
            for (int i = 0; i < 6; i++) // 遍历6个答案
            {
                answer[i].SetClickState(false); // 禁用所有答案的点击
            }
            HCUtils.Hide(obj_Skip.gameObject);
            // Guards against closing the panel when it has already been closed.
            if (isGameOpen)
            {
                CloseWindow();
            }
        },2105,task.achievementID);
    }

    public void Z_BtnClick_Skip() // 跳过按钮点击处理方法
    {
        // PlayAD reports success by returning true, and in that case the skip button is hidden
        // straight away. The outcome of the ad itself arrives later through AdvCallBack.
        if(MonoSingleton<ADMgr>.Instance.PlayAD(AdvCallBack,10,MonoSingleton<LevelSceneMananger>.Instance.GetSouAbsoulteID(task.achievementID))) // 播放广告跳过游戏
        {
            HCUtils.Hide(obj_Skip);
        }
    }

    void AdvCallBack(bool isSuc) // 广告播放结果回调方法
    {
        if (isSuc) // 如果广告播放成功
        {
            for (int i = 0; i < 6; i++) // 遍历6个答案
            {
                // Only the sprites are changed to the solution here. nowArray is not updated.
                answer[i].ChangeValue(sprites[rightArray[i]]); // 将每个答案设置为正确值
            }
            HCUtils.Hide(obj_Skip.gameObject); // 隐藏跳过按钮
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() => // 打开通关提示界面
            {
                task.CompleteTask(Vector3.zero); // 完成当前任务
                task.CloseTcElement(); // 关闭相关介绍元素
                CloseWindow(); // 关闭游戏窗口
            },task.achievementID);
        }
        else // 如果广告播放失败
        {
            HCUtils.Show(obj_Skip); // 显示跳过按钮
        }
    }
}
