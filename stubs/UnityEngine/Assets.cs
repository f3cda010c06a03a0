// Stand-in for UnityEngine (Unity engine): assets (Resources, TextAsset, Sprite, textures, Material, AudioClip, WWW), PlayerPrefs as a JSON file, Application, Screen, Random, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text => System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
	}

	public class Texture : Object
	{
		public int width { get; internal set; } = 256;
		public int height { get; internal set; } = 256;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { texture = texture, name = texture?.name ?? "" };
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; name = source.name; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		static Dictionary<string, string> files;

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			GameObject prefab = EngineHost.Prefab(path);
			if (prefab != null)
			{
				if (type.IsAssignableFrom(typeof(GameObject))) return prefab;
				if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
			}
			if (cache.TryGetValue((path, type), out Object o)) return o;
			if (type.IsAssignableFrom(typeof(TextAsset)) && File(path) is string f)
				o = new TextAsset { name = Path.GetFileName(path), bytes = System.IO.File.ReadAllBytes(f) };
			else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(256, 256) { name = path }, new Rect(0, 0, 256, 256), new Vector2(0.5f, 0.5f));
			else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(256, 256);
			else if (type == typeof(AudioClip)) o = new AudioClip();
			else if (type == typeof(Material)) o = new Material();
			if (o == null) return null;
			o.name = path;
			return cache[(path, type)] = o;
		}
		static string File(string path)
		{
			if (files == null)
			{
				string root = Path.Combine(AppContext.BaseDirectory, "Resources");
				files = new Dictionary<string, string>();
				if (Directory.Exists(root))
					foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
					{
						string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
						string key = Path.ChangeExtension(rel, null);
						if (!files.ContainsKey(key)) files[key] = f;
					}
			}
			return files.TryGetValue(path, out string p) ? p : null;
		}
	}

	public sealed class WWW
	{
		readonly string url;
		Texture2D tex;
		public WWW(string url) { this.url = url; }
		public bool isDone => true;
		public Texture2D texture => tex ??= new Texture2D(256, 256) { name = url };
		public void Dispose() => tex = null;
	}

	public static class PlayerPrefs
	{
		static JObject data;
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
		static JObject Data
		{
			get
			{
				if (data == null) data = System.IO.File.Exists(FilePath) ? JObject.Parse(System.IO.File.ReadAllText(FilePath)) : new JObject();
				return data;
			}
		}
		internal static void DropCache() => data = null;
		static void Set(string key, JToken value) { Data[key] = value; Save(); }
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => Data[key] is JValue v && v.Type == JTokenType.Integer ? (int)v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data[key] is JValue v && v.Type == JTokenType.String ? (string)v : defaultValue;
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteKey(string key) { Data.Remove(key); Save(); }
		public static void DeleteAll() { Data.RemoveAll(); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(FilePath, Data.ToString(Formatting.Indented));
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get => EngineHost.PersistentDataPath; set => EngineHost.PersistentDataPath = value; }
		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static bool isEditor => false;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;
		public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
		// the browser's stand-in: says which page would open
		public static void OpenURL(string url) => Console.WriteLine("open URL " + url);
	}

	public static class Screen
	{
		public static int width => 1920;
		public static int height => 1080;
	}

	public static class Random
	{
		static int _seed = Environment.TickCount;
		static System.Random rng = new System.Random(_seed);
		public static int seed { get => _seed; set { _seed = value; rng = new System.Random(value); } }
		public static float value => (float)rng.NextDouble();
		public static int Range(int min, int max) => min >= max ? min : rng.Next(min, max);
		public static float Range(float min, float max) => min + (max - min) * value;
		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 p;
				do p = new Vector2(value * 2 - 1, value * 2 - 1); while (p.sqrMagnitude > 1f);
				return p;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine(message);
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => true;
	}
}
