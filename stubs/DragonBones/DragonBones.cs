// Stand-in for the DragonBones Unity runtime: UnityArmatureComponent, its Animation (Play / Stop /
// isPlaying), WorldClock and UnitySlot. There is no armature data: an animation keeps its name,
// play times and play state and lasts one second. The enums, IAnimatable, ListenerDelegate,
// OutCode and TweenState of this namespace are the game's copies in src/DragonBones/.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    /// <summary>Advances every armature's animation once a frame by Time.deltaTime × timeScale.</summary>
    public class WorldClock
    {
        public static readonly WorldClock clock = new WorldClock();
        public float time;
        public float timeScale = 1;
        readonly List<Animation> animations = new List<Animation>();

        static WorldClock()
        {
            Engine.OnUpdate += () => clock.AdvanceTime(Time.deltaTime);
            Engine.OnReset += () => { clock.animations.Clear(); clock.time = 0; clock.timeScale = 1; };
        }

        internal void Add(Animation a) { if (!animations.Contains(a)) animations.Add(a); }

        public void AdvanceTime(float passedTime)
        {
            passedTime *= timeScale;
            time += passedTime;
            animations.RemoveAll(a => !UnityEngine.Object.Alive(a.owner));
            foreach (var a in animations.ToArray())
                if (a.owner.isActiveAndEnabled) a.AdvanceTime(passedTime);
        }
    }

    /// <summary>A slot of an armature; nothing is drawn, so it holds only its name.</summary>
    public class UnitySlot
    {
        public string name;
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

        public float timeScale = 1;
        public string lastAnimationName => current;
        /// <summary>Playing and not yet through its play times.</summary>
        public bool isPlaying => playing && !isCompleted;
        public bool isCompleted => current != null && playTimes > 0 && completed >= playTimes;

        /// <summary>Plays the named animation from its start; playTimes 0 or below loops. A null name resumes a stopped
        /// animation, restarts a finished one, or plays the armature's default animation.</summary>
        public void Play(string animationName = null, int playTimes = -1)
        {
            if (animationName == null)
            {
                if (current != null && !playing && !isCompleted) { playing = true; return; }
                animationName = current ?? owner.animationName ?? "";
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
            position += passedTime * timeScale;
            const float eps = 1e-4f;
            while (position >= 1 - eps && !isCompleted) { position -= 1; completed++; }
            if (position < 0) position = 0;
        }
    }

    /// <summary>A DragonBones armature in the scene.</summary>
    public class UnityArmatureComponent : MonoBehaviour
    {
        /// <summary>The default animation, played on Awake when set.</summary>
        public string animationName;
        [NonSerialized] Animation _animation;

        public Animation animation => _animation ??= new Animation(this);

        void Awake()
        {
            if (!string.IsNullOrEmpty(animationName) && animation.lastAnimationName == null) animation.Play(animationName);
        }
    }
}
