// Stand-in for Game Data Editor runtime (GameDataEditor): the data item base class, the field type names and the dictionary helpers the generated classes call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameDataEditor
{
	public enum BasicFieldType { Bool, Int, Float, String, Vector2, Vector3, Vector4, Color, GameObject, Texture2D, Material, AudioClip }

	public abstract class IGDEData
	{
		protected string _key;
		public string Key { get { return _key; } }

		protected IGDEData(string key)
		{
			_key = key;
			Dictionary<string, object> dict;
			if (GDEDataManager.Get(key, out dict)) LoadFromDict(key, dict);
			else LoadFromSavedData(key);
		}

		public abstract Dictionary<string, object> SaveToDict();
		public abstract void UpdateCustomItems(bool rebuildKeyList);
		public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);
		public abstract void LoadFromSavedData(string dataKey);
	}

	public static class IGDEDataExtensions
	{
		public static string SchemaName<T>(this T data) where T : IGDEData { return Schema(data == null ? typeof(T) : data.GetType()); }
		public static string SchemaName<T>(this List<T> data) where T : IGDEData { return Schema(typeof(T)); }
		public static string SchemaName<T>(this List<List<T>> data) where T : IGDEData { return Schema(typeof(T)); }

		static string Schema(Type t)
		{
			string n = t.Name.StartsWith("GDE") ? t.Name.Substring(3) : t.Name;
			return n.EndsWith("Data") ? n.Substring(0, n.Length - 4) : n;
		}
	}

	public static class GDEExtensionMethods
	{
		public static void Merge<TKey, TValue>(this Dictionary<TKey, TValue> dict, bool overwriteExisting, Dictionary<TKey, TValue> other)
		{
			foreach (var pair in other)
				if (overwriteExisting || !dict.ContainsKey(pair.Key)) dict[pair.Key] = pair.Value;
		}

		static bool TryGet<T>(Dictionary<string, object> dict, string key, Func<object, T> convert, out T result)
		{
			object value = null;
			bool found = dict != null && key != null && dict.TryGetValue(key, out value) && value != null;
			result = found ? convert(value) : default(T);
			return found;
		}

		public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int result) { return TryGet(dict, key, v => Convert.ToInt32(v), out result); }
		public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool result) { return TryGet(dict, key, v => Convert.ToBoolean(v), out result); }
		public static bool TryGetString(this Dictionary<string, object> dict, string key, out string result) { return TryGet(dict, key, v => v.ToString(), out result); }

		public static bool TryGetVector3(this Dictionary<string, object> dict, string key, out Vector3 result)
		{
			return TryGet(dict, key, v => {
				var d = (IDictionary<string, object>)v;
				return new Vector3(Axis(d, "x"), Axis(d, "y"), Axis(d, "z"));
			}, out result);
		}

		static float Axis(IDictionary<string, object> d, string name) { object o; return d.TryGetValue(name, out o) ? Convert.ToSingle(o) : 0f; }

		public static bool TryGetIntList(this Dictionary<string, object> dict, string key, out List<int> result)
		{
			return TryGet(dict, key, v => ((IEnumerable)v).Cast<object>().Select(o => Convert.ToInt32(o)).ToList(), out result);
		}

		public static bool TryGetStringList(this Dictionary<string, object> dict, string key, out List<string> result)
		{
			return TryGet(dict, key, v => ((IEnumerable)v).Cast<object>().Select(o => o.ToString()).ToList(), out result);
		}

		public static bool TryGetCustomList<T>(this Dictionary<string, object> dict, string key, out List<T> result) where T : IGDEData
		{
			return TryGet(dict, key, v => ((IEnumerable)v).Cast<object>().Select(o => GDEDataManager.Make<T>(o.ToString())).ToList(), out result);
		}

		public static string GetPath(this UnityEngine.Object variable) { return variable == null ? string.Empty : variable.name; }
		public static List<string> GetPathList<T>(this List<T> list) where T : UnityEngine.Object { return list == null ? new List<string>() : list.Select(o => o.GetPath()).ToList(); }
		public static List<List<string>> GetPathList<T>(this List<List<T>> list) where T : UnityEngine.Object { return list.Select(l => l.GetPathList()).ToList(); }
		public static List<string> GetKeyList<T>(this List<T> list) where T : IGDEData { return list == null ? new List<string>() : list.Select(d => d == null ? string.Empty : d.Key).ToList(); }
		public static List<List<string>> GetKeyList<T>(this List<List<T>> list) where T : IGDEData { return list.Select(l => l.GetKeyList()).ToList(); }
	}
}
