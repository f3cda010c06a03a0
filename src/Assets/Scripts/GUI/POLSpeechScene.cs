using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class POLSpeechScene : MonoBehaviour {

	public Image image;
	public Text speechText;

	List<string> texts;
	UnityEvent onEnd;
	int index;
	float shownTime;

	public static void ShowSpeechSceneWithImage(List<string> texts, string imagePath, UnityEvent onEnd) {
		GameObject go = Instantiate(Resources.Load<GameObject>("GUI/SpeechScene"));
		Canvas canvas = FindObjectOfType<Canvas>();
		if (canvas != null) {
			go.transform.SetParent(canvas.transform, false);
		}
		POLSpeechScene scene = go.GetComponent<POLSpeechScene>();
		scene.texts = texts;
		scene.onEnd = onEnd;
		scene.speechText.text = texts.Count > 0 ? texts[0] : string.Empty;
		scene.StartCoroutine(scene.IELoadImage(imagePath));
	}

	IEnumerator IELoadImage(string imagePath) {
		WWW www = new WWW("file://" + Application.streamingAssetsPath + imagePath);
		yield return www;
		Texture2D texture = www.texture;
		www.Dispose();
		image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
	}

	// the story also goes on by itself: the map turns its EventSystem off while the chapter story plays
	void Update() {
		shownTime += Time.unscaledDeltaTime;
		if (shownTime > 3f) {
			NextTapped();
		}
	}

	// the full-screen button: next text, and after the last one the end
	public void NextTapped() {
		shownTime = 0;
		index++;
		if (index < texts.Count) {
			speechText.text = texts[index];
		}
		else if (index == Mathf.Max(texts.Count, 1)) {
			if (onEnd != null) {
				onEnd.Invoke();
			}
			Destroy(gameObject);
		}
	}
}
