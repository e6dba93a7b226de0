using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene names by id: -3 the test scene (the cheat panel), -2 the loading screen, -1 the hall, 0 and up the cities.
/// </summary>
public static class LevelNameDic
{
    public static Dictionary<int, string> LevleNameDictionary = new Dictionary<int, string>
    {
        { -3, "test" },
        { -2, "Loading" },
        { -1, "Hall" },
        { 0, "DH" },
        { 1, "SY" },
        { 2, "NMG" },
        { 3, "HGSPB" },
        { 4, "TT" },
        { 5, "NX" },
        { 6, "BJ" },
        { 7, "DALSAVEX" },
        { 8, "EMS" },
        { 9, "HYS" },
        { 10, "YCL" },
        { 11, "HZ" },
        { 12, "SD" },
        { 13, "SH" },
        { 14, "TWG" },
        { 15, "LN" },
        { 16, "MELSATOR" },
        { 17, "LS" },
        { 18, "WELVORIO" },
        { 19, "TW" },
        { 20, "FHGZ" },
        { 21, "GD" },
        { 22, "YN" },
        { 23, "XZ" },
        { 24, "SZ" },
    };

    /// <summary>The id of the active scene, or defaultID when it is none of the named scenes.</summary>
    public static int GetNowCityID(int defaultID)
    {
        string scene = SceneManager.GetActiveScene().name;
        foreach (var pair in LevleNameDictionary)
        {
            if (pair.Value == scene)
            {
                return pair.Key;
            }
        }
        return defaultID;
    }
}
