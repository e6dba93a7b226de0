/*
 * Inspector PropertyAttribute holding replacement label text and an isCanChanege flag that
 * defaults to true.
 */
using UnityEngine;
public class InspectorLabelChangeAttribute : PropertyAttribute
{
    //Custom Description
    public string texValue;
    public bool isCanChanege = true;
    public InspectorLabelChangeAttribute(string value,bool iscanChange = true)
    {
        this.texValue = value;
        this.isCanChanege = iscanChange;
    }
}
