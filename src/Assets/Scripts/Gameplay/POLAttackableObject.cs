/*
 * Holds hit points for a destructible object and eases its bar toward the current fraction. It
 * shows a focus marker on request, and on death posts a die notification carrying itself and
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;


public class POLAttackableObject : MonoBehaviour {
	public float currentHP;
	public float maxHP=30f;
	public Slider hpProgressBar;
	public Transform hittingCenterTransform;
	public Transform deadEffectPrefab;
	public Transform focusingSprite;
	public bool isDead = false;
	// Use this for initialization


	void Start () {
		currentHP = maxHP;
		if (hittingCenterTransform == null) {
			hittingCenterTransform = this.transform;
		}
		
	}


	public void OnFocusedBy(Transform t)
	{
		focusingSprite.gameObject.SetActive (true);
	}

	public void OnLostFocusBy(Transform f)
	{
		focusingSprite.gameObject.SetActive (false);
	}

	void UpdateProgressBar()
	{
		if (hpProgressBar != null && isDead == false) {
			
			float target = currentHP / maxHP;
			// Closes deltaTime times 8 of the gap each frame, which is about 13 percent per frame
			// at 60 frames per second.
			target = Mathf.Lerp (hpProgressBar.value, target, Time.deltaTime * 8f);

			hpProgressBar.value = target;
		}
	}

	public void Damage(float value)
	{
		currentHP -= value;
		// Hp is clamped to zero and Dead runs only once, guarded by isDead.
		if (currentHP <= 0 && isDead == false) {
			currentHP = 0;
			Dead ();
		}
	}

	public void Dead()
	{
		if (hpProgressBar != null) {
			hpProgressBar.gameObject.SetActive (false);
		}

		var effect = Instantiate (deadEffectPrefab,hittingCenterTransform.position, Quaternion.identity);
		Destroy (effect.gameObject, 0.8f);

		Debug.Log ("AttackableObject dies");
		isDead = true;
		NotificationCenter.DefaultCenter.PostNotificationWithObject (this, "POLAttackableObject_Die",this);
		Destroy (gameObject);
	}

	// Update is called once per frame
	void Update () {
		UpdateProgressBar ();
	}
}
