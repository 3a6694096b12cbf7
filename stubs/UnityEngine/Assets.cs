// Stand-in for the Unity engine (not the engine itself): Resources read from the copied Resources
// folder, WWW over file: URLs and paths (no network here), the bundle cache and folder asset bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, typeof(Object));
		/// <summary>A text file becomes a TextAsset; a PNG a Texture2D or a Sprite.</summary>
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.Name;
			if (loaded.TryGetValue(key, out Object o)) return o;
			string dir = Path.Combine(Engine.DataPath, "Resources", Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
			o = file == null ? null : Asset(file);
			if (o is Texture2D t && type == typeof(Sprite)) o = Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.zero);
			if (o != null && !type.IsInstanceOfType(o)) o = null;
			return loaded[key] = o;
		}

		internal static Object Asset(string file) => Asset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file), file.EndsWith(".png"));
		internal static Object Asset(string name, byte[] data, bool png)
		{
			if (!png) return new TextAsset { name = name, text = Encoding.UTF8.GetString(data) };
			// The PNG header holds the width and height, big-endian, at bytes 16 and 20.
			int Int(int at) => (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
			return new Texture2D(Int(16), Int(20)) { name = name };
		}
	}

	/// <summary>A folder whose files are named after its assets.</summary>
	public class AssetBundle : Object
	{
		internal string folder;
		public Object LoadAsset(string name)
		{
			string file = Directory.GetFiles(folder, name + ".*").FirstOrDefault();
			return file == null ? null : Resources.Asset(file);
		}
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public static class Caching
	{
		internal static readonly Dictionary<(string, int), AssetBundle> cache = new Dictionary<(string, int), AssetBundle>();
		public static bool ready => true;
		public static void ClearCache() => cache.Clear();
	}

	/// <summary>Reads file: URLs and paths, done at the next frame; any other URL fails (no network
	/// here), and so does everything while the device's internet is off.</summary>
	public class WWW : IDisposable
	{
		readonly string url;
		readonly int createdFrame, version = -1;
		readonly float createdTime = Time.time, seconds;
		bool finished;
		string _error;
		byte[] data;
		AssetBundle bundle;

		public WWW(string url) { this.url = url; createdFrame = Engine.frame; }
		// A bundle that is not in the cache yet takes about one second of game time to download.
		WWW(string url, int version) : this(url) { this.version = version; seconds = Caching.cache.ContainsKey((url, version)) ? 0 : 1; }
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url, version);

		public bool isDone { get { Finish(); return finished; } }
		public float progress => isDone ? 1 : seconds > 0 ? Mathf.Clamp01((Time.time - createdTime) / seconds) : 0;
		public string error { get { Finish(); return _error; } }
		public string text => isDone && data != null ? Encoding.UTF8.GetString(data) : "";
		public Texture2D texture => isDone && data != null ? (Texture2D)Resources.Asset(Path.GetFileNameWithoutExtension(Local), data, true) : null;
		public AssetBundle assetBundle => isDone ? bundle : null;

		string Local => url.StartsWith("file://") ? new Uri(url).LocalPath : url.StartsWith("file:") ? url.Substring(5) : url;

		void Finish()
		{
			if (finished || Engine.frame <= createdFrame || Engine.Internet && Time.time - createdTime < seconds) return;
			finished = true;
			if (version >= 0 && Caching.cache.TryGetValue((url, version), out bundle)) return;
			bool local = url.StartsWith("file:") || Path.IsPathRooted(url);
			if (!Engine.Internet) _error = "Cannot resolve destination host";
			else if (!local) _error = "Cannot connect to destination host";
			else if (version >= 0 && Directory.Exists(Local)) Caching.cache[(url, version)] = bundle = new AssetBundle { folder = Local, name = url };
			else if (File.Exists(Local)) data = File.ReadAllBytes(Local);
			else _error = "404 Not Found";
		}

		public void Dispose() { }
	}
}
