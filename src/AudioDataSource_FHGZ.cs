/*
 * Adds an opening-door clip to the shared audio data source.
 */
using UnityEngine;

public class AudioDataSource_FHGZ : AudioDataSource
{
    //以下为全局音效
    public AudioClip Audio_OpenDoor_FHGZ;
}
