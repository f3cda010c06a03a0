using UnityEngine;

// one alpha for every SpriteRenderer under this object
public class SpriteRendererGroup : MonoBehaviour {

	float _alpha = 1;

	public float alpha {
		get { return _alpha; }
		set {
			_alpha = value;
			foreach (SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>(true)) {
				Color c = r.color;
				c.a = value;
				r.color = c;
			}
		}
	}
}
