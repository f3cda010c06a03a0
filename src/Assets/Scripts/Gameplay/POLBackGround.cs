using UnityEngine;

public class POLBackGround : MonoBehaviour {
	public Transform background;
}
