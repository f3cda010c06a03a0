// Stand-in for UnityEngine (Unity engine): Instantiate, cloning a GameObject tree and its serialized fields like Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var copy = (Object)typeof(object).GetMethod("MemberwiseClone", Fields).Invoke(original, null);
				copy.id = Object.NextId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			EngineHost.cloning++;
			try
			{
				root = CloneTree(src, map);
				foreach (var kv in new List<KeyValuePair<object, object>>(map))
					if (kv.Key is Component c) CopyFields(c, kv.Value, map, 0);
				root.name = src.name + "(Clone)";
				Transform t = root.transform;
				if (position.HasValue) t.position = position.Value;
				if (rotation.HasValue) t.rotation = rotation.Value;
			}
			finally { EngineHost.cloning--; }
			if (!root.isPrefab && !EngineHost.Building)
			{
				foreach (var o in map.Values) if (o is GameObject g) g.deferred = false;
				EngineHost.SyncTree(root);
			}
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, src.transform.GetType(), true) { tag = src.tag, layer = src.layer };
			go.SetActive(src.activeSelf);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.comps)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children)
			{
				Transform ct = CloneTree(child.gameObject, map).transform;
				ct.parentT = go.transform;
				go.transform.children.Add(ct);
			}
			return go;
		}

		static bool StubType(Type t) => t.Assembly == typeof(Object).Assembly;

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
			return StubType(t) || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
		}

		static bool Copied(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) return false;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType);
		}

		// A component loaded from a scene or prefab file has its serialized strings, lists, arrays and plain classes set, never null.
		internal static void InitSerialized(Component c)
		{
			for (Type t = c.GetType(); t != null && !StubType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!Copied(f) || f.GetValue(c) != null || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(c, "");
					else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (!ft.IsValueType) f.SetValue(c, Activator.CreateInstance(ft, true));
				}
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (Copied(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out object m) ? m : o;
				case string _: return v;
				case Events.UnityEventBase e: return e.CloneWith(x => x != null && map.TryGetValue(x, out object mx) ? mx : x);
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || t.IsValueType && StubType(t) || depth > 10) return v;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) nl.Add(CopyValue(x, map, depth + 1));
				return nl;
			}
			if (typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System") || !t.IsValueType && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
			object n = t.IsValueType ? RuntimeHelpers.GetUninitializedObject(t) : t.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) is ConstructorInfo ci ? ci.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, n, map, depth + 1);
			return n;
		}
	}
}
