// Stand-in for I2 Localization's SimpleJSON (I2.Loc.SimpleJSON): a JSON text read into a tree of nodes (Newtonsoft does the parsing).
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace I2.Loc.SimpleJSON
{
	// Builds any SimpleJSON-shaped tree; IdreamSky.SimpleJSON uses it too.
	internal static class JsonTreeReader
	{
		internal static N Read<N>(string text, Func<N> obj, Func<N> arr, Func<string, N> data, Action<N, string, N> add) where N : class
		{
			Func<JToken, N> build = null;
			build = t => {
				switch (t.Type)
				{
					case JTokenType.Object: N o = obj(); foreach (JProperty p in ((JObject)t).Properties()) add(o, p.Name, build(p.Value)); return o;
					case JTokenType.Array: N a = arr(); foreach (JToken c in t) add(a, null, build(c)); return a;
					case JTokenType.Null: return null;
					case JTokenType.Boolean: return data((bool)t ? "true" : "false");
					default: return data(Convert.ToString(((JValue)t).Value, CultureInfo.InvariantCulture));
				}
			};
			return build(JToken.Parse(text));
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JsonTreeReader.Read<JSONNode>(aJSON, () => new JSONClass(), () => new JSONArray(), v => new JSONData(v), (n, k, c) => n.Add(k, c));
		}
	}

	public class JSONNode
	{
		public virtual string Value { get { return string.Empty; } }
		public JSONArray AsArray { get { return this as JSONArray; } }
		public JSONClass AsObject { get { return this as JSONClass; } }
		internal virtual void Add(string aKey, JSONNode aItem) { }
		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
	}

	public class JSONClass : JSONNode
	{
		readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();
		public JSONNode this[string aKey] { get { JSONNode n; return items.TryGetValue(aKey, out n) ? n : null; } }
		internal override void Add(string aKey, JSONNode aItem) { items[aKey] = aItem; }
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> items = new List<JSONNode>();
		public JSONNode this[int aIndex] { get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex] : null; } }
		internal override void Add(string aKey, JSONNode aItem) { items.Add(aItem); }
	}

	internal class JSONData : JSONNode
	{
		readonly string value;
		internal JSONData(string aData) { value = aData; }
		public override string Value { get { return value; } }
	}
}
