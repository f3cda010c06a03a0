/*
 * Forwards trigger and collision enter events from this object's 2D collider to reportTarget
 * through SendMessage.
 */
using UnityEngine;

public class ROColliderReporter : MonoBehaviour
{
	public Transform reportTarget;
	
	public void OnTriggerEnter2D( Collider2D coll)
	{
		this.reportTarget.SendMessage("OnTriggerEnter2D",coll);
	}
	
	public void OnCollisionEnter2D( Collision2D coll)
	{
		this.reportTarget.SendMessage("OnCollisionEnter2D",coll);
	}
}
