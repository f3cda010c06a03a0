using UnityEngine;

/// <summary>
/// Marker component collected by POLRoadBlockings from its children.
/// </summary>
public class POLRoadBlocker : MonoBehaviour {
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

	void OnCollisionEnter2D (Collision2D collision) {

	}
}
