// Stand-in for Unity's rendering parts (sprites, renderers, canvas, camera, particles, legacy
// animation): they hold their values and draw nothing. A sprite, font or material is a blank
// placeholder that carries only its name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
    public class Material : Object
    {
        public Shader shader { get; }
    }
    public class Font : Object { }
    public class Mesh : Object
    {
    }
    public struct CombineInstance { }

    public class Sprite : Object
    {
        public Rect rect => new Rect(0, 0, 100, 100);
        public float pixelsPerUnit => 100;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
    }


    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public enum RenderMode { WorldSpace }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100;
        public RenderMode renderMode { get; set; }
    }

    public class Camera : Behaviour
    {
        static Camera _main;
        /// <summary>The scene's camera tagged MainCamera, else one made on first use; fixed 1080×1920 screen.</summary>
        public static Camera main
        {
            get
            {
                if (Alive(_main) && _main.gameObject.activeInHierarchy) return _main;
                foreach (Camera c in Engine.FindObjects(typeof(Camera))) if (c.gameObject.tag == "MainCamera") return _main = c;
                var go = new GameObject("Main Camera") { tag = "MainCamera" };
                go.transform.position = new Vector3(0, 0, -10);
                return _main = go.AddComponent<Camera>();
            }
        }
        public float orthographicSize { get; set; } = 9.6f;
        float UnitsPerPixel => orthographicSize * 2 / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2f + (p.x - c.x) / UnitsPerPixel, Screen.height / 2f + (p.y - c.y) / UnitsPerPixel, p.z - c.z);
        }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    /// <summary>A call a clip makes at its time: SendMessage(functionName) to its Animation's object.</summary>
    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }

    /// <summary>A clip has no curves: it lasts one second, or until its last event.</summary>
    public class AnimationClip : Object
    {
        [NonSerialized] internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public float length => Math.Max(1, events.Count == 0 ? 0 : events.Max(e => e.time));
        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    /// <summary>
    /// Legacy animation: keeps the clip name and play state for the clip's length. The clip of the name played (its
    /// default clip, by its name) makes its events' calls as the frames reach their times, until stopped.
    /// </summary>
    public class Animation : Behaviour
    {
        static readonly List<Animation> running = new List<Animation>();
        static Animation()
        {
            Engine.OnUpdate += () =>
            {
                foreach (var a in running.ToArray()) a.Advance();
                running.RemoveAll(a => a.playing == null || !Object.Alive(a));
            };
            Engine.OnReset += running.Clear;
        }

        [NonSerialized] string playing;
        [NonSerialized] float start, end, reached;
        [NonSerialized] AnimationClip played;
        public AnimationClip clip { get; set; }
        public bool Play() => Play(clip?.name ?? "default");
        public bool Play(string animation)
        {
            played = clip != null && clip.name == animation ? clip : null;
            playing = animation; start = Time.time; reached = -1; end = start + (played?.length ?? 1);
            if (!running.Contains(this)) running.Add(this);
            return true;
        }
        public void Stop() => playing = null;

        /// <summary>On an active, enabled Animation: the events between the last frame's time and this one's; the end.</summary>
        void Advance()
        {
            if (!isActiveAndEnabled) return;
            float now = Math.Min(Time.time, end) - start;
            if (played != null)
                foreach (var e in played.events.Where(e => e.time > reached && e.time <= now).OrderBy(e => e.time).ToList())
                {
                    if (playing == null) return;
                    var receivers = gameObject.GetComponents<MonoBehaviour>().Where(m => Engine.FindMessage(m.GetType(), e.functionName, 0) != null).ToList();
                    if (receivers.Count == 0) Debug.LogError($"AnimationEvent '{e.functionName}' on animation '{playing}' has no receiver! Are you missing a component?");
                    foreach (var m in receivers) Engine.Call(m, e.functionName);
                }
            reached = now;
            if (Time.time >= end) playing = null;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }
}

namespace UnityEngine.U2D
{
    /// <summary>An atlas entry loaded by name is a blank placeholder sprite of that name.</summary>
    public class SpriteAtlas : Object
    {
        internal string[] names = new string[0];
        public int spriteCount => names.Length;
        public Sprite GetSprite(string name) => new Sprite { name = name };
        /// <summary>As Unity: clones of the packed sprites, named with a "(Clone)" suffix.</summary>
        public int GetSprites(Sprite[] sprites)
        {
            int n = Math.Min(sprites.Length, names.Length);
            for (int i = 0; i < n; i++) sprites[i] = new Sprite { name = names[i] + "(Clone)" };
            return n;
        }
    }
}
