// Stand-in engine core (not Unity's API): the object registry, lifecycle messages, coroutines,
// Invoke, deferred Destroy, Instantiate's clone, the fill step after a scene or prefab build, scene
// loading and the frame loop that StandIn drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const BindingFlags InstanceFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        static int nextId;
        internal static int NextId() => ++nextId;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static List<GameObject> built;
        internal static int building, buildingAsset;
        internal static bool inTick, quitting;
        static string pendingScene;
        internal static string activeScene = "";
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        internal static readonly HashSet<string> emptyFields = new HashSet<string>();
        static readonly Dictionary<string, GameObject> prefabAssets = new Dictionary<string, GameObject>();

        /// <summary>Stand-in libraries (tweens, animation, audio, asset loading) advance here, in the Update phase.</summary>
        internal static event Action OnUpdate;
        internal static event Action OnReset;

        class Timer
        {
            public float at, repeat = -1; public Action act; public MonoBehaviour owner; public bool done;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            built?.Add(go);
        }

        // ---------- lifecycle ----------
        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMessage(Type type, string name, int args)
        {
            if (messageCache.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(InstanceFlags | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
                if (m != null) break;
            }
            return messageCache[(type, name, args)] = m;
        }
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMessage(mb.GetType(), name, args.Length);
            if (m == null) return;
            object r = Guard(() => m.Invoke(mb, args));
            // Any message that returns IEnumerator becomes a coroutine here, Awake and Update
            // included; Unity runs only some messages, such as Start, as coroutines.
            if (r is IEnumerator e && mb.gameObject != null && Object.Alive(mb)) StartCoroutine(mb, e);
        }
        internal static object Guard(Func<object> f)
        {
            try { return f(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }
        internal static void Guard(Action f) => Guard(() => { f(); return null; });

        static bool Live(MonoBehaviour mb) => Object.Alive(mb) && mb.gameObject != null && !mb.gameObject.isAsset;

        static void Awake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken || !Live(mb) || !mb.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
            Enable(mb);
        }
        static void Enable(MonoBehaviour mb)
        {
            if (mb.onEnabled || !Live(mb) || !mb._enabled || !mb.gameObject.activeInHierarchy) return;
            mb.onEnabled = true;
            Call(mb, "OnEnable");
        }
        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c.gameObject.isAsset) return;
            Triggers.Added(c);
            if (building > 0) pendingAwake.Add(c);
            else Awake(c);
        }

        internal static void AddRequired(GameObject go, Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1 })
                    if (t != null && go.GetComponent(t) == null) go.AddComponent(t);
        }

        internal static void HierarchyActivationChanged(GameObject go, bool active)
        {
            if (go.isAsset) return;
            foreach (var t in Subtree(go.transform, activeOnly: true))
                foreach (var c in t.gameObject.components.ToList())
                {
                    if (!(c is MonoBehaviour mb) || !Object.Alive(mb)) continue;
                    if (active)
                    {
                        if (!mb.awoken) { if (building == 0) Awake(mb); }
                        else Enable(mb);
                    }
                    else
                    {
                        Disable(mb);
                        foreach (var co in mb.coroutines.ToList()) co.Stop();
                    }
                }
        }

        static IEnumerable<Transform> Subtree(Transform t, bool activeOnly)
        {
            yield return t;
            foreach (var c in t.children.ToList())
                if (!activeOnly || c.gameObject.activeSelf)
                    foreach (var d in Subtree(c, activeOnly)) yield return d;
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken) return;
            if (b._enabled) Enable(mb); else Disable(mb);
        }

        internal static void MakeRect(GameObject go)
        {
            Transform old = go.transform;
            var rt = new RectTransform();
            rt.Attach(go);
            rt._localPosition = old._localPosition; rt._localRotation = old._localRotation; rt._localScale = old._localScale;
            rt._parent = old._parent;
            if (old._parent != null) old._parent.children[old._parent.children.IndexOf(old)] = rt;
            foreach (var c in old.children) { c._parent = rt; rt.children.Add(c); }
            go._transform = rt;
            go.components[0] = rt;
        }

        // ---------- building scenes and prefabs ----------
        internal static void BeginBuild()
        {
            if (building++ == 0) built = new List<GameObject>();
        }
        internal static void EndBuild(bool fill)
        {
            if (fill && built != null) Fill(built);
            if (--building > 0) return;
            built = null;
            if (buildingAsset > 0) return;
            var list = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (var c in list) Awake(c);
        }

        internal static GameObject LoadPrefab(string key)
        {
            if (prefabAssets.TryGetValue(key, out var go) && Object.Alive(go)) return go;
            if (!prefabs.TryGetValue(key, out var builder)) return null;
            buildingAsset++;
            var outer = built; var outerDepth = building;
            building = 0;
            BeginBuild();
            try { go = builder(); }
            finally { EndBuild(true); buildingAsset--; built = outer; building = outerDepth; }
            return prefabAssets[key] = go;
        }

        /// <summary>As in Unity, the load happens at the end of the frame (the next one when called between frames).</summary>
        internal static void LoadScene(string name) => pendingScene = name;

        static void LoadSceneNow(string name)
        {
            if (!scenes.TryGetValue(name, out var builder))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var go in objects.Where(o => !o.isAsset && o.transform.parent == null && !o.dontDestroy).ToList()) DestroyNow(go);
            activeScene = name;
            Debug.Log($"[SceneManager] loading scene {name}");
            Time.levelStart = Time.time;
            BeginBuild();
            try { Guard(builder); }
            finally { EndBuild(true); }
        }

        /// <summary>Each null serialized field of a game component built here gets what a scene file would have given it (DESIGN.md, "the fill step").</summary>
        static void Fill(List<GameObject> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                var go = list[i];
                if (!Object.Alive(go)) continue;
                foreach (var c in go.components.ToList())
                {
                    if (c.GetType().Assembly == typeof(Engine).Assembly) continue;
                    foreach (var f in SerializedFields(c.GetType())) FillField(c, f, list);
                }
            }
        }

        static void FillField(Component owner, FieldInfo f, List<GameObject> list)
        {
            object v = f.GetValue(owner);
            Type t = f.FieldType;
            if (v is Object uo ? Object.Alive(uo) : v != null) return;
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (f.IsDefined(typeof(HideInInspector), false)) return; // nothing wires a hidden reference
                if (emptyFields.Contains(f.DeclaringType.Name + "." + f.Name)) return;
                if (t.IsAbstract || !(t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))) return;
                if (t.Assembly != typeof(Engine).Assembly)
                {
                    // For a component type from the game's own code, a matching component anywhere
                    // in the same build pass is wired first, as a scene would link it. A type from
                    // this assembly always gets a new child instead.
                    var existing = list.Where(Object.Alive).Select(g => g.GetComponent(t)).FirstOrDefault(x => x != null);
                    if (existing != null) { f.SetValue(owner, existing); return; }
                }
                // Unity leaves an unassigned reference null. Here a child named after the field is
                // made under the owner, with the field's component added, so game code finds
                // something to use.
                var child = new GameObject(f.Name, owner.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
                child.transform.SetParent(owner.transform, false);
                object value = t == typeof(GameObject) ? child : (object)child.AddComponent(t);
                f.SetValue(owner, value);
                return;
            }
            f.SetValue(owner, NewSerializable(t, 0));
        }

        static object NewSerializable(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (depth > 7 || t.IsAbstract || t.IsInterface || t.IsValueType || typeof(Delegate).IsAssignableFrom(t)) return null;
            if (!t.IsDefined(typeof(SerializableAttribute), false) || t.GetConstructor(InstanceFlags, null, Type.EmptyTypes, null) == null) return null;
            object o = Activator.CreateInstance(t, true);
            foreach (var f in SerializedFields(t))
                if (!typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(o) == null) f.SetValue(o, NewSerializable(f.FieldType, depth + 1));
            return o;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        /// <summary>Unity's serialized fields: public or [SerializeField], not static, const, readonly or [NonSerialized].</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(InstanceFlags | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized)
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        // ---------- Instantiate ----------
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                var m = new Dictionary<object, object>();
                foreach (var f in AllFields(so.GetType())) f.SetValue(copy, CloneValue(f.GetValue(so), m));
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            BeginBuild();
            GameObject root;
            try
            {
                root = CloneTree(src, map);
                root.name = src.name + "(Clone)";
                if (pos.HasValue) { root.transform.SetParent(parent, false); root.transform.position = pos.Value; root.transform.rotation = rot ?? Quaternion.identity; }
                else root.transform.SetParent(parent, worldStays);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component oc && !(oc is Transform)) CopyFields(oc, (Component)pair.Value, map);
            }
            finally { EndBuild(false); }
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.activeSelfFlag = src.activeSelfFlag; go.tag = src.tag; go.layer = src.layer;
            map[src] = go;
            Transform s = src.transform, d = go.transform;
            map[s] = d;
            d._localPosition = s._localPosition; d._localRotation = s._localRotation; d._localScale = s._localScale;
            if (s is RectTransform rs && d is RectTransform rd)
            { rd._anchorMin = rs._anchorMin; rd._anchorMax = rs._anchorMax; rd._pivot = rs._pivot; rd._sizeDelta = rs._sizeDelta; }
            foreach (var c in src.components)
            {
                if (c is Transform || !Object.Alive(c)) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.Attach(go);
                go.components.Add(n);
                map[c] = n;
            }
            foreach (var child in s.children)
            {
                var cg = CloneTree(child.gameObject, map);
                cg.transform._parent = d;
                d.children.Add(cg.transform);
            }
            foreach (var c in go.components) if (!(c is Transform)) ComponentAdded(c);
            return go;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(InstanceFlags | BindingFlags.DeclaredOnly))
                    if (t.Assembly == typeof(Engine).Assembly ? !f.IsNotSerialized && !f.IsInitOnly
                        : (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized)
                        yield return f;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            foreach (var f in AllFields(from.GetType()))
                if (f.DeclaringType != typeof(Object)) f.SetValue(to, CloneValue(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
            if (map.TryGetValue(v, out var done)) return done;
            Type t = v.GetType();
            if (v is Delegate del)
            {
                var list = del.GetInvocationList().Select(x => x.Target != null && map.TryGetValue(x.Target, out var nt)
                    ? Delegate.CreateDelegate(t, nt, x.Method) : x).ToArray();
                return Delegate.Combine(list);
            }
            if (t.IsArray)
            {
                var a = (Array)v; var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) n.Add(CloneValue(x, map));
                return n;
            }
            // A reference to a class without [Serializable] or a parameterless constructor is
            // shared with the original. Unity does not serialize such a field, so its clone keeps
            // the value its own constructor gave.
            if (t.IsValueType || !t.IsDefined(typeof(SerializableAttribute), false) || t.GetConstructor(InstanceFlags, null, Type.EmptyTypes, null) == null) return v;
            var o = Activator.CreateInstance(t, true);
            map[v] = o;
            foreach (var f in AllFields(t)) f.SetValue(o, CloneValue(f.GetValue(v), map));
            return o;
        }

        // ---------- finding ----------
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var go in objects.ToList())
            {
                if (go.isAsset || !Object.Alive(go) || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components) if (Object.Alive(c) && type.IsInstanceOfType(c)) yield return c;
            }
        }
        internal static GameObject FindGameObject(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var r in objects.Where(o => !o.isAsset && o.transform.parent == null && o.name == parts[0] && o.activeInHierarchy))
                {
                    var t = parts.Length == 1 ? r.transform : r.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return objects.FirstOrDefault(o => !o.isAsset && Object.Alive(o) && o.activeInHierarchy && o.name == name);
        }

        // ---------- destroy ----------
        internal static void QueueDestroy(Object o)
        {
            if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }
        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject go)
            {
                var all = Subtree(go.transform, false).ToList();
                foreach (var t in all)
                    foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Disable(mb);
                foreach (var t in all)
                    foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) if (mb.awoken) Call(mb, "OnDestroy");
                go.transform._parent?.children.Remove(go.transform);
                foreach (var t in all)
                {
                    foreach (var c in t.gameObject.components) Kill(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) { Disable(mb); if (mb.awoken) Call(mb, "OnDestroy"); }
                Kill(c);
                c.gameObject?.components.Remove(c);
            }
            else if (!(o is Transform)) o.destroyed = true;
        }
        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                foreach (var co in mb.coroutines.ToList()) co.Stop();
                behaviours.Remove(mb);
                foreach (var t in timers) if (t.owner == mb) t.done = true;
            }
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!Object.Alive(mb) || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb?.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            mb.coroutines.Add(co);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.wait = null; co.waitKind = 0;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.Stop(); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.Stop(); return; }
                    continue;
                }
                object y = top.Current;
                co.frame = Time.frameCount;
                switch (y)
                {
                    case null: co.waitKind = 1; return;
                    case WaitForSeconds w: co.waitKind = 2; co.until = Time.time + w.seconds; return;
                                        case WaitForEndOfFrame _: co.waitKind = 4; return;
                    case Coroutine other: if (other.done) continue; co.waitKind = 5; co.wait = other; return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    default: co.waitKind = 1; return;
                }
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (!Object.Alive(co.owner)) { co.Stop(); continue; }
                bool ready;
                if (endOfFrame) ready = co.waitKind == 4;
                else switch (co.waitKind)
                    {
                        case 1: ready = co.frame < Time.frameCount; break;
                        case 2: ready = Time.time >= co.until; break;
                        case 5: ready = co.wait.done; break;
                        default: ready = false; break;
                    }
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---------- Invoke and delays ----------
        internal static void Invoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            var m = FindMessage(mb.GetType(), method, 0);
            if (m == null) { Debug.LogError($"Trying to Invoke method: {mb.GetType().Name}.{method} couldn't be called."); return; }
            timers.Add(new Timer { at = Time.time + time, repeat = repeat, owner = mb, act = () => Call(mb, method) });
        }
        internal static void Delay(float time, Action act) => timers.Add(new Timer { at = Time.time + time, act = act });

        static void RunTimers()
        {
            foreach (var t in timers.ToList())
            {
                if (t.done || Time.time < t.at) continue;
                if (t.owner != null && !Object.Alive(t.owner)) { t.done = true; continue; }
                if (t.repeat > 0) t.at += t.repeat; else t.done = true;
                Guard(t.act);
            }
            timers.RemoveAll(t => t.done);
        }

        // ---------- the frame ----------
        internal static void Tick(float seconds)
        {
            // No Tick calls FixedUpdate; Unity runs FixedUpdate at fixedDeltaTime steps before
            // Update. Code that lives only in FixedUpdate therefore never runs here.
            Time.Advance(seconds);
            inTick = true;
            try
            {
                foreach (var mb in behaviours.ToList())
                    if (Live(mb) && mb.awoken && !mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
                Guard(Triggers.Step);
                foreach (var mb in behaviours.ToList())
                    if (Live(mb) && mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
                Guard(() => OnUpdate?.Invoke());
                RunTimers();
                ResumeCoroutines(false);
                foreach (var mb in behaviours.ToList())
                    if (Live(mb) && mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
                ResumeCoroutines(true);
                while (pendingDestroy.Count > 0)
                {
                    var list = pendingDestroy.ToList(); pendingDestroy.Clear();
                    foreach (var o in list) DestroyNow(o);
                }
            }
            finally { inTick = false; }
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadSceneNow(s); }
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (var mb in behaviours.ToList()) if (Live(mb) && mb.awoken) Call(mb, message, args);
        }

        internal static void Quit()
        {
            // Only the OnApplicationQuit message is sent here, once, and the quitting flag is set;
            // Unity's Application.Quit also ends the player.
            if (quitting) return;
            quitting = true;
            SendToAll("OnApplicationQuit");
        }

        internal static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); timers.Clear();
            pendingDestroy.Clear(); pendingAwake.Clear(); built = null; building = buildingAsset = 0;
            inTick = quitting = false; pendingScene = null; activeScene = "";
            scenes.Clear(); prefabs.Clear(); prefabAssets.Clear(); emptyFields.Clear();
            Time.Reset();
            OnReset?.Invoke();
        }
    }
}
