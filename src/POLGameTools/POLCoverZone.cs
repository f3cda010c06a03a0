using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class POLCoverZone : MonoBehaviour {
	public float fadeTime = 1f;
	private List<SpriteRenderer> hiddenSprites = new List<SpriteRenderer>();
	private List<float> hiddenAlphas = new List<float>();

	void Start()
	{
		foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>()) {
			if (sprite.transform == transform) {
				continue;
			}
			Color c = sprite.color;
			hiddenSprites.Add(sprite);
			hiddenAlphas.Add(c.a);
			sprite.color = new Color(c.r, c.g, c.b, 0f);
		}
	}

	public void ShowAllObjectsAnimated()
	{
		for (int i = 0; i < hiddenSprites.Count; i++) {
			if (hiddenSprites[i] != null) {
				hiddenSprites[i].DOFade(hiddenAlphas[i], fadeTime);
			}
		}
		hiddenSprites.Clear();
		hiddenAlphas.Clear();
	}
}
