// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: the object
// model, with Unity's rules for lifecycle messages, destroyed objects comparing equal to null, and
// Instantiate cloning a hierarchy (see Engine.cs for the frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string _name;
        [NonSerialized] internal readonly int _id = Engine.NextId();
        public virtual string name { get => _name; set => _name = value; }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive(this);
        public override int GetHashCode() => _id;
        public override string ToString() => Alive(this) ? $"{name} ({GetType().Name})" : "null";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            if (t <= 0) Engine.QueueDestroy(obj); else Engine.Delay(t, () => Engine.QueueDestroy(obj));
        }
        public static void DestroyImmediate(Object obj) { if (Alive(obj)) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Engine.Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.FindObjects(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T)).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfFlag = true;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal bool dontDestroy;
        [NonSerialized] internal Transform _transform;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Engine.buildingAsset > 0;
            bool rect = components.Contains(typeof(RectTransform));
            _transform = rect ? new RectTransform() : new Transform();
            _transform.Attach(this);
            this.components.Add(_transform);
            Engine.Register(this);
            foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Accepts any string; Unity throws when the tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Takes any int; Unity rejects values outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfFlag == value) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            bool after = activeInHierarchy;
            if (before != after) Engine.HierarchyActivationChanged(this, after);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(_transform is RectTransform)) Engine.MakeRect(this);
                return _transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.AddRequired(this, type);
            c.Attach(this);
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => Alive(c) && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => Alive(c) && c is T).Cast<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _transform.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _transform.GetComponentInParent<T>();

        public static GameObject Find(string name) => Engine.FindGameObject(name);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;
        internal virtual void Attach(GameObject go) { _gameObject = go; }
        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?.transform;
        public override string name { get => _gameObject?.name; set { if (_gameObject != null) _gameObject.name = value; } }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => transform.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => _enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, onEnabled, started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = GetType().GetMethod(methodName, Engine.InstanceFlags, null, Type.EmptyTypes, null);
            var co = m == null ? null : StartCoroutine((IEnumerator)m.Invoke(this, null));
            if (co != null) co.method = methodName;
            return co;
        }
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopCoroutine(string methodName) { foreach (var c in coroutines.ToList()) if (c.method == methodName) c.Stop(); }

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invoke(this, methodName, time, repeatRate);

        public static void print(object message) => Debug.Log(message);
    }
}
