/*
 * Adds an audio clip field named Audio_NiuJiao_TT to the level's audio data source.
 */
using UnityEngine;

public class AudioDataSource_TT : AudioDataSource
{
    public AudioClip Audio_NiuJiao_TT;
}
