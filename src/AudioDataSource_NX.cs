/*
 * Inspector-assigned audio clips for this level, extending AudioDataSource.
 */
using UnityEngine;

//音效资源类
public class AudioDataSource_NX : AudioDataSource
{
    public AudioClip landladyChat1;
    public AudioClip landladyChat2;
    public AudioClip landladyChat3;
    public AudioClip landladyChat4;
    public AudioClip zixia;
}
