/*
 * Holds the Audio_QingLuan_DH clip for this level's audio data.
 */
using UnityEngine;

public class AudioDataSource_DH : AudioDataSource
{
    public AudioClip Audio_QingLuan_DH;
}
