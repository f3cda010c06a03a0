using UnityEngine;

public class POLArrowPlacer : MonoBehaviour {
	public Transform template;
	public Transform pos;
	public float interval = 5;
	public float timer;
	// Use this for initialization
	void Start () {
		timer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Slow motion halts spawning too. The timer does not advance, so no time builds up.
		if (Time.timeScale < 1)
			return;
		if (POLGameController.Instance.isGamePaused)
			return;
		
		timer += Time.deltaTime;
		// Leftover time past the interval is discarded on each spawn.
		if (timer > interval) {
			timer = 0;
			POLGameController.Instance.CreateArrow(pos.position, 0);
		}
	}
}
