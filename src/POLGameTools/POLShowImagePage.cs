using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class POLShowImagePage : MonoBehaviour {
	public Image bg;
	public Image item;
	// Use this for initialization
	Sprite loadedSprite = null;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ShowImageByPath(string file,int type,Sprite sprite) {
		gameObject.SetActive (true);
		bg.color = new Color (0, 0, 0, 0);
		item.color = new Color (1, 1, 1, 0);
		StartCoroutine (IELoadAndShow (file, type,sprite));
	}
	public IEnumerator IELoadAndShow(string file,int type,Sprite sprite) {
		if(sprite!=null) {
			if(type==0) {
				bg.sprite = sprite;
				bg.DOColor (new Color (1, 1, 1, 1), 1f);
			}else if(type==1) {
				bg.DOFade (0.6f,0.5f);
				item.DOFade (1.0f,0.8f);
				item.sprite = sprite;
			}
		} else {
			string streamingPath = "file://" + Application.streamingAssetsPath;
			print ("streamingPath " + streamingPath);
			// The file argument is appended directly to the StreamingAssets path, so it must begin
			// with a separator, e.g. "/pics/a.png".
			string path = streamingPath + file;
			WWW www = new WWW (path);
			yield return www;
			Texture2D texture = www.texture;
			www.Dispose();
			// Destroys the previous load's texture and sprite before replacing them, so repeated
			// shows don't keep old textures in memory.
			if (loadedSprite) {
				Destroy (loadedSprite.texture);
				Destroy (loadedSprite);
			}
			loadedSprite = Sprite.Create(texture, new Rect(0, 0,texture.width, texture.height), Vector2.zero);
			if(type==0) {
				bg.sprite = loadedSprite;
				bg.DOColor (new Color (1, 1, 1, 1), 1f);
			}else if(type==1) {
				bg.DOFade (0.6f,0.5f);
				item.DOFade (1.0f,0.8f);
				item.sprite = loadedSprite;
			}
		}
	}
	public void HideImage() {
		StartCoroutine (IEHideImage ());
	}
	public IEnumerator IEHideImage() {
		bg.DOFade (0f,0.5f);
		item.DOFade (0.0f,0.8f);
		// Waits for the longer 0.8 s item fade to finish before destroying the sprite and
		// deactivating the object.
		yield return new WaitForSeconds (0.8f);
		if (loadedSprite && loadedSprite.texture) {
			Destroy (loadedSprite.texture);
			Destroy (loadedSprite);
		}
		gameObject.SetActive (false);
	}
}
