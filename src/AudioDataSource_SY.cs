/*
 * Adds one extra audio clip slot, Audio_HaiOu_SY, to the base audio data source.
 */
using UnityEngine;

public class AudioDataSource_SY : AudioDataSource
{
    public AudioClip Audio_HaiOu_SY;
}
