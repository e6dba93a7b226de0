// Stand-in for the Spine runtime (Spine.AnimationState, Spine.TrackEntry) and spine-unity's
// Spine.Unity.SkeletonAnimation. There is no skeleton data: an animation keeps its name, track,
// loop and play state, lasts one second, and raises Start / Complete / End as Spine does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    /// <summary>One animation playing on one track.</summary>
    public class TrackEntry
    {
        public delegate void TrackEntryDelegate(TrackEntry entry);
        public event TrackEntryDelegate Start, Complete, End;

        internal readonly string name;
        internal bool started, ended;
        internal TrackEntry(int track, string name, bool loop) { TrackIndex = track; this.name = name; Loop = loop; }

        public int TrackIndex { get; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1;
        public float TrackTime { get; set; }
        /// <summary>Without skeleton data every animation lasts one second.</summary>
        public float AnimationEnd => 1;
        public bool IsComplete => TrackTime >= AnimationEnd - 1e-4f;
        public override string ToString() => name;

        internal void RaiseStart(TrackEntryDelegate all) { started = true; Raise(Start, all); }
        internal void RaiseComplete(TrackEntryDelegate all) => Raise(Complete, all);
        internal void RaiseEnd(TrackEntryDelegate all) { if (ended) return; ended = true; Raise(End, all); }
        void Raise(TrackEntryDelegate own, TrackEntryDelegate all)
        {
            if (own != null) Engine.Guard(() => own(this));
            if (all != null) Engine.Guard(() => all(this));
        }
    }

    /// <summary>The tracks of one skeleton; advanced by its SkeletonAnimation each frame.</summary>
    public class AnimationState
    {
        public event TrackEntry.TrackEntryDelegate Start, Complete, End;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        public float TimeScale { get; set; } = 1;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (string.IsNullOrEmpty(animationName)) throw new ArgumentException("animationName cannot be null or empty.", nameof(animationName));
            var entry = new TrackEntry(trackIndex, animationName, loop);
            Replace(trackIndex, entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;
        public void ClearTrack(int trackIndex) => Replace(trackIndex, null);
        public void ClearTracks() { for (int i = 0; i < tracks.Count; i++) Replace(i, null); }

        void Replace(int track, TrackEntry entry)
        {
            while (tracks.Count <= track) tracks.Add(null);
            var old = tracks[track];
            tracks[track] = entry;
            old?.RaiseEnd(End);
        }

        /// <summary>Advances every track: Start on an entry's first update, Complete each time it reaches its end (each second when looping).</summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var e = tracks[i];
                if (e == null) continue;
                if (!e.started) { e.RaiseStart(Start); if (tracks[i] != e) continue; }
                float before = e.TrackTime;
                e.TrackTime += delta * TimeScale * e.TimeScale;
                int done = Completions(before, e.TrackTime, e.Loop);
                for (int k = 0; k < done && tracks[i] == e; k++) e.RaiseComplete(Complete);
            }
        }

        static int Completions(float before, float after, bool loop)
        {
            const float eps = 1e-4f;
            if (!loop) return before < 1 - eps && after >= 1 - eps ? 1 : 0;
            return Math.Max(0, (int)Math.Floor(after + eps) - (int)Math.Floor(before + eps));
        }
    }
}

namespace Spine.Unity
{
    /// <summary>A Spine skeleton playing its animations in the scene.</summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        [SerializeField] string _animationName;
        public bool loop;
        public float timeScale = 1;
        [NonSerialized] AnimationState _state;

        public AnimationState state => _state ?? Initialize();
        public AnimationState AnimationState => state;

        /// <summary>The animation on track 0; setting another name plays it (with <see cref="loop"/>), null or empty clears the track.</summary>
        public string AnimationName
        {
            get => _state == null ? _animationName : _state.GetCurrent(0)?.ToString();
            set
            {
                if (_state != null && AnimationName == value) return;
                _animationName = value;
                if (_state == null) { Initialize(); return; }
                if (string.IsNullOrEmpty(value)) _state.ClearTrack(0);
                else _state.SetAnimation(0, value, loop);
            }
        }

        AnimationState Initialize()
        {
            _state = new AnimationState();
            if (!string.IsNullOrEmpty(_animationName)) _state.SetAnimation(0, _animationName, loop);
            return _state;
        }

        void Awake() { if (_state == null) Initialize(); }
        void Update() => state.Update(Time.deltaTime * timeScale);
    }
}
