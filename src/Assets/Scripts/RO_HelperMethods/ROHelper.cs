using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;

public static class ROHelper {

	static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	// seconds since 1970 (UTC)
	public static int MyTime() {
		return (int)(DateTime.UtcNow - epoch).TotalSeconds;
	}

	// today's midnight (UTC) in seconds since 1970
	public static int MyTimeWithoutTodaySeconds() {
		int now = MyTime();
		return now - now % 86400;
	}

	public static int ParseInt(string s) {
		int result;
		int.TryParse(s, out result);
		return result;
	}

	// first row = column names; each later row becomes a column name -> cell dictionary
	public static List<Dictionary<string, string>> ConvertCsvListToDictWithAttributes(List<string[]> csv) {
		List<Dictionary<string, string>> result = new List<Dictionary<string, string>>();
		if (csv == null || csv.Count == 0) {
			return result;
		}
		string[] keys = csv[0];
		for (int i = 1; i < csv.Count; i++) {
			string[] row = csv[i];
			if (row == null || Array.TrueForAll(row, string.IsNullOrEmpty)) {
				continue;
			}
			Dictionary<string, string> dict = new Dictionary<string, string>();
			for (int k = 0; k < keys.Length; k++) {
				dict[keys[k]] = k < row.Length ? row[k] : "";
			}
			result.Add(dict);
		}
		return result;
	}

	public static void ListPlaceIndexTo<T>(List<T> list, int fromIndex, int toIndex) {
		if (fromIndex < 0 || fromIndex >= list.Count || toIndex < 0 || toIndex >= list.Count) {
			return;
		}
		T item = list[fromIndex];
		list.RemoveAt(fromIndex);
		list.Insert(toIndex, item);
	}

	public static AudioSource PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) {
		if (clip == null) {
			return null;
		}
		GameObject go = new GameObject("One shot audio");
		go.transform.position = position;
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.Play();
		UnityEngine.Object.Destroy(go, clip.length);
		return source;
	}

	public static void SetPositionZ(Transform t, float z) {
		Vector3 pos = t.position;
		pos.z = z;
		t.position = pos;
	}

	// the world rect the camera sees at depth z
	public static Rect ViewPortInCamWorldRect(Camera cam, float z) {
		float dis = z - cam.transform.position.z;
		Vector3 min = cam.ScreenToWorldPoint(new Vector3(0, 0, dis));
		Vector3 max = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, dis));
		return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
	}

	// turns current (degrees) toward target the shorter way, by at most speed degrees
	public static float tweenToRotation(float current, float target, float speed) {
		float delta = ((target - current) % 360 + 540) % 360 - 180;
		if (Mathf.Abs(delta) <= speed) {
			return current + delta;
		}
		return current + (delta > 0 ? speed : -speed);
	}

	// fades the Text children
	public static void FadeAllTK2DTextMeshesChildren(Transform root, float alpha, float time) {
		foreach (Text t in root.GetComponentsInChildren<Text>()) {
			t.DOFade(alpha, time);
		}
	}

	public static void Shuffle<T>(this IList<T> list) {
		for (int i = list.Count - 1; i > 0; i--) {
			int j = UnityEngine.Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}
}
