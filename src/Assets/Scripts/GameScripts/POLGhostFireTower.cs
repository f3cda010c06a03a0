/*
 * Spawns a ghost fire copied from ghostPrefab: first a start effect, then, after a delay, an
 * active copy at the prefab's own position.
 */
using System.Collections;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;
using DG.Tweening;

public class POLGhostFireTower : MonoBehaviour {
    public Transform ghostPrefab;
    public Transform startEffect;
    public float delay = 2f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void GenGhostFire() {
        StartCoroutine (IEGenGhostFire ());
    }

    /// <summary>
    /// ghostPrefab serves as a scene template: its position is used and the copy is activated, so
    /// the template can stay inactive. The copy goes under the tower's parent rather than the tower
    /// itself.
    /// </summary>
    public IEnumerator IEGenGhostFire() {
        Instantiate (startEffect, ghostPrefab.position, Quaternion.identity);
        yield return new WaitForSeconds (delay);
        Transform ghostFire = Instantiate (ghostPrefab, ghostPrefab.position, Quaternion.identity);
        ghostFire.parent = this.transform.parent;
        ghostFire.gameObject.SetActive (true);
    }
}
