// Stand-in for the iDreamSky platform SDK (IdreamSkySDK): starts, flow reports and the community page do nothing; the server config answers an empty list.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class IdreamSkySDK
{
	public static void InitSDK() { }
	public static void RoundFlow(int levelId, int result, int fightPower, int timeUsed, int stars) { }
	public static void ShowCommunity() { }
}

public class IdreamSkySDKCallback : MonoBehaviour { }

public static class IdreamSkySDKServerConfig
{
	public static bool Community;
	public static bool CommunityOp;

	public static IEnumerator Start(Action<string> callback)
	{
		yield return null;
		callback("[]");
	}
}

namespace Idreamsky.Internal
{
	internal static class SdkInternal { }
}

namespace IdreamSky.SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return I2.Loc.SimpleJSON.JsonTreeReader.Read<JSONNode>(aJSON, () => new JSONClass(), () => new JSONArray(), v => new JSONData(v), (n, k, c) => n.Add(k, c));
		}
	}

	public class JSONNode
	{
		public virtual JSONNode this[string aKey] { get { return null; } }
		public virtual string Value { get { return string.Empty; } }
		public JSONArray AsArray { get { return this as JSONArray; } }
		public bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); } }
		internal virtual void Add(string aKey, JSONNode aItem) { }
		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
	}

	internal class JSONClass : JSONNode
	{
		readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();
		public override JSONNode this[string aKey] { get { JSONNode n; return items.TryGetValue(aKey, out n) ? n : null; } }
		internal override void Add(string aKey, JSONNode aItem) { items[aKey] = aItem; }
	}

	public class JSONArray : JSONNode, IEnumerable<JSONNode>
	{
		readonly List<JSONNode> items = new List<JSONNode>();
		internal override void Add(string aKey, JSONNode aItem) { items.Add(aItem); }
		public IEnumerator<JSONNode> GetEnumerator() { return items.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
	}

	internal class JSONData : JSONNode
	{
		readonly string value;
		internal JSONData(string aData) { value = aData; }
		public override string Value { get { return value; } }
	}
}
