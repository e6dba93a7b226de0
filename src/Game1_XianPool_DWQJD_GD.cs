/*
 * A reuse pool for segment objects. GetXian hands out a queued segment, or creates a new one under
 * trans_XianParent when the queue is empty. InPool hides a segment and queues it. Shown segments
 * are left for DrawLine to display again.
 */
using System.Collections.Generic; // 引入System.Collections.Generic，支持泛型集合类如Queue
using UnityEngine; // 引入Unity引擎核心命名空间，包含GameObject、Transform等核心类

public class Game1_XianPool_DWQJD_GD : MonoBehaviour // 定义线条对象池类，继承自MonoBehaviour，用于管理游戏中的线条对象复用
{
    public Transform trans_XianParent; // 线条父节点变换组件，用于管理所有线条对象的层级关系
    public Game1_Xian_DWQJD_GD xian; // 线条预制体引用，用于创建新的线条对象
    Queue<Game1_Xian_DWQJD_GD> xians = new Queue<Game1_Xian_DWQJD_GD>(); // 线条队列，用于存储可复用的线条对象

    public Game1_Xian_DWQJD_GD GetXian() // 获取线条方法，从对象池中获取线条或创建新线条
    {
        if (xians.Count == 0) // 如果队列中没有可用的线条对象
        {
            // New instances are not queued. They join the pool only when they are returned through
            // InPool.
            return Instantiate(xian, trans_XianParent); // 创建新的线条实例并返回
        }

        return xians.Dequeue(); // 否则从队列中取出一个线条对象并返回
    }

    public void InPool(Game1_Xian_DWQJD_GD xian) // 入池方法，将线条对象放入对象池中复用
    {
        HCUtils.Hide(xian.gameObject); // 隐藏线条对象
        xians.Enqueue(xian); // 将线条对象加入队列以便复用
    }
}
