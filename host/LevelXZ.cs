using UnityEngine;

/// <summary>XZ (city 23): what its task finds in the level's scene beyond its fields.</summary>
public static partial class Builders
{
    /// <summary>XiZangBiYanHu: each window's lit mark (child 0, hidden), the guide line of each step below lines.</summary>
    static void XiZangBiYanHu_XZ(Component c)
    {
        var task = (AT_Base_XiZangBiYanHu)c;
        foreach (ElementContent window in task.windows)
        {
            Kids(window.transform, 1);
            window.transform.GetChild(0).gameObject.SetActive(false);
        }
        task.lines = Add("lines", task.transform).transform;
        Kids(task.lines, task.windowSprites.Count);
    }
}
