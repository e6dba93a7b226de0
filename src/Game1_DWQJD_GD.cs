/*
 * A path-drawing puzzle on a 6×6 grid of points. The player starts at point (8,12) and clicks
 * neighbouring points to draw segments. A vertical segment adds 3 to the running distance, a
 * horizontal one adds 4 and a diagonal one adds 5. Clicking the second-to-last point in the path
 * undoes the last segment. Each point stores eight direction flags, so no edge can be drawn twice.
 * Reaching point (20,6) ends the round: success if the total is exactly targetDistance, failure
 * otherwise. Segments are borrowed from the line pool and returned to it.
 */
using System; // 引入System命名空间，包含基础类和常用功能
using System.Collections.Generic; // 引入System.Collections.Generic，支持泛型集合类如List
using DG.Tweening; // 引入DOTween动画插件，用于实现补间动画效果
using HCUtilsFunc; // 引入自定义工具函数库，提供游戏开发辅助方法
using TestProject; // 引入测试项目命名空间，可能包含自定义的游戏逻辑或组件
using UnityEngine; // 引入Unity引擎核心命名空间，包含GameObject、Transform等核心类
using UnityEngine.UI; // 引入Unity UI系统，用于管理游戏界面元素

public class Game1_DWQJD_GD : BaseGamePanel // 定义游戏1：点位画线游戏，继承自BaseGamePanel基类
{
    /// <summary>
    /// One screen position per grid column. InitPanel reads indexes 0–5 of both xPos and yPos.
    /// </summary>
    public int[] xPos; // x坐标数组，用于确定点位的X方向位置
    public int[] yPos; // y坐标数组，用于确定点位的Y方向位置
    public Game1_XianPool_DWQJD_GD pool; // 线条对象池，用于管理游戏中的线条资源
    public Game1_Point_DWQJD_GD point; // 点位预制体，用于创建游戏中的点位元素
    public Transform trans_PointParent; // 点位父节点，用于管理所有点位对象的层级关系
    public GameObject skipBtn; // 跳过按钮对象，用于在游戏中跳过当前操作
    public AT_Task01_DWQJD_GD task; // 游戏任务对象，管理游戏的通关逻辑和进度
    /// <summary>
    /// Running sum of the weights of the drawn segments. SetLinePos adds to it and subtracts from
    /// it.
    /// </summary>
    int disTance = 0; // 当前距离值，用于跟踪玩家已绘制的线条总距离
    [InspectorLabelChangeAttribute("目标距离", true)]
    public int targetDistance = 46; // 目标距离值，玩家需要达到此距离才算通关

    /// <summary>
    /// Starts true, so clicks are ignored until ResetGame clears it.
    /// </summary>
    bool isGameOver = true; // 游戏结束标记，控制游戏是否可交互
    bool isGameOpen=false
        ; // 游戏开启状态标记，记录游戏界面是否已打开

    List<Game1_Point_DWQJD_GD> objList = new List<Game1_Point_DWQJD_GD>(); // 点位对象列表，存储所有生成的点位对象
    /// <summary>
    /// The path as an ordered list of points, starting with the start point. Its second-to-last
    /// entry is what the undo check compares against.
    /// </summary>
    List<Game1_Point_DWQJD_GD> clickPoints=new List<Game1_Point_DWQJD_GD>(); // 点击点位列表，记录玩家已点击的点位序列
    
    List<Game1_Xian_DWQJD_GD> useXians = new List<Game1_Xian_DWQJD_GD>(); // 使用中的线条列表，记录已绘制的线条对象
    Game1_Point_DWQJD_GD lastClickPoint; // 最后点击的点位对象，跟踪玩家最后操作的点位
    public Text txt_DisTance; // 距离文本显示组件，用于在界面上显示当前玩家的距离进度

    string[] strs=new string[]{ // 提示字符串数组，存储游戏中使用的提示信息
        "只能连接相邻的8个点呢",
        "这条线已经被点过啦！",
        "当前距离"
    };
    
    public override void OpenGameWindow(Action action) // 重写打开游戏窗口方法
    {
        isGameOpen = true; // 设置游戏开启状态为true
        base.OpenGameWindow(action);
    }
    public override void CloseWindow() // 重写关闭窗口方法
    {
        base.CloseWindow();
        isGameOpen=false;
    }
    public override void InitPanel() // 重写游戏面板初始化方法
    {
        if (isInit) //游戏面板是否已经加载过了
        {
            return; // 如果已初始化，直接返回
        }

        isInit = true; // 设置初始化标记为true
        
        // Replaces the built-in strings with configured text. Index 0 is the adjacency tip, 1 is
        // the repeated-edge tip and 2 is the prefix for the distance label.
        strs=MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2106,2108).Item1; // 获取动态文本资源：从配置管理器获取用于展示的文本内容

        for (int i = 0; i < 6; i++) // 遍历创建6x6的点位网格
        {
            for (int j = 0; j < 6; j++)
            {
                objList.Add(Instantiate(point, trans_PointParent)); // 实例化点位对象并添加到父节点
                // Grid coordinates are i*4 and j*3, so X ranges over 0..20 and Y over 0..15. With
                // these spacings the neighbour steps form a 3-4-5 triangle.
                objList[objList.Count-1].SetPointPos(i*4,j*3,new Vector2(xPos[i],yPos[j]), ClickPoint); // 设置点位坐标、位置和点击回调
            }
        }
        
        ResetGame(); // 重置游戏状态，开始新游戏
    }

    /// <summary>
    /// Assumes a and b are adjacent. The same X means a vertical step (3), the same Y means a
    /// horizontal step (4), and anything else is a diagonal (5).
    /// </summary>
    public int CaculateDistance(Game1_Point_DWQJD_GD a, Game1_Point_DWQJD_GD b) // 计算两点间距离
    {
        if (a.X == b.X) // 如果两点在同一X轴上（垂直连接）
        {
            return 3; // 返回固定距离值3
        }
        
        if(a.Y == b.Y) // 如果两点在同一Y轴上（水平连接）
        {
            return 4; // 返回固定距离值4
        }

        return 5; // 否则返回固定距离值5（斜向连接）
    }

    void ClickPoint(Game1_Point_DWQJD_GD point) // 点位点击回调方法，处理玩家的点击操作
    {
        if(isGameOver) // 如果游戏已结束，直接返回
            return;

        // Re-clicking the current end of the path does nothing.
        if (point == lastClickPoint) // 如果点击的是同一个点，直接返回
        {
            return;
        }

        // Adjacency means |dX| ≤ 4 and |dY| ≤ 3, which allows exactly the 8 surrounding grid
        // points.
        if (!lastClickPoint.isCanCLick(point)) // 如果两点间距离过大，无法连接
        {
            MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(strs[0], false); //"只能连接相邻的8个点呢"
            return;
        }
        
        // Undo path. The flags are cleared and the distance is reduced before the last line goes
        // back to the pool. This check comes before the repeated-edge test, because the edge being
        // undone is itself already drawn.
        if (clickPoints.Count >= 2 && clickPoints[clickPoints.Count - 2].IsChoosePoint(point.X,point.Y)) // 如果点击的是倒数第二个点，需要撤销上一步操作
        {
            SetLinePos(lastClickPoint,point,false); // 设置线条为隐藏状态
                    
            pool.InPool(useXians[useXians.Count - 1]); // 将最后一条线放回对象池
            useXians.RemoveAt(useXians.Count-1); // 从使用列表中移除
        
            lastClickPoint.Reduce(); // 恢复上一个点的大小
            point.Enlarge(); // 放大当前点
            clickPoints.RemoveAt(clickPoints.Count-1); // 从点击列表中移除最后一个点
            lastClickPoint = point; // 更新最后点击点为当前点
            return;
        }

        // Blocks re-drawing an edge that was drawn before, even when it is not the last one.
        if (!JudgeIsCanLine(lastClickPoint,point)) // 如果两点间已有线条，无法重复连接
        {
            MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(strs[1], false); // "这条线已经被点过啦！"
            return;
        }

        // Only the current end of the path is shown enlarged, so the previous end shrinks back
        // before the new one grows.
        lastClickPoint.Reduce(); // 恢复上一个点的大小
        
        
        SetLinePos(lastClickPoint,point,true); // 设置线条为显示状态
        useXians.Add(pool.GetXian().DrawLine(lastClickPoint, point)); // 从对象池获取线条并绘制
        point.Enlarge(); // 放大当前点
        clickPoints.Add(point); // 将当前点添加到点击列表

        lastClickPoint = point; // 更新最后点击点为当前点
        // The round ends on the first arrival at (20,6), whatever the total is.
        if (GetPoint(20, 6) == point) // 如果点击的是终点
        {
            isGameOver = true; // 设置游戏结束
            // Example: four horizontal steps and a diagonal give 4*4+5 = 21, not 46, so the round
            // fails.
            if (disTance == targetDistance) // 如果距离达到目标
            {
                GameSuc(); // 游戏胜利
            }
            else // 如果距离未达到目标
            {
                GameFail(); // 游戏失败
                task.TaskManualFail(); // 手动触发任务失败
            }
        }
    }

    void ResetGame() // 游戏重置方法，初始化游戏状态
    {
        if (lastClickPoint != null) // 如果有最后点击的点
        {
            lastClickPoint.Reduce(); // 恢复其大小
        }

        for (int i = 0; i < objList.Count; i++) // 遍历所有点位对象
        {
            objList[i].ResetPoint(); // 重置每个点位的状态
        }
        isGameOver = false; // 重置游戏结束标记
        disTance = 0; // 重置距离值为0
        FlashDisTanceShow(); // 更新距离显示
        clickPoints = new List<Game1_Point_DWQJD_GD>(); // 创建新的点击列表
        lastClickPoint = null; // 清空最后点击的点

        // Must run after the points are reset. It assumes a point at (8,12) exists, which the 6×6
        // grid supplies at i=2, j=4.
        lastClickPoint = GetPoint(8, 12); // 获取起始点
        lastClickPoint.Enlarge(); // 放大起始点
        clickPoints.Add(lastClickPoint); // 将起始点添加到点击列表
        
        // Hides and returns every drawn line, then starts an empty list so the pooled objects are
        // no longer referenced.
        for (int i = 0; i < useXians.Count; i++) // 遍历所有使用的线条
        {
            pool.InPool(useXians[i]); // 将线条放回对象池
        }
        
        useXians = new List<Game1_Xian_DWQJD_GD>(); // 创建新的线条列表
    }

    /// <summary>
    /// Linear search over all 36 points. Returns null when no point has the given coordinates.
    /// </summary>
    Game1_Point_DWQJD_GD GetPoint(int x, int y) // 根据坐标获取点位对象
    {
        for (int i = 0; i < objList.Count; i++) // 遍历所有点位对象
        {
            if (objList[i].IsChoosePoint(x,y)) // 如果找到匹配坐标的点位
            {
                return objList[i]; // 返回该点位对象
            }
        }

        return null; // 如果未找到匹配的点位，返回null
    }
    
    /// <summary>
    /// Orders the pair so that a has the smaller X, or the smaller Y when the X values are equal.
    /// After that, each edge can be checked through a single fixed pair of flags.
    /// </summary>
    bool JudgeIsCanLine(Game1_Point_DWQJD_GD a, Game1_Point_DWQJD_GD b) // 判断两点间是否可连接
    {
        Game1_Point_DWQJD_GD temp = a; // 临时变量用于交换两点
        if(a.X > b.X) // 如果a的X坐标大于b的X坐标
        {
            a = b; // 交换两点，确保a为X坐标较小的点
            b =temp;
        }
        else if (a.Y > b.Y && a.X == b.X) // 如果X坐标相同但a的Y坐标大于b的Y坐标
        {
            temp = a; // 交换两点，确保a为较小的Y坐标点
            a = b;
            b = temp;
        }

        // The flag pairs checked here match the pairs that SetLinePos writes, so an edge drawn
        // from either end is detected.
        if (b.X > a.X) // 如果b的X坐标大于a的X坐标（横向或斜向连接）
        {
            if (b.Y > a.Y) // 如果b的Y坐标大于a的Y坐标（b在a的右上方）
            {
                if (a.isRightTop || b.isLeftButtom) // 如果a的右上方有线或b的左下方有线
                {
                    return false; // 返回false，不能连接
                }

            }
            else if (b.Y < a.Y) // 如果b的Y坐标小于a的Y坐标（b在a的右下方）
            {
                if (b.isLeftTop || a.isRightButtom) // 如果b的左上方有线或a的右下方有线
                {
                    return false; // 返回false，不能连接
                }
            }
            else // 如果两点Y坐标相同（水平连接）
            {
                if (b.isLeft || a.isRight) // 如果b的左侧有线或a的右侧有线
                {
                    return false; // 返回false，不能连接
                }
            }
        }
        else // 否则两点X坐标相同（垂直连接）
        {
            if (b.Y > a.Y) // 如果b的Y坐标大于a的Y坐标（b在a的上方）
            {
                if (b.isButtom || a.isTop) // 如果b的下方有线或a的上方有线
                {
                    return false; // 返回false，不能连接
                }
            }
            else // 否则b在a的下方
            {
                if (b.isTop || a.isButtom) // 如果b的上方有线或a的下方有线
                {
                    return false; // 返回false，不能连接
                }
            }
        }


        return true; // 如果所有检查都通过，返回可以连接
    }

    /// <summary>
    /// Uses the same ordering as JudgeIsCanLine. It marks or unmarks the edge on both endpoints and
    /// applies ±weight to the distance. Example: drawing (8,12)→(12,12) sets a.isRight and b.isLeft
    /// and adds 4. Undoing it subtracts 4.
    /// </summary>
    public void SetLinePos(Game1_Point_DWQJD_GD a,Game1_Point_DWQJD_GD b,bool isShow) // 设置线条位置状态方法
    {
        Game1_Point_DWQJD_GD temp = a; // 临时变量用于交换两点
        if(a.X > b.X) // 如果a的X坐标大于b的X坐标
        {
            a = b; // 交换两点，确保a为X坐标较小的点
            b =temp;
        }
        else if (a.Y > b.Y && a.X == b.X) // 如果X坐标相同但a的Y坐标大于b的Y坐标
        {
            temp = a; // 交换两点，确保a为较小的Y坐标点
            a = b;
            b = temp;
        }
        if (b.X > a.X) // 如果b的X坐标大于a的X坐标（横向或斜向连接）
        {
            if (b.Y > a.Y) // 如果b的Y坐标大于a的Y坐标（b在a的右上方）
            {
                a.isRightTop = isShow; // 设置a的右上方状态
                b.isLeftButtom = isShow; // 设置b的左下方状态
            }
            else if (b.Y < a.Y) // 如果b的Y坐标小于a的Y坐标（b在a的右下方）
            {
                b.isLeftTop = isShow; // 设置b的左上方状态
                a.isRightButtom = isShow; // 设置a的右下方状态
            }
            else // 如果两点Y坐标相同（水平连接）
            {
                b.isLeft = isShow; // 设置b的左侧状态
                a.isRight = isShow; // 设置a的右侧状态
            }
        }
        else // 否则两点X坐标相同（垂直连接）
        {
            if (b.Y > a.Y) // 如果b的Y坐标大于a的Y坐标（b在a的上方）
            {
                b.isButtom = isShow; // 设置b的下方状态
                a.isTop = isShow; // 设置a的上方状态
            }
            else // 否则b在a的下方
            {
                b.isTop = isShow; // 设置b的上方状态
                a.isButtom = isShow; // 设置a的下方状态
            }
        }

        disTance += (isShow ? 1 : -1) * CaculateDistance(a,b); // 更新当前距离值：如果显示线条则增加距离，否则减少距离
        FlashDisTanceShow(); // 刷新距离显示
    }


    public void Z_BtnCLick_SkipGame() // 跳过游戏按钮点击处理方法
    {
        HCUtils.Hide(skipBtn.gameObject); // 隐藏跳过按钮
        // The button is hidden before the ad plays. AdvCallBack shows it again if the ad fails.
        MonoSingleton<ADMgr>.Instance.PlayAD(AdvCallBack,10,task.achievementID); // 播放广告跳过游戏
    }

    /// <summary>
    /// Calls GameFail directly, so it also opens the failure popup.
    /// </summary>
    public void TaskTimeOutFail() // 任务超时失败处理方法
    {
        GameFail(); // 触发游戏失败
        if (isGameOpen) // 如果游戏界面已打开
        {
            CloseWindow(); // 关闭游戏窗口
        }
    }
    

    void GameSuc() // 游戏通关成功处理方法
    {
        isGameOver = true; // 设置游戏结束标记
        
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            task.CompleteTask(Vector3.zero);
            CloseWindow();
            task.CloseTcElement();
        },task.achievementID);
    }
    

    void GameFail() // 游戏失败处理方法
    {
        
        isGameOver = true; // 设置游戏结束标记
        
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
        {
            HCUtils.Hide(skipBtn.gameObject);
            if (isGameOpen)
            {
                CloseWindow(); 
            }
        },2109,task.achievementID);
    }

    /// <summary>
    /// A successful ad goes through the same success path as a completed path.
    /// </summary>
    void AdvCallBack(bool isAdSuc) // 广告播放结果回调方法
    {
        if (isAdSuc) //播放广告成功
        {
            GameSuc(); // 触发游戏通关
        }
        else // 播放广告失败
        {
            HCUtils.Show(skipBtn.gameObject); // 显示跳过按钮
        }
    }

    void FlashDisTanceShow() // 刷新距离显示方法
    {
        // Shows the configured prefix followed by the current total, for example prefix + "21".
        txt_DisTance.text = strs[2]+disTance; // 显示当前距离值
    }
}
