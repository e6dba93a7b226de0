// Stand-in for Unity Addressables and ResourceManagement. Loads complete on the next frame: a
// ScriptableObject key reads Data/<key>.json (its "m_Script" names the type), a GameObject key runs
// the prefab builder of that key, audio, sprites, atlases, fonts and materials are blank
// placeholders, and an unknown key fails. The content server is a local folder (GAME_CONTENT_DIR; by
// default an empty folder under persistentDataPath): catalog checks, download sizes and downloads copy from it into a cache under
// Application.persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.U2D;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    public struct DownloadStatus
    {
        public long TotalBytes, DownloadedBytes;
        public bool IsDone;
        public float Percent => TotalBytes > 0 ? (float)DownloadedBytes / TotalBytes : IsDone ? 1 : 0;
    }

    /// <summary>The shared operation behind a handle; Engine.OnUpdate steps it.</summary>
    internal class AsyncOp
    {
        internal object result;
        internal AsyncOperationStatus status;
        internal bool done;
        internal int startFrame = Time.frameCount;
        internal DownloadStatus download;
        /// <summary>Runs each frame from the next one on; returns true when finished.</summary>
        internal Func<AsyncOp, bool> step;
        internal event Action<AsyncOp> completed;

        internal void Finish(AsyncOperationStatus s, object r, Exception e = null)
        {
            status = s; result = r; done = true;
            download.IsDone = true;
            if (e != null) Debug.LogError(e.Message);
            var c = completed; completed = null;
            Engine.Guard(() => c?.Invoke(this));
        }
        internal void OnCompleted(Action<AsyncOp> a)
        {
            if (done) Engine.Guard(() => a(this)); else completed += a;
        }
    }

    public struct AsyncOperationHandle : IEnumerator
    {
        internal AsyncOp op;
        internal AsyncOperationHandle(AsyncOp op) { this.op = op; }
        public bool IsDone => op != null && op.done;
        public bool IsValid() => op != null;
        public AsyncOperationStatus Status => op?.status ?? AsyncOperationStatus.None;
        public object Result => op?.result;
        public DownloadStatus GetDownloadStatus() => op?.download ?? default;
        public event Action<AsyncOperationHandle> Completed
        {
            add { var self = this; op.OnCompleted(_ => value(self)); }
            // The stub ignores removing a handler, so an added handler still runs. Real
            // Addressables detaches a removed handler.
            remove { }
        }
        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
    }

    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        internal AsyncOp op;
        internal AsyncOperationHandle(AsyncOp op) { this.op = op; }
        public bool IsDone => op != null && op.done;
        public bool IsValid() => op != null;
        public AsyncOperationStatus Status => op?.status ?? AsyncOperationStatus.None;
        public TObject Result => op?.result is TObject t ? t : default;
        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add { var self = this; op.OnCompleted(_ => value(self)); }
            remove { }
        }
        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> h) => new AsyncOperationHandle(h.op);
        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders { internal static class NamespaceMarker { } }

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        static readonly List<AsyncOp> running = new List<AsyncOp>();

        static Addressables()
        {
            Engine.OnUpdate += Update;
            Engine.OnReset += () => running.Clear();
        }

        static void Update()
        {
            foreach (var op in running.ToList())
            {
                if (op.startFrame >= Time.frameCount) continue;
                bool finished;
                try { finished = op.step(op); }
                catch (Exception e) { op.Finish(AsyncOperationStatus.Failed, null, e); finished = true; }
                if (finished) running.Remove(op);
            }
        }

        static AsyncOp Start(Func<AsyncOp, bool> step)
        {
            var op = new AsyncOp { step = step };
            running.Add(op);
            return op;
        }
        /// <summary>An operation that completes on the next frame with what f gives, or fails with its exception.</summary>
        static AsyncOp Next(Func<object> f) => Start(op => { op.Finish(AsyncOperationStatus.Succeeded, f()); return true; });

        internal static string DataDir => Path.Combine(AppContext.BaseDirectory, "Data");
        internal static string ServerDir
        {
            get
            {
                string d = Environment.GetEnvironmentVariable("GAME_CONTENT_DIR");
                if (!string.IsNullOrEmpty(d)) return Path.GetFullPath(d);
                d = Path.Combine(Application.persistentDataPath, "content");
                Directory.CreateDirectory(d);
                return d;
            }
        }
        internal static string CacheDir => Path.Combine(Application.persistentDataPath, "cache");

        class InvalidKeyException : Exception
        {
            public InvalidKeyException(object key, Type t) : base($"InvalidKeyException: No Location found for Key={key}, Type={t.Name}") { }
        }

        static readonly Type[] blankTypes = { typeof(AudioClip), typeof(Sprite), typeof(SpriteAtlas), typeof(Font), typeof(Material), typeof(Texture2D), typeof(Texture) };

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            string k = key?.ToString() ?? "";
            return new AsyncOperationHandle<TObject>(Next(() => Load(typeof(TObject), k)));
        }

        static object Load(Type t, string key)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                string file = Path.Combine(DataDir, key + ".json");
                if (!File.Exists(file)) throw new InvalidKeyException(key, t);
                string json = File.ReadAllText(file);
                var script = Newtonsoft.Json.Linq.JObject.Parse(json)["m_Script"]?.ToString();
                Type concrete = script == null ? t : AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(script)).FirstOrDefault(x => x != null) ?? throw new InvalidKeyException(key, t);
                var so = (ScriptableObject)JsonUtility.FromJson(json, concrete);
                so.name = key;
                Debug.Log($"[Addressables] loaded {key}");
                return so;
            }
            if (t == typeof(GameObject)) return Engine.LoadPrefab(key) ?? throw new InvalidKeyException(key, t);
            // Each of these types gets a new empty object named after the key, for any key,
            // instead of the real asset Addressables would load. So no such load fails for a
            // missing asset.
            if (blankTypes.Contains(t))
            {
                var o = (Object)Activator.CreateInstance(t, true);
                o.name = key;
                return o;
            }
            throw new InvalidKeyException(key, t);
        }

        /// <summary>
        /// Both Release overloads do nothing in this stub: the handle stays valid and its result
        /// stays loaded. Real Addressables lowers the asset's reference count, may unload it, and
        /// makes the handle invalid.
        /// </summary>
        public static void Release(AsyncOperationHandle handle) { }
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle) { }

        /// <summary>
        /// Completes with no result, unlike Addressables, which loads the content catalog and gives
        /// its resource locator.
        /// </summary>
        public static AsyncOperationHandle InitializeAsync() => new AsyncOperationHandle(Next(() => null));

        static string Catalog(string dir) { string f = Path.Combine(dir, "catalog.json"); return File.Exists(f) ? File.ReadAllText(f) : null; }

        /// <summary>The ids of the catalogs on the server that differ from the cached ones; fails when the server folder is missing.</summary>
        public static AsyncOperationHandle<List<string>> CheckForCatalogUpdates(bool autoReleaseHandle = true) =>
            new AsyncOperationHandle<List<string>>(Next(() =>
            {
                if (!Directory.Exists(ServerDir)) throw new IOException("Content server unreachable: " + ServerDir);
                string remote = Catalog(ServerDir);
                return remote != null && remote != Catalog(CacheDir) ? new List<string> { "catalog" } : new List<string>();
            }));

        /// <summary>
        /// autoReleaseHandle is ignored here, as in CheckForCatalogUpdates, so the handle stays
        /// valid after completion. With the default true, Addressables releases it. The result is
        /// the catalog ids passed in, not the resource locators Addressables gives.
        /// </summary>
        public static AsyncOperationHandle<List<object>> UpdateCatalogs(IEnumerable<string> catalogs, bool autoReleaseHandle = true) =>
            new AsyncOperationHandle<List<object>>(Next(() =>
            {
                Directory.CreateDirectory(CacheDir);
                File.Copy(Path.Combine(ServerDir, "catalog.json"), Path.Combine(CacheDir, "catalog.json"), true);
                return catalogs.Cast<object>().ToList();
            }));

        static bool Known(string key) =>
            key == "Local" || Directory.Exists(Path.Combine(ServerDir, key)) || Engine.scenes.ContainsKey(key)
            || Engine.prefabs.ContainsKey(key) || File.Exists(Path.Combine(DataDir, key + ".json"));

        /// <summary>The server files of a key (its folder) that the cache lacks or holds at another size.</summary>
        static List<(string from, string to, long size)> Missing(string key)
        {
            if (!Known(key)) throw new InvalidKeyException(key, typeof(object));
            string dir = Path.Combine(ServerDir, key);
            if (!Directory.Exists(dir)) return new List<(string, string, long)>();
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Select(f => (f, Path.Combine(CacheDir, key, Path.GetRelativePath(dir, f)), new FileInfo(f).Length))
                .Where(x => !File.Exists(x.Item2) || new FileInfo(x.Item2).Length != x.Item3).ToList();
        }

        public static AsyncOperationHandle<long> GetDownloadSizeAsync(object key) =>
            new AsyncOperationHandle<long>(Next(() => Missing(key.ToString()).Sum(x => x.size)));

        /// <summary>Copies the key's missing files into the cache over several frames, a tenth of the total each frame.</summary>
        public static AsyncOperationHandle DownloadDependenciesAsync(object key, bool autoReleaseHandle = false)
        {
            List<(string from, string to, long size)> files = null;
            int index = 0;
            return new AsyncOperationHandle(Start(op =>
            {
                if (files == null)
                {
                    files = Missing(key.ToString());
                    op.download.TotalBytes = files.Sum(x => x.size);
                }
                long budget = Math.Max(1, op.download.TotalBytes / 10), copied = 0;
                while (index < files.Count && copied < budget)
                {
                    var f = files[index++];
                    Directory.CreateDirectory(Path.GetDirectoryName(f.to));
                    File.Copy(f.from, f.to, true);
                    copied += f.size;
                    op.download.DownloadedBytes += f.size;
                }
                if (index < files.Count) return false;
                op.Finish(AsyncOperationStatus.Succeeded, null);
                return true;
            }));
        }
    }
}
