// Stand-in for the Spine runtime (Spine.AnimationState, Spine.TrackEntry) and spine-unity's
// Spine.Unity.SkeletonAnimation. There is no skeleton data: an animation keeps its name and track.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    /// <summary>One animation playing on one track.</summary>
    public class TrackEntry
    {
        internal readonly string name;
        internal TrackEntry(string name) { this.name = name; }
    }

    /// <summary>The tracks of one skeleton.</summary>
    public class AnimationState
    {
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (string.IsNullOrEmpty(animationName)) throw new ArgumentException("animationName cannot be null or empty.", nameof(animationName));
            var entry = new TrackEntry(animationName);
            Replace(trackIndex, entry);
            return entry;
        }

        internal TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;
        internal void ClearTrack(int trackIndex) => Replace(trackIndex, null);

        void Replace(int track, TrackEntry entry)
        {
            while (tracks.Count <= track) tracks.Add(null);
            tracks[track] = entry;
        }
    }
}

namespace Spine.Unity
{
    /// <summary>A Spine skeleton playing its animations in the scene.</summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        [SerializeField] string _animationName;
        public float timeScale = 1;
        [NonSerialized] AnimationState _state;

        public AnimationState state => _state ?? Initialize();
        public AnimationState AnimationState => state;

        /// <summary>The animation on track 0; setting another name plays it, null or empty clears the track.</summary>
        public string AnimationName
        {
            get => _state == null ? _animationName : _state.GetCurrent(0)?.name;
            set
            {
                if (_state != null && AnimationName == value) return;
                _animationName = value;
                if (_state == null) { Initialize(); return; }
                if (string.IsNullOrEmpty(value)) _state.ClearTrack(0);
                else _state.SetAnimation(0, value, false);
            }
        }

        AnimationState Initialize()
        {
            _state = new AnimationState();
            if (!string.IsNullOrEmpty(_animationName)) _state.SetAnimation(0, _animationName, false);
            return _state;
        }

        void Awake() { if (_state == null) Initialize(); }
    }
}
