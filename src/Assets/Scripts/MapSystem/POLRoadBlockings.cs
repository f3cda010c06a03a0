using System.Collections.Generic;
using UnityEngine;

public class POLRoadBlockings : MonoBehaviour {

	List<POLRoadBlocker> blockings;
	// Use this for initialization
	void Start () {
		// Collected once at Start, so blockers added later are not in the list.
		this.blockings = new List<POLRoadBlocker>( GetComponentsInChildren<POLRoadBlocker> ());
	}
	
	// Update is called once per frame
	void Update () {}

	public List<POLRoadBlocker> GetBlockings() {
		// Destroyed Unity objects compare equal to null and are pruned here. The internal list
		// itself is returned.
		this.blockings.RemoveAll (x => x == null);
		return this.blockings;
	}
}
