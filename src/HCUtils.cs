using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared helpers. The `this` methods are also the extension calls the scripts make without a
/// using (go.Show(), transform.SetLocalPositionZ(), list.ShuffleList() …).
/// </summary>
public static class HCUtils
{
    /// <summary>Specialties per city: absolute id = relative id + 8 × city.</summary>
    private const int SpecialtyCountPerCity = 8;
    /// <summary>Souvenirs (achievements) per city: absolute id = relative id + 15 × city.</summary>
    private const int SouvenirCountPerCity = 15;

    public static Color alpha0Color = new Color(1, 1, 1, 0);
    public static Color alpha1Color = new Color(1, 1, 1, 1);

    public static void Show(this GameObject go) { go.SetActive(true); }
    public static void Hide(this GameObject go) { go.SetActive(false); }
    public static void Show(this Component co) { co.gameObject.SetActive(true); }
    public static void Hide(this Component co) { co.gameObject.SetActive(false); }

    /// <summary>An empty tween of the given length: onStart when it starts, onEnd when it ends.</summary>
    public static Tween TimeTween(float duration, TweenCallback onEnd) => TimeTween(duration, null, onEnd);

    public static Tween TimeTween(float duration, TweenCallback onStart, TweenCallback onEnd)
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(duration);
        if (onStart != null) seq.OnStart(onStart);
        if (onEnd != null) seq.OnComplete(onEnd);
        return seq;
    }

    public static string AddRichColor(string str, string hex = "8C1111")
    {
        return "<color=#" + hex + ">" + str + "</color>";
    }

    public static int ConvertToAbsoluteID(this int relativeID, int cityID, bool isSouvenir = true)
    {
        return relativeID + cityID * (isSouvenir ? SouvenirCountPerCity : SpecialtyCountPerCity);
    }

    public static int ConvertToRelativeID(int absoluteID, int cityID, bool isSouvenir = true)
    {
        return absoluteID - cityID * (isSouvenir ? SouvenirCountPerCity : SpecialtyCountPerCity);
    }

    /// <summary>Converts every id of the list in place.</summary>
    public static void ConvertToAbsoluteID(List<int> relativeIDs, int cityID, bool isSouvenir = false)
    {
        for (int i = 0; i < relativeIDs.Count; i++) relativeIDs[i] = ConvertToAbsoluteID(relativeIDs[i], cityID, isSouvenir);
    }

    /// <summary>Converts every id of the list in place.</summary>
    public static void ConvertToRelativeID(List<int> absoluteIDs, int cityID, bool isSouvenir = true)
    {
        for (int i = 0; i < absoluteIDs.Count; i++) absoluteIDs[i] = ConvertToRelativeID(absoluteIDs[i], cityID, isSouvenir);
    }

    /// <summary>The city of an absolute souvenir id.</summary>
    public static int BaseRelativeIDGetCityID(int absoluteSouID)
    {
        return absoluteSouID / SouvenirCountPerCity;
    }

    public static void SetLocalPositionX(this Transform t, float x) { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; }
    public static void SetLocalPositionY(this Transform t, float y) { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }
    public static void SetLocalPositionZ(this Transform t, float z) { Vector3 p = t.localPosition; p.z = z; t.localPosition = p; }
    public static void SetSizeDeltaX(RectTransform rt, float x) { rt.sizeDelta = new Vector2(x, rt.sizeDelta.y); }
    public static void SetSizeDeltaY(RectTransform rt, float y) { rt.sizeDelta = new Vector2(rt.sizeDelta.x, y); }
    public static Vector3 ToV3(Vector2 v, float z) { return new Vector3(v.x, v.y, z); }

    public static Color SetAlphaColor(Color c, float alpha) { c.a = alpha; return c; }
    public static void SetAlpha(Image image, float alpha) { image.color = SetAlphaColor(image.color, alpha); }
    public static void Alpha(this SpriteRenderer sr, float alpha) { sr.color = SetAlphaColor(sr.color, alpha); }

    /// <summary>Logs a value; a list is logged element by element.</summary>
    public static void DLog(this object obj)
    {
        Debug.Log(obj is IEnumerable list && !(obj is string) ? string.Join(",", list.Cast<object>()) : obj);
    }
    public static void ELog(string str) { Debug.LogError(str); }

    public static int StringToInt(string str) { return int.TryParse(str, out int v) ? v : 0; }
    public static long StringTolong(string str) { return long.TryParse(str, out long v) ? v : 0; }
    public static float StringToFloat(string str) { return float.TryParse(str, out float v) ? v : 0; }

    public static string DicToString(IDictionary dic, string key, string defaultValue = "")
    {
        return dic != null && dic.Contains(key) && dic[key] != null ? dic[key].ToString() : defaultValue;
    }
    public static int DicToInt(IDictionary dic, string key, int defaultValue = 0)
    {
        return int.TryParse(DicToString(dic, key, null), out int v) ? v : defaultValue;
    }
    public static bool DicToBool(IDictionary dic, string key)
    {
        return bool.TryParse(DicToString(dic, key, null), out bool v) && v;
    }
    public static IList DicToList(IDictionary dic, string key)
    {
        return dic != null && dic.Contains(key) && dic[key] is IList list ? list : new List<object>();
    }

    /// <summary>1234 → "1.23K"; below 1000 as it is.</summary>
    public static string ConventUnits_K(int value)
    {
        return value < 1000 ? value.ToString() : (value / 1000f).ToString("0.##") + "K";
    }
    /// <summary>1234 → "1.2K"; below 1000 as it is.</summary>
    public static string ConventUnits_K_1(int value)
    {
        return value < 1000 ? value.ToString() : (value / 1000f).ToString("0.#") + "K";
    }
    /// <summary>12345 → "1.2W" (ten thousands); below 10000 as it is.</summary>
    public static string ConventUnits_W(int value)
    {
        return value < 10000 ? value.ToString() : (value / 10000f).ToString("0.#") + "W";
    }

    /// <summary>Digits as Chinese numerals, "3" → "三", "10" → "十".</summary>
    public static string ChineseCapital(this string digits)
    {
        const string numerals = "零一二三四五六七八九";
        if (!int.TryParse(digits, out int n) || n < 0 || n > 99) return digits;
        if (n < 10) return numerals[n].ToString();
        return (n >= 20 ? numerals[n / 10].ToString() : "") + "十" + (n % 10 == 0 ? "" : numerals[n % 10].ToString());
    }

    public static void ShuffleList<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>The index of num in the list, or -1.</summary>
    public static int GetFirstNumIndexInList(List<int> list, int num)
    {
        return list.IndexOf(num);
    }

    /// <summary>Fills the list with 0 … count-1.</summary>
    public static void SetNormalIntListValue(List<int> list, int count)
    {
        list.Clear();
        for (int i = 0; i < count; i++) list.Add(i);
    }

    /// <summary>count distinct elements of the list, in random order.</summary>
    public static List<int> GetRandomChilds(List<int> list, int count)
    {
        List<int> copy = new List<int>(list);
        copy.ShuffleList();
        return copy.Take(count).ToList();
    }

    public static string GetPath(Transform t)
    {
        return t.parent == null ? t.name : GetPath(t.parent) + "/" + t.name;
    }

    /// <summary>Editor tool; the stand-in engine renders nothing, so only the request is logged.</summary>
    public static void Screenshot(Camera camera, Rect rect, string path)
    {
        Debug.Log("Screenshot " + path);
    }
}
