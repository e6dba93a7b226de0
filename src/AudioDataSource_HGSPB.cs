/*
 * Adds two audio clips; the field names match the strings these files pass to PlayLevelAudio.
 */
using UnityEngine;

//AudioDataSource是储存音频数据源的类,不使用Resource动态加载音频
//所以需要添加自定义音频时需要按照结构创建数据
public class AudioDataSource_HGSPB : AudioDataSource
{
    public AudioClip Audio_QingWaJiao_HGSPB;
    public AudioClip Audio_ShuiHua_HGSPB;
}
