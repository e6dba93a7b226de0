using System;
using System.Collections.Generic;

/// <summary>
/// Registry of the localization observers: texts of the open scene that re-read their string when
/// the language changes. A scene clears it on load, since the previous scene's texts are gone.
/// </summary>
public static class LocalizationController
{
    private static readonly List<Action> _lObservers = new List<Action>();

    /// <summary>
    /// 清除所有多语言监听
    /// </summary>
    public static void ClearAllLObserver()
    {
        _lObservers.Clear();
    }
}
