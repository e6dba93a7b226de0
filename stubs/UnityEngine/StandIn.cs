// Not a Unity API: the one class through which the host and the tests drive the stand-in engine
// (frames, reset, the scene and prefab tables, input, the screen as text, pause and quit, the log).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class StandIn
    {
        /// <summary>Scene builders by scene name; SceneManager.LoadScene runs them.</summary>
        public static IDictionary<string, Action> Scenes => Engine.scenes;
        /// <summary>Prefab builders by Addressables key; a GameObject load runs them.</summary>
        public static IDictionary<string, Func<GameObject>> Prefabs => Engine.prefabs;
        /// <summary>Serialized fields ("Class.field") that the scenes leave empty: the fill step gives them nothing.</summary>
        public static ISet<string> EmptyFields => Engine.emptyFields;

        /// <summary>A sprite atlas asset (no art) packing blank sprites of these names.</summary>
        public static U2D.SpriteAtlas Atlas(string name, IEnumerable<string> spriteNames) =>
            new U2D.SpriteAtlas { name = name, names = spriteNames.ToArray() };

        /// <summary>Runs one frame of the given length.</summary>
        public static void Tick(float seconds) => Engine.Tick(seconds);
        /// <summary>Runs frames of 1/30 s for the given time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds * 30 - 1e-3));
            for (int i = 0; i < frames && !Engine.quitting; i++) Engine.Tick(1f / 30);
        }
        /// <summary>Clears every object, table, timer and log; the next test starts from nothing.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Debug.logs.Clear(); Debug.errors.Clear();
            PlayerPrefs.Unload();
        }

        public static IReadOnlyList<string> Log => Debug.logs;
        public static IReadOnlyList<string> Errors => Debug.errors;
        public static bool Quiet { get => Debug.quiet; set => Debug.quiet = value; }
        public static bool HasQuit => Engine.quitting;

        /// <summary>The host pausing or resuming the application (OnApplicationPause).</summary>
        public static void Pause(bool paused) => Engine.SendToAll("OnApplicationPause", paused);
        /// <summary>The host quitting (OnApplicationQuit).</summary>
        public static void Quit() => Engine.Quit();

        /// <summary>The first object on screen (active, under no disabled Canvas) of that name, or of that path (its first part at any depth).</summary>
        public static GameObject Find(string nameOrPath)
        {
            string[] parts = nameOrPath.Split(new[] { '/' }, 2);
            foreach (var go in Engine.objects.ToList())
            {
                if (go.isAsset || !Object.Alive(go) || !go.activeInHierarchy || go.name != parts[0]) continue;
                var t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy && !OffScreen(t)) return t.gameObject;
            }
            return null;
        }

        static bool OffScreen(Transform t)
        {
            for (; t != null; t = t.parent) if (Hidden(t)) return true;
            return false;
        }

        static bool Reachable(GameObject go)
        {
            if (!Object.Alive(go) || !go.activeInHierarchy) return false;
            for (var t = go.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<CanvasGroup>().Any(g => g.enabled && !g.blocksRaycasts)) return false;
            return !OffScreen(go.transform);
        }

        /// <summary>A disabled Canvas draws nothing and takes no input below it.</summary>
        static bool Hidden(Transform t) => t.gameObject.GetComponents<Canvas>().Any(c => !c.enabled);

        /// <summary>The prefab asset of that key, as a scene's reference to it would give (its builder runs once).</summary>
        public static GameObject Prefab(string key) => Engine.LoadPrefab(key) ?? throw new ArgumentException("no prefab builder for " + key);

        static PointerEventData Pointer(GameObject go) => new PointerEventData(EventSystem.current)
        {
            position = Camera.main.WorldToScreenPoint(go.transform.position), pointerPress = go
        };

        /// <summary>Presses a UI object through the event system: pointer down, up, then click. False when nothing took it.</summary>
        public static bool Click(GameObject go)
        {
            if (!Reachable(go)) return false;
            var data = Pointer(go);
            var down = ExecuteEvents.Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            var up = ExecuteEvents.Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            var click = ExecuteEvents.Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            return !(down is null && up is null && click is null);
        }

        /// <summary>Drags a UI object by delta (screen pixels): begin, one drag step, end.</summary>
        public static bool Drag(GameObject go, Vector2 delta)
        {
            if (!Reachable(go)) return false;
            var data = Pointer(go);
            var begin = ExecuteEvents.Send<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            data.delta = delta;
            data.position += delta;
            ExecuteEvents.Send<IDragHandler>(go, h => h.OnDrag(data));
            ExecuteEvents.Send<IEndDragHandler>(go, h => h.OnEndDrag(data));
            return !(begin is null);
        }

        /// <summary>Touches a world object through the scene's TouchInputController: its click event at the object's screen
        /// position (the centre of its 2D collider when it has one). False when the object is not active or there is no
        /// enabled TouchInputController.</summary>
        public static bool Tap(GameObject go)
        {
            if (!Object.Alive(go) || !go.activeInHierarchy) return false;
            var input = Object.FindObjectsOfType<TouchInputController>().FirstOrDefault(t => t.enabled);
            if (input == null) return false;
            var collider = go.GetComponent<Collider2D>();
            Vector3 world = collider != null ? go.transform.TransformPoint(collider.offset) : go.transform.position;
            input.SendTap(Camera.main.WorldToScreenPoint(world));
            return true;
        }

        /// <summary>The active hierarchy as indented text (what a disabled Canvas hides left out): name, text, sprite, and [click] where it takes clicks.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (var go in Engine.objects.ToList())
                if (!go.isAsset && Object.Alive(go) && go.transform.parent == null && go.activeInHierarchy && !Hidden(go.transform)) Describe(go.transform, 0, sb);
            return sb.ToString();
        }

        static void Describe(Transform t, int depth, StringBuilder sb)
        {
            var go = t.gameObject;
            sb.Append(' ', depth * 2).Append(go.name);
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled && text.text != "") sb.Append(": \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            var sprite = go.GetComponent<Image>()?.sprite ?? go.GetComponent<SpriteRenderer>()?.sprite;
            if (Object.Alive(sprite)) sb.Append(" <").Append(sprite.name).Append('>');
            bool clicks = go.GetComponents<Selectable>().Any(s => s.enabled && s.IsInteractable())
                || go.GetComponents<IPointerClickHandler>().Any(h => !(h is Selectable) && (!(h is Behaviour b) || b.enabled));
            if (clicks) sb.Append(" [click]");
            sb.AppendLine();
            foreach (Transform c in t.children.ToList()) if (c.gameObject.activeSelf && !Hidden(c)) Describe(c, depth + 1, sb);
        }
    }
}
