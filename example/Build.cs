using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Small helpers for building scenes and prefabs in code, as the scene and prefab files would hold them.
public static class Build
{
	// A new object under parent (null: a root), with the given components added.
	public static GameObject Obj(string name, Transform parent = null, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// A new child holding component T.
	public static T Child<T>(Transform parent, string name) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static Text Text(Transform parent, string name, string text = "")
	{
		Text t = Child<Text>(parent, name);
		t.text = text;
		return t;
	}

	// A button whose onClick calls the handler, as a scene file's persistent listener would.
	public static Button Button(Transform parent, string name, UnityAction onClick)
	{
		Button b = Child<Button>(parent, name);
		b.gameObject.AddComponent<Image>();
		if (onClick != null) b.onClick.AddListener(onClick);
		return b;
	}

	public static Sprite Sprite(string name)
	{
		return Resources.Load<Sprite>(name);
	}

	static readonly Type[] plainTypes = { typeof(Text), typeof(Image), typeof(Button), typeof(CanvasGroup), typeof(Slider),
		typeof(Dropdown), typeof(ScrollRect), typeof(SpriteRenderer), typeof(ParticleSystem), typeof(Animator),
		typeof(AudioSource), typeof(Canvas), typeof(RectTransform), typeof(Transform) };

	// Fills the component's empty fields of plain engine types (GameObject, Transform, Text, Image, Button, CanvasGroup,
	// sprites, clips...) with children named after the fields, as the scene file would; project classes are wired by hand.
	public static T Fill<T>(T c) where T : Component
	{
		for (Type type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				object value = f.GetValue(c);
				Type ft = f.FieldType;
				if (ft == typeof(GameObject) && (GameObject)value == null) f.SetValue(c, Obj(f.Name, c.transform));
				else if (Array.IndexOf(plainTypes, ft) >= 0 && (Component)value == null)
				{
					GameObject child = Obj(f.Name, c.transform);
					f.SetValue(c, child.GetComponent(ft) ?? child.AddComponent(ft));
				}
				else if (ft == typeof(Sprite) && (Sprite)value == null) f.SetValue(c, Sprite(f.Name));
				else if (ft == typeof(AudioClip) && (AudioClip)value == null) f.SetValue(c, Resources.Load<AudioClip>(f.Name));
				else if (ft == typeof(Sprite[]) && (value == null || ((Sprite[])value).Length == 0))
				{
					Sprite[] sprites = new Sprite[8];
					for (int i = 0; i < sprites.Length; i++) sprites[i] = Sprite(f.Name + "_" + i);
					f.SetValue(c, sprites);
				}
			}
		}
		return c;
	}
}
