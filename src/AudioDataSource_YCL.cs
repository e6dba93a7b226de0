/*
 * Asset type, creatable from the asset menu, that adds one audio clip.
 */
using UnityEngine;

[CreateAssetMenu(menuName = nameof(AudioDataSource_YCL))]
public class AudioDataSource_YCL : AudioDataSource
{
    //玉村音效添加
    public AudioClip Audio_NvGui_YCL;
}
