using UnityEngine;

public class POLLifeBar : MonoBehaviour
{
	public float rate = 1f;
	public Transform bar;

	void Update()
	{
		bar.localScale = new Vector3(Mathf.Clamp01(rate), 1f, 1f);
	}
}
