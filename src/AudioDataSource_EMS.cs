/*
 * Extends the audio data source with one extra assignable clip.
 */
using UnityEngine;

public class AudioDataSource_EMS : AudioDataSource
{
    public AudioClip Foguang_Show_EMS;
}
