/*
 * Extends the shared audio data source with two extra clips, iceCream and DJJ, assigned in the
 * inspector.
 */
using UnityEngine;

public class AudioDataSource_HZ : AudioDataSource
{
    public AudioClip iceCream;
    public AudioClip DJJ;
}
