// Stand-in for the Unity engine: TextAsset, Resources, AssetBundle and WWW (assets are plain files; bundles are zips).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
    }

    // Files under Engine.ResourcesRoot: <path>.bytes/.txt, .wav, .anim, .prefab (one component type a line).
    public static class Resources
    {
        internal static readonly string[] kinds = { ".bytes", ".txt", ".wav", ".anim", ".prefab" };
        static readonly Dictionary<string, Object> cache = new();

        public static Object Load(string path)
        {
            var key = Engine.ResourcesRoot + "|" + path;
            if (cache.TryGetValue(key, out var o) && o) return o;
            foreach (var ext in kinds)
            {
                var file = Path.Combine(Engine.ResourcesRoot, path + ext);
                if (File.Exists(file)) return cache[key] = Make(Path.GetFileName(path), ext, File.ReadAllBytes(file));
            }
            return null;
        }

        /// <summary>
        /// An .anim file yields a clip whose contents are never read, so its length stays 0, while
        /// a Unity clip takes its length from its animation data.
        /// </summary>
        internal static Object Make(string name, string ext, byte[] data) => ext switch
        {
            ".wav" => new AudioClip { name = name, length = WavLength(data) },
            ".anim" => new AnimationClip { name = name },
            ".prefab" => Prefab(name, new TextAsset(name, data).text),
            _ => new TextAsset(name, data),
        };

        // Data chunk size / byte rate.
        static float WavLength(byte[] d)
        {
            int rate = 0;
            for (int p = 12; p + 8 <= d.Length;)
            {
                int size = BitConverter.ToInt32(d, p + 4);
                var id = Encoding.ASCII.GetString(d, p, 4);
                if (id == "fmt " && p + 20 <= d.Length) rate = BitConverter.ToInt32(d, p + 16);
                else if (id == "data") return rate > 0 ? size / (float)rate : 0f;
                if (size < 0) break;
                p += 8 + size + (size & 1);
            }
            return 0f;
        }

        // A prefab asset: outside the scene. "Animation a b c" also adds blank clips a, b, c (a is the default).
        static GameObject Prefab(string name, string text)
        {
            var go = new GameObject(name, true);
            foreach (var line in text.Split('\n'))
            {
                var w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0 || w[0] == "Transform") continue;
                var type = Engine.FindType(w[0], typeof(Component));
                if (type == null) { Debug.LogError("Prefab '" + name + "': unknown component type " + w[0]); continue; }
                var c = go.GetComponent(type) ?? go.AddComponent(type);
                if (c is not Animation a) continue;
                for (int i = 1; i < w.Length; i++)
                {
                    var clip = new AnimationClip { name = w[i] };
                    a.AddClip(clip, w[i]);
                    if (i == 1) a.clip = clip;
                }
            }
            return go;
        }
    }

    // A zip of files laid out like Resources; asset names are their paths without extension.
    public class AssetBundle : Object
    {
        readonly Dictionary<string, (string ext, byte[] data)> files = new();
        readonly Dictionary<string, Object> loaded = new();

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
        {
            try
            {
                var bundle = new AssetBundle();
                using var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read);
                foreach (var e in zip.Entries)
                {
                    var n = e.FullName.Replace('\\', '/');
                    var ext = Path.GetExtension(n);
                    if (Array.IndexOf(Resources.kinds, ext) < 0) continue;
                    using var s = e.Open();
                    var ms = new MemoryStream();
                    s.CopyTo(ms);
                    bundle.files[n.Substring(0, n.Length - ext.Length)] = (ext, ms.ToArray());
                }
                return bundle;
            }
            catch (Exception ex)
            {
                Debug.LogError("AssetBundle: not a valid bundle: " + ex.Message);
                return null;
            }
        }

        public Object Load(string name)
        {
            if (loaded.TryGetValue(name, out var o)) return o;
            return files.TryGetValue(name, out var f) ? loaded[name] = Resources.Make(Path.GetFileName(name), f.ext, f.data) : null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var o in loaded.Values) Engine.Kill(o);
            files.Clear();
            loaded.Clear();
            destroyed = true;
        }

        /// <summary>
        /// Names come back as the zip paths without their extension and with their case kept,
        /// whereas Unity lists lower-case asset paths that keep the extension.
        /// </summary>
        public string[] GetAllAssetNames() => files.Keys.ToArray();
    }

    // Done in the constructor. http(s) requests always go to Engine.WwwHost, keeping port and path.
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = false })
        { Timeout = TimeSpan.FromSeconds(5) };
        byte[] data;
        AssetBundle bundle;

        /// <summary>
        /// The request finishes inside the constructor, blocking for up to 5 seconds, and isDone is
        /// always true in this stub, while Unity's WWW downloads in the background and is polled
        /// through isDone or yielded on from a coroutine.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile) data = File.ReadAllBytes(uri.LocalPath);
                else if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                {
                    using var r = http.GetAsync(new UriBuilder(uri) { Host = Engine.WwwHost }.Uri).GetAwaiter().GetResult();
                    if (r.IsSuccessStatusCode) data = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    else error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                else error = "Unsupported URL: " + url;
            }
            catch (Exception e) { error = e.Message; }
        }

        public bool isDone => true;
        public string error { get; }
        public byte[] bytes => data ?? new byte[0];
        public string text => data == null ? "" : Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public AssetBundle assetBundle => bundle ??= data == null ? null : AssetBundle.CreateFromMemoryImmediate(data);
        public void Dispose() { data = null; bundle = null; }
    }
}
