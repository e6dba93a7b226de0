/*
 * Gathers the component's AudioClip fields by reflection into a dictionary keyed by field name, so
 * clips can be fetched by that name.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioDataSource:MonoBehaviour
{
    [InspectorAddTileAndStyleAttribute("音乐 关卡背景", "")]
    public AudioClip clip_bg;
    protected Dictionary<string, AudioClip> clipDic = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Uses the runtime type, so subclass fields are included; unassigned clips are skipped, and a
    /// second call would throw because Dictionary.Add rejects existing keys.
    /// </summary>
    public virtual void Init()
    {
        var fieldInfoList = GetComponent<AudioDataSource>().GetType().GetFields();
        for(int i=0;i<fieldInfoList.Length;i++)
        {
            if(fieldInfoList[i].FieldType==typeof(AudioClip))
            {
                AudioClip temp = (AudioClip)fieldInfoList[i].GetValue(this);
                if(temp!=null)
                {
                    clipDic.Add(fieldInfoList[i].Name, temp);
                }
            }
        }
    }


    public  AudioClip GetClip(string clipName)
    {
        if(clipDic.ContainsKey(clipName))
        {
            return clipDic[clipName] ?? null;
        }
        else
        {
            Debug.LogError("没有找到对应音效 name："+clipName);
            return null;
        }
    }
}
