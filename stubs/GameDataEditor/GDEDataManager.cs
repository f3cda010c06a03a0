// Stand-in for Game Data Editor runtime (GDEDataManager): default items read from the gde_data JSON TextAsset; values the game sets saved in PlayerPrefs under "itemKey_fieldName".
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameDataEditor
{
	public static class GDEDataManager
	{
		const string SavedKeysIndex = "_gde_saved_keys";

		public static Dictionary<string, object> DataDictionary { get; private set; } = new Dictionary<string, object>();

		public static bool Init(string dataFilePath, bool encrypted = false)
		{
			TextAsset asset = Resources.Load<TextAsset>(dataFilePath);
			DataDictionary = asset == null ? new Dictionary<string, object>() : (Dictionary<string, object>)Plain(JToken.Parse(asset.text));
			return asset != null;
		}

		static object Plain(JToken t)
		{
			switch (t.Type)
			{
				case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
				case JTokenType.Array: return t.Select(Plain).ToList();
				case JTokenType.Integer: long l = (long)t; return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
				case JTokenType.Float: return (float)t;
				case JTokenType.Boolean: return (bool)t;
				case JTokenType.Null: return null;
				default: return (string)t;
			}
		}

		public static bool Get(string key, out Dictionary<string, object> data)
		{
			object item = null;
			data = key != null && DataDictionary.TryGetValue(key, out item) ? item as Dictionary<string, object> : null;
			return data != null;
		}

		// Items made at run time need no list: their fields are read back from PlayerPrefs by item key.
		public static void RegisterItem(string schema, string key) { }

		public static void UpdateItem(IGDEData data, bool rebuildKeyList = false)
		{
			if (data != null && data.Key != null) DataDictionary[data.Key] = data.SaveToDict();
		}

		internal static T Make<T>(string key) where T : IGDEData { return (T)Activator.CreateInstance(typeof(T), key); }

		static string Saved(string key, string field) { string k = key + "_" + field; return key != null && PlayerPrefs.HasKey(k) ? k : null; }

		static string Slot(string key, string field)
		{
			if (key == null) return null;
			string k = key + "_" + field;
			if (PlayerPrefs.HasKey(k)) return k;
			List<string> index = SavedKeys();
			if (!index.Contains(k))
			{
				index.Add(k);
				PlayerPrefs.SetString(SavedKeysIndex, JsonConvert.SerializeObject(index));
			}
			return k;
		}

		static List<string> SavedKeys() { return JsonConvert.DeserializeObject<List<string>>(PlayerPrefs.GetString(SavedKeysIndex, "[]")) ?? new List<string>(); }

		static T GetJson<T>(string key, string field, T defaultVal) { string k = Saved(key, field); return k == null ? defaultVal : JsonConvert.DeserializeObject<T>(PlayerPrefs.GetString(k)); }

		static void SetJson(string key, string field, object value) { string k = Slot(key, field); if (k != null) PlayerPrefs.SetString(k, JsonConvert.SerializeObject(value)); }

		public static int GetInt(string key, string field, int defaultVal) { string k = Saved(key, field); return k == null ? defaultVal : PlayerPrefs.GetInt(k, defaultVal); }
		public static void SetInt(string key, string field, int value) { string k = Slot(key, field); if (k != null) PlayerPrefs.SetInt(k, value); }

		public static bool GetBool(string key, string field, bool defaultVal) { return GetInt(key, field, defaultVal ? 1 : 0) != 0; }
		public static void SetBool(string key, string field, bool value) { SetInt(key, field, value ? 1 : 0); }

		public static string GetString(string key, string field, string defaultVal) { string k = Saved(key, field); return k == null ? defaultVal : PlayerPrefs.GetString(k, defaultVal); }
		public static void SetString(string key, string field, string value) { string k = Slot(key, field); if (k != null) PlayerPrefs.SetString(k, value); }

		public static Vector3 GetVector3(string key, string field, Vector3 defaultVal)
		{
			float[] v = GetJson<float[]>(key, field, null);
			return v == null ? defaultVal : new Vector3(v[0], v[1], v[2]);
		}
		public static void SetVector3(string key, string field, Vector3 value) { SetJson(key, field, new[] { value.x, value.y, value.z }); }

		public static List<int> GetIntList(string key, string field, List<int> defaultVal) { return GetJson(key, field, defaultVal); }
		public static void SetIntList(string key, string field, List<int> value) { SetJson(key, field, value); }

		public static List<string> GetStringList(string key, string field, List<string> defaultVal) { return GetJson(key, field, defaultVal); }
		public static void SetStringList(string key, string field, List<string> value) { SetJson(key, field, value); }

		public static T GetCustom<T>(string key, string field, T defaultVal) where T : IGDEData
		{
			string k = Saved(key, field);
			if (k == null) return defaultVal;
			string itemKey = PlayerPrefs.GetString(k);
			return itemKey.Length == 0 ? null : Make<T>(itemKey);
		}
		public static void SetCustom<T>(string key, string field, T value) where T : IGDEData { SetString(key, field, value == null ? string.Empty : value.Key); }

		public static List<T> GetCustomList<T>(string key, string field, List<T> defaultVal) where T : IGDEData
		{
			List<string> keys = GetJson<List<string>>(key, field, null);
			return keys == null ? defaultVal : keys.Select(Make<T>).ToList();
		}
		public static void SetCustomList<T>(string key, string field, List<T> value) where T : IGDEData { SetJson(key, field, value == null ? null : value.GetKeyList()); }

		public static void ResetToDefault(string key, string field) { string k = Saved(key, field); if (k != null) PlayerPrefs.DeleteKey(k); }

		public static void ClearSaved()
		{
			foreach (string k in SavedKeys()) PlayerPrefs.DeleteKey(k);
			PlayerPrefs.DeleteKey(SavedKeysIndex);
		}

		public static void Save() { PlayerPrefs.Save(); }
	}
}
