using UnityEngine;

/// <summary>SZ: the three answer bubbles of SZ_AT_01.</summary>
public static partial class Builders
{
    /// <summary>SZ_AT_01's three answer bubbles, below the object that shows them together.</summary>
    static void SzAt01Bubbles(SZ_AT_01 task)
    {
        task._threePaoPaos = Child("_threePaoPaos", task.transform, Vector3.zero);
        foreach (ElementContent bubble in task._threeclcik) bubble.transform.SetParent(task._threePaoPaos.transform, true);
    }
}
