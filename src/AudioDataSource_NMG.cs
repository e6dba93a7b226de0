/*
 * Holds this level's audio clips; the field names match the keys these tasks pass to
 * PlayLevelAudio.
 */
using UnityEngine;

public class AudioDataSource_NMG : AudioDataSource
{
    public AudioClip Audio_ClickMGD_NMG;
    public AudioClip Audio_DianHuo_NMG;
    public AudioClip Audio_GouJiao_NMG;
    public AudioClip Audio_HuaSha_NMG;
    public AudioClip Audio_KaoYu_NMG;
    public AudioClip Audio_LangJiao_NMG;
    public AudioClip Audio_YangJiao_NMG;
}
