// Stand-in for the DragonBones Unity runtime: UnityArmatureComponent, its Animation (Play / Stop /
// isPlaying), WorldClock and UnitySlot. There is no armature data: an animation keeps its name,
// play times and play state and lasts one second. The enums, IAnimatable, ListenerDelegate,
// OutCode and TweenState of this namespace are the game's copies in src/DragonBones/.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    /// <summary>Advances every armature's animation once a frame by Time.deltaTime.</summary>
    public class WorldClock
    {
        internal static readonly WorldClock clock = new WorldClock();
        readonly List<Animation> animations = new List<Animation>();

        static WorldClock()
        {
            Engine.OnUpdate += () => clock.AdvanceTime(Time.deltaTime);
            Engine.OnReset += () => clock.animations.Clear();
        }

        internal void Add(Animation a) { if (!animations.Contains(a)) animations.Add(a); }

        internal void AdvanceTime(float passedTime)
        {
            animations.RemoveAll(a => !UnityEngine.Object.Alive(a.owner));
            foreach (var a in animations.ToArray())
                if (a.owner.isActiveAndEnabled) a.AdvanceTime(passedTime);
        }
    }

    /// <summary>A slot of an armature; nothing is drawn, so it holds nothing.</summary>
    public class UnitySlot
    {
    }

    /// <summary>The animation player of one armature.</summary>
    public class Animation
    {
        internal readonly UnityArmatureComponent owner;
        string current;
        int playTimes, completed;
        float position;
        bool playing;

        internal Animation(UnityArmatureComponent owner) { this.owner = owner; WorldClock.clock.Add(this); }

        public string lastAnimationName => current;
        /// <summary>Playing and not yet through its play times.</summary>
        public bool isPlaying => playing && !isCompleted;
        internal bool isCompleted => current != null && playTimes > 0 && completed >= playTimes;

        /// <summary>Plays the named animation from its start; playTimes 0 or below loops. A null name resumes a stopped
        /// animation or restarts a finished one.</summary>
        public void Play(string animationName = null, int playTimes = -1)
        {
            if (animationName == null)
            {
                if (current != null && !playing && !isCompleted) { playing = true; return; }
                animationName = current ?? "";
            }
            current = animationName;
            this.playTimes = playTimes;
            completed = 0;
            position = 0;
            playing = true;
        }

        /// <summary>Stops (pauses) the animation, all of them when the name is null.</summary>
        public void Stop(string animationName = null)
        {
            if (animationName == null || animationName == current) playing = false;
        }

        internal void AdvanceTime(float passedTime)
        {
            if (!isPlaying) return;
            position += passedTime;
            const float eps = 1e-4f;
            while (position >= 1 - eps && !isCompleted) { position -= 1; completed++; }
            if (position < 0) position = 0;
        }
    }

    /// <summary>A DragonBones armature in the scene.</summary>
    public class UnityArmatureComponent : MonoBehaviour
    {
        [NonSerialized] Animation _animation;

        public Animation animation => _animation ??= new Animation(this);
    }
}
