// Not a Unity API: the one class through which the host and the tests drive the stand-in engine
// (frames, reset, the scene and prefab tables, input, the screen as text, quit, the log).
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
        public static bool Quiet { set => Debug.quiet = value; }
        public static bool HasQuit => Engine.quitting;

        /// <summary>The host quitting (OnApplicationQuit).</summary>
        public static void Quit() => Engine.Quit();

        /// <summary>
        /// The first object on screen (active, under no disabled Canvas) of that name, or of that path (its first part at any
        /// depth). A part "NAME#N" names the N-th (from 1) of the same-named siblings on screen, as Screen prints them.
        /// </summary>
        public static GameObject Find(string nameOrPath)
        {
            string[] parts = nameOrPath.Split('/');
            var (first, n) = Numbered(parts[0]);
            foreach (var go in Engine.objects.ToList())
            {
                if (go.isAsset || !Object.Alive(go) || !go.activeInHierarchy || go.name != first) continue;
                if (n > 0 && (OffScreen(go.transform) || Ordinal(go.transform) != n)) continue;
                var t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    var (name, k) = Numbered(parts[i]);
                    t = k == 0 ? t.Find(name) : Shown(t.children).Where(c => c.name == name).Skip(k - 1).FirstOrDefault();
                }
                if (t != null && t.gameObject.activeInHierarchy && !OffScreen(t)) return t.gameObject;
            }
            return null;
        }

        /// <summary>"NAME#N" as NAME and N; a plain name (or one whose '#' ends in no number) with N = 0.</summary>
        static (string, int) Numbered(string part)
        {
            int i = part.LastIndexOf('#');
            return i > 0 && int.TryParse(part.Substring(i + 1), out int n) && n > 0 ? (part.Substring(0, i), n) : (part, 0);
        }

        /// <summary>Which of the same-named siblings on screen the object is, from 1 (roots count among the roots).</summary>
        static int Ordinal(Transform t) => Shown(Siblings(t)).Where(c => c.name == t.name).ToList().IndexOf(t) + 1;

        static IEnumerable<Transform> Siblings(Transform t) => t.parent != null ? t.parent.children : Roots();

        static IEnumerable<Transform> Roots() => Engine.objects.Where(go => !go.isAsset && Object.Alive(go) && go.transform.parent == null).Select(go => go.transform);

        static IEnumerable<Transform> Shown(IEnumerable<Transform> ts) => ts.Where(c => Object.Alive(c) && c.gameObject.activeSelf && !Hidden(c)).ToList();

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
            return TakesRaycast(go) && !OffScreen(go.transform);
        }

        /// <summary>The pointer passes through an object whose graphics are all set not to take it (raycastTarget false).</summary>
        static bool TakesRaycast(GameObject go)
        {
            var graphics = go.GetComponents<Graphic>();
            return graphics.Length == 0 || graphics.Any(g => g.raycastTarget);
        }

        /// <summary>A disabled Canvas draws nothing and takes no input below it; nor does an object scaled to zero (in x or y), nor its children.</summary>
        static bool Hidden(Transform t) =>
            t.localScale.x == 0 || t.localScale.y == 0 || t.gameObject.GetComponents<Canvas>().Any(c => !c.enabled);

        /// <summary>The prefab asset of that key, as a scene's reference to it would give (its builder runs once).</summary>
        public static GameObject Prefab(string key) => Engine.LoadPrefab(key) ?? throw new ArgumentException("no prefab builder for " + key);

        static PointerEventData Pointer(GameObject go) => new PointerEventData(null)
        {
            position = Camera.main.WorldToScreenPoint(go.transform.position)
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

        /// <summary>Drags a UI object by delta (screen pixels): begin, one drag step, end. False when nothing took it.</summary>
        public static bool Drag(GameObject go, Vector2 delta)
        {
            if (!Reachable(go)) return false;
            var data = Pointer(go);
            var begin = ExecuteEvents.Send<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            data.delta = delta;
            data.position += delta;
            var drag = ExecuteEvents.Send<IDragHandler>(go, h => h.OnDrag(data));
            ExecuteEvents.Send<IEndDragHandler>(go, h => h.OnEndDrag(data));
            return !(begin is null && drag is null);
        }

        /// <summary>Types into an InputField as a player does: the field takes the text in place of what it held (its onValueChanged fires). False when it takes no input.</summary>
        public static bool Type(GameObject go, string text)
        {
            var field = go.GetComponent<InputField>();
            if (field == null || !Reachable(go) || !field.IsActive() || !field.IsInteractable()) return false;
            field.text = text;
            return true;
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

        /// <summary>
        /// The active hierarchy as indented text (what a disabled Canvas hides left out): name (with #N where siblings on
        /// screen share it), text, sprite, and [click] where it takes clicks.
        /// </summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (var root in Shown(Roots())) Describe(root, 0, sb, false);
            return sb.ToString();
        }

        /// <summary>One object's part of the screen, each line also with the local position, rotation and scale, and the colour of its graphic.</summary>
        public static string Screen(GameObject go)
        {
            var sb = new StringBuilder();
            Describe(go.transform, 0, sb, true);
            return sb.ToString();
        }

        static void Describe(Transform t, int depth, StringBuilder sb, bool detail)
        {
            var go = t.gameObject;
            sb.Append(' ', depth * 2).Append(go.name);
            if (Shown(Siblings(t)).Count(c => c.name == go.name) > 1) sb.Append('#').Append(Ordinal(t));
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled && text.text != "") sb.Append(": \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            var sprite = go.GetComponent<Image>()?.overrideSprite ?? go.GetComponent<SpriteRenderer>()?.sprite;
            if (Object.Alive(sprite)) sb.Append(" <").Append(sprite.name).Append('>');
            bool clicks = go.GetComponents<Selectable>().Any(s => s.enabled && s.IsInteractable())
                || go.GetComponents<IPointerClickHandler>().Any(h => !(h is Selectable) && (!(h is Behaviour b) || b.enabled));
            if (clicks && TakesRaycast(go)) sb.Append(" [click]");
            if (detail)
            {
                sb.Append(" pos ").Append(t.localPosition).Append(" rot ").Append(t.localEulerAngles).Append(" scale ").Append(t.localScale);
                Color? colour = go.GetComponent<Graphic>()?.color ?? go.GetComponent<SpriteRenderer>()?.color;
                if (colour != null) sb.Append(' ').Append(colour);
            }
            sb.AppendLine();
            foreach (Transform c in Shown(t.children)) Describe(c, depth + 1, sb, detail);
        }
    }
}
