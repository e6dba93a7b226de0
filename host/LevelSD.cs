using System;
using System.IO;
using UnityEngine;

/// <summary>SD: the data asset the YYHS maze pop-up references.</summary>
public static partial class Builders
{
    /// <summary>A data asset a scene references, read from Data/&lt;name&gt;.json as the build ships it.</summary>
    static T DataAsset<T>(string name) where T : ScriptableObject
    {
        var asset = (T)JsonUtility.FromJson(File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "Data", name + ".json")), typeof(T));
        asset.name = name;
        return asset;
    }
}
