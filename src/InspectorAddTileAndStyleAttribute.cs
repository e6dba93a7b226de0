/*
 * Inspector PropertyAttribute that carries a title name and an optional title color for a property
 * drawer.
 */
using UnityEngine;

/// <summary>
/// 添加标题及其样式
/// </summary>
public class InspectorAddTileAndStyleAttribute : PropertyAttribute
{
    //Custom Description
    public string titleName;
    public string titleColor;
    public InspectorAddTileAndStyleAttribute(string titleName, string titleColor = "")
    {
        this.titleName = titleName;
        this.titleColor = titleColor;
    }
}
