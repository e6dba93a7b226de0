using UnityEngine;

public class AudioDataSource_WELVORIO : AudioDataSource
{
    /// <summary>
    /// The pigeon's call when it flies off; looked up by field name.
    /// </summary>
    public AudioClip clip_Gezi;
}
