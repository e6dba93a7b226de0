// Stand-in for UnityEngine's static services: Time, Debug, Application, Screen, Random, SystemInfo,
// PlayerPrefs (one JSON file under persistentDataPath), JsonUtility (Unity's field rules on
// Newtonsoft.Json), ScriptableObject, Resources and the inspector attributes src/ uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        /// <summary>
        /// Fixed at 0.02 and read-only here; Unity lets code set fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
        internal static float levelStart;
        public static float timeSinceLevelLoad => time - levelStart;
        internal static void Advance(float seconds)
        {
            // deltaTime is the step exactly as given, with no cap or time scale; Unity limits it
            // to Time.maximumDeltaTime and scales it by Time.timeScale.
            deltaTime = seconds;
            time += deltaTime; frameCount++;
        }
        internal static void Reset()
        {
            deltaTime = time = levelStart = 0; frameCount = 0;
        }
    }

    internal enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        internal static readonly List<string> logs = new List<string>();
        internal static readonly List<string> errors = new List<string>();
        internal static bool quiet;
        internal static event Action<string> logged;
        static void Write(LogType type, object message)
        {
            string line = (type == LogType.Log ? "" : type + ": ") + message;
            logs.Add(line);
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert) errors.Add(line);
            logged?.Invoke(line);
            if (!quiet) Console.WriteLine(line);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e);
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                // Unity picks a folder per platform and product. Here it is the GAME_SAVE_DIR
                // variable when set, else .game-save in the user's home folder, and it is created
                // on every read.
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-save");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string dataPath => Path.Combine(persistentDataPath, "Assets");
        /// <summary>
        /// A fixed value here; Unity's comes from the project's player settings.
        /// </summary>
        public static string version => "1.0.0";
        /// <summary>The stand-in machine is always online.</summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Opens nothing outside; the address is logged.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit() => Engine.Quit();
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 portrait screen; Unity reports the real display or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random();
        /// <summary>Max exclusive, as Unity's int overload.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>Max inclusive, as Unity's float overload.</summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static float value => (float)rng.NextDouble();
        /// <summary>
        /// A seed gives System.Random's sequence, so seeded results differ from Unity's for the
        /// same seed.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }
    }

    public static class SystemInfo
    {
        /// <summary>One id for this machine, the same on every start.</summary>
        public static string deviceUniqueIdentifier =>
            BitConverter.ToString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").ToLowerInvariant();
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, object> Data
        {
            get
            {
                if (data == null)
                {
                    data = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>()
                        : new Dictionary<string, object>();
                }
                return data;
            }
        }
        internal static void Unload() => data = null;
        /// <summary>
        /// Each Set rewrites the whole file at once; Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        public static void SetInt(string key, int value) { Data[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is long l ? (int)l : v is int i ? i : defaultValue;
        public static void SetString(string key, string value) { Data[key] = value; Save(); }
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data));
    }

    /// <summary>Unity's rules: public or [SerializeField] fields, no properties, no dictionaries.</summary>
    public static class JsonUtility
    {
        class UnityRules : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t)
            {
                var list = new List<MemberInfo>();
                for (var b = t; b != null && b != typeof(object); b = b.BaseType)
                    foreach (var f in b.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly
                            && !(f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
                            list.Insert(0, f);
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
            protected override JsonObjectContract CreateObjectContract(Type t)
            {
                // Unity runs a parameterless constructor where there is one and no constructor otherwise.
                var c = base.CreateObjectContract(t);
                bool hasDefault = t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null;
                c.DefaultCreator = hasDefault ? () => Activator.CreateInstance(t, true) : () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                c.DefaultCreatorNonPublic = false;
                return c;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityRules(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };
        public static string ToJson(object obj) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, Formatting.None, settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) =>
            string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, settings);
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        /// <summary>No assets ship: a load by name gives a blank placeholder of that name.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Unity's Load gives null for a path with no asset; here every path succeeds with a
            // new object.
            var o = (T)Activator.CreateInstance(typeof(T), true);
            o.name = Path.GetFileName(path);
            return o;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public class PropertyAttribute : Attribute { }
    /// <summary>
    /// The arguments of these attributes are dropped; Unity's keep them (header, height, tooltip,
    /// min and max) in public fields.
    /// </summary>
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1;
        public RequireComponent(Type a) { m_Type0 = a; }
        public RequireComponent(Type a, Type b) { m_Type0 = a; m_Type1 = b; }
    }
}

namespace UnityEngine
{
    public static class GUIUtility
    {
        /// <summary>The clipboard; the stand-in keeps the text in memory.</summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point on the rectangle's plane, in world space (the rectangle faces the camera).</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // Always true here, with z taken from the rectangle. Unity casts a ray from the camera
            // and gives false when it misses the rectangle's plane.
            Vector3 p = (cam != null ? cam : Camera.main).ScreenToWorldPoint(screenPoint);
            worldPoint = new Vector3(p.x, p.y, rect.position.z);
            return true;
        }
    }
}

namespace UnityEngine
{
    /// <summary>Java bridge of Android builds; there is no Android VM here, so making one fails as it does off-device.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { throw new UnityException("AndroidJavaObject: no Android VM on this platform"); }
        public T GetStatic<T>(string fieldName) => default;
        public void CallStatic(string methodName, params object[] args) { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
