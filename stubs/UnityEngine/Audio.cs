// Stand-in for Unity audio: an AudioSource plays its clip for the clip's length (loop, volume and
// mute kept); nothing is heard. A clip loaded by name is a blank placeholder lasting one second.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; } = 1;
        public bool LoadAudioData() => true;
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] float started = -1;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying => started >= 0 && clip != null && (loop || Time.time < started + clip.length);
        public void Play() => started = Time.time;
        public void Stop() => started = -1;
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
        [NonSerialized] internal AudioClip lastOneShot;
    }
}
