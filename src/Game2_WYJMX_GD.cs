/*
 * A collection puzzle: eight items, of which up to two uncollected ones are offered at once as
 * clickable balls. Collected IDs are restored from the level's saved JSON string, under the key
 * "clickList" as a comma-separated list. The remaining IDs are shuffled so the offered balls vary.
 * Each click grows the matching item into view, appends its ID, and saves the whole list back to
 * the level data. Once eight or more IDs are collected and achievement slot 3 is not complete, the
 * task's finish element is shown.
 */
using System; // 引入System命名空间，包含Convert等基础功能
using System.Collections; // 引入System.Collections，支持非泛型集合接口如IDictionary
using System.Collections.Generic; // 引入System.Collections.Generic，支持泛型集合类如List、Dictionary
using System.Linq; // 引入LINQ库，支持集合的查询和转换操作
using DG.Tweening; // 引入DOTween动画插件，用于实现补间动画效果
using HCUtilsFunc; // 引入自定义工具函数库，提供游戏开发辅助方法
using MiniJSON; // 引入MiniJSON命名空间，用于JSON序列化和反序列化
using UnityEngine; // 引入Unity引擎核心命名空间，包含GameObject、Transform等核心类
using UnityEngine.UI; // 引入Unity UI系统，用于管理游戏界面元素

public class Game2_WYJMX_GD : BaseGamePanel // 定义游戏2：收集球游戏，继承自BaseGamePanel基类
{
    int levelID; // 关卡ID，用于标识当前游戏关卡
    public AT_Task03_WYJMX_GD task; // 游戏任务对象，管理游戏的通关逻辑和进度
    public Transform endPos; // 终点位置变换组件
    public Image[] image_Items; // 图片元素数组，存储游戏中收集的球图片显示对象
    public Sprite[] sprite_Qiu; // 球图片资源数组，包含游戏中使用的所有球的图片资源
    List<int> collectID = new List<int>(); // 已收集的球ID列表，用于记录玩家已收集的球
    /// <summary>
    /// Filled only in InitPanel. Its first two shuffled entries pick the two balls on display.
    /// </summary>
    List<int> unCollectID = new List<int>(); // 未收集的球ID列表，用于决定可显示的球
    public Game2_Ball_WYJMX_GD[] balls; // 可点击的球对象数组，包含游戏中可交互的球

    public override void InitPanel() // 重写游戏面板初始化方法
    {

        if (isInit) //游戏面板是否已经加载过了
        {
            return; // 如果已初始化，直接返回
        }

        isInit = true; // 设置初始化标记为true

        var str = MonoSingleton<LevelSceneMananger>.Instance.levelStr; // 获取关卡数据字符串
        levelID = LevelNameDic.GetNowCityID(0); // 获取当前关卡ID

        if (!string.IsNullOrEmpty(str)) // 如果关卡数据存在
        {
            var strDic = Json.Deserialize(str) as IDictionary; // 反序列化关卡数据为字典
            // Example: a saved list of "0,3,5" gives collectID [0,3,5], and the loop below then
            // yields the uncollected set {1,2,4,6,7}.
            collectID = HCUtils.DicToString(strDic, "clickList", "").Split(',').ToList().Select(x => Convert.ToInt32(x)).ToList(); // 从字典中提取已点击的球ID列表
            for (int i = 0; i < 8; i++) // 遍历8个球的ID（0-7）
            {
                if (!collectID.Contains(i)) // 如果当前球ID不在已收集列表中
                {
                    unCollectID.Add(i); // 将其添加到未收集列表
                }
            }
        }
        else // 如果关卡数据不存在
        {
            for (int i = 0; i < 8; i++) // 遍历8个球的ID（0-7）
            {
                unCollectID.Add(i); // 将所有球ID添加到未收集列表
            }
        }

        if (unCollectID.Count != 0) // 如果还有未收集的球
        {
            // Shuffling picks which two uncollected items are offered. Each ball's lambda reads
            // its list index at click time.
            unCollectID.ShuffleList(); // 随机打乱未收集球的顺序
            unCollectID.DLog(); // 输出打乱后的球ID列表，便于调试
            balls[0].SetOnClick(() => // 设置第一个球的点击事件
            {
                ClickQiu(unCollectID[0]); // 调用点击球方法，传递球的ID
            });
            // SetImage must follow SetOnClick, because SetOnClick shows the ball and
            // SetImage(null) is what hides it.
            balls[0].SetImage(sprite_Qiu[unCollectID[0]]); // 设置第一个球的显示图片
            if (unCollectID.Count >= 2) // 如果还有第二个球需要处理
            {
                balls[1].SetOnClick(() => // 设置第二个球的点击事件
                {
                    ClickQiu(unCollectID[1]); // 调用点击球方法，传递球的ID
                });
                balls[1].SetImage(sprite_Qiu[unCollectID[1]]); // 设置第二个球的显示图片
            }
            else // 如果只有一个球需要处理
            {
                balls[1].SetImage(null); // 隐藏第二个球
            }

            for (int i = 0; i < unCollectID.Count; i++) // 遍历未收集的球
            {
                // Only uncollected items are shrunk to zero. Collected ones keep their scale, so
                // they stay visible after a reload.
                image_Items[unCollectID[i]].gameObject.transform.localScale = Vector3.zero; // 先将对应的球图片缩放为0
            }
        }
        // Also runs when nothing is left to collect, so a reload of a finished set can still show
        // the finish element.
        JudgeIsSUC(); // 检查游戏是否已通关
    }

    public void ClickQiu(int index) // 点击球方法，处理玩家点击球的行为
    {
        Debug.LogError(index); // 输出点击的球ID，便于调试
        // The check waits for the 0.35 s scale tween to finish, so the finish element appears
        // after the item is fully visible.
        image_Items[index].transform.DOScale(1, 0.35f).OnComplete(() => JudgeIsSUC()); // 将球图片放大到1的尺度，并在动画完成后检查游戏是否通关

        collectID.Add(index); // 将点击的球ID添加到已收集列表
        var dic = new Dictionary<string, string>(); // 创建字典来存储收集的球ID
        dic.Add("clickList", string.Join(",", collectID.ToArray())); // 将收集的球ID用逗号连接成字符串

        // Rewrites the full list each time, so the saved data always holds every collected ID.
        MonoSingleton<DataManager>.Instance.BaseIDGetLevelData(levelID).LevelInfo = Json.Serialize(dic); // 将收集的球ID序列化为JSON字符串并保存到关卡数据中
    }

    void JudgeIsSUC() // 判断游戏是否通关的方法
    {
        // Index 3 of the achievement-completion info must be false, so the element is not shown
        // again for an already completed task.
        if (collectID.Count >= 8 && !MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[3]) // 如果收集的球数量达到8个且任务未完成
        {
            task.finishElement.Show(); // 显示任务完成元素
        }
    }
}
