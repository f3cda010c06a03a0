/*
 * Moves stone steps up and down between fixed heights while the player stands on one of this
 * object's child steps and the game is not paused. Every movingInterval seconds, the current step,
 * or the whole link group containing it, advances one slot and bounces at either end. The player
 * is parented to the current step so it rides along. Signs show which steps are at their target
 * slot and which move together. When all steps reach their targets, Unlock pauses play and reveals
 * the portal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins;

public class POLStonesMovingPlacer : MonoBehaviour {
	List<POLStoneStep> steps = new List<POLStoneStep> ();

	public List<Transform> stepTransforms=new List<Transform>();

	public ParticleSystem puzzleZoneTransform;
	public float movingSpeedYPerSecond=1;
	/// <summary>
	/// Heights a step can stop at; currentStoneStepsYIndex and targetYIndex hold indices into this
	/// list, one per step.
	/// </summary>
	public List<float> stepYPositions = new List<float>();
	/// <summary>
	/// A 0 moves toward index 0 and a 1 moves toward the last index; every step starts at 0.
	/// </summary>
	List<int> movingDirs = new List<int>();
	float movingTimer=0;
	public float movingInterval=1;
	public List<int> currentStoneStepsYIndex=new List<int>();
	public Color puzzleZoneColor= new Color (1, 1, 1, 1);
	public Color rotatingObjectsColor= new Color (1, 0.5f, 0.5f, 1);
	public Color correctObjectsColor= new Color (0.3f, 1, 1, 1);
	public Color signColor= new Color (0, 1, 1, 1);
	public List<SpriteRenderer> signs = new List<SpriteRenderer>();
	public List<int> targetYIndex = new List<int>();
	public bool isUnlocked=false;
	public POLTriggerPortal portal;
	/// <summary>
	/// A group of step indices moves together when the player stands on any member; a step in no
	/// group moves alone.
	/// </summary>
	public List<POLStonesMovingPlacerLinkIndexes> linkedIndexes=new List<POLStonesMovingPlacerLinkIndexes>();
	public Transform portalEffect;
	[System.Serializable]
	public class POLStonesMovingPlacerLinkIndexes
	{
		public List<int> links=new List<int>();
	}

	// Use this for initialization
	void Start () {
		steps = new List<POLStoneStep> ();
		steps.AddRange (GetComponentsInChildren<POLStoneStep> ());
		for (int i = 0; i < steps.Count; i++) {
			Transform tf = stepTransforms[i];
			var step=tf.GetComponentInChildren<POLStoneStep> ();
			var trigger = step.gameObject.AddComponent<POLStepTrigger> ();
			trigger.willEnterStepEvent = new UnityEngine.Events.UnityEvent ();
			trigger.willEnterStepEvent.AddListener (delegate {
				WillEnteredStep (step);
			});
			trigger.onEnterStepEvent = new UnityEngine.Events.UnityEvent (); 
			trigger.onEnterStepEvent.AddListener (delegate {
				OnEnteredStep (step);
			});
			Vector3 stepPosition = tf.position;
			// Tweens each step to its starting slot height, keeping its x and z.
			stepPosition.y = stepYPositions [currentStoneStepsYIndex [i]];
			tf.DOMove (stepPosition,0.3f).SetEase(Ease.InSine);
			signs.Add(tf.FindChild("activeSign").GetComponent<SpriteRenderer>());
			movingDirs.Add(0);
		}
	}

	// Update is called once per frame
	void Update () {
		var currentIndex = steps.IndexOf (POLGameController.Instance.currentStep);
		if (currentIndex >= 0 && POLGameController.Instance.isGamePaused == false) {
			if (isUnlocked == false) {
				if (puzzleZoneTransform.gameObject.activeSelf == false) {
					puzzleZoneTransform.gameObject.SetActive (true);
					if (puzzleZoneTransform.GetComponent<SpriteRenderer> ()) {
						Color pzColor=puzzleZoneColor;
						pzColor.a=0;
						puzzleZoneTransform.GetComponent<SpriteRenderer> ().color=pzColor;
						puzzleZoneTransform.GetComponent<SpriteRenderer> ().DOFade(1,1);
					}
				}
				movingTimer += Time.deltaTime;
				// Reparented every frame so the player moves with the step under it.
				POLGameController.Instance.player.transform.parent=stepTransforms[currentIndex];
				if (movingTimer >= movingInterval) {
					movingTimer = 0;
					List<int> movingStepIndexes= new List<int>();
					for (int i = 0; i < linkedIndexes.Count; i++) {
						var linkEntry=linkedIndexes[i];
						if(linkEntry.links.Contains(currentIndex))
						{
							movingStepIndexes=linkEntry.links;
							break;
						}
					}
					if(movingStepIndexes.Count==0)
					{
						movingStepIndexes.Add(currentIndex);
					}
					for (int i = 0; i < movingStepIndexes.Count; i++) {
						Transform step = stepTransforms [movingStepIndexes[i]];
						MoveStepTransform (step);
						print ("moving "+i);
					}
					// Checked only after a move, so the puzzle completes on the move that places
					// the last step.
					CheckFinish ();
				}
			}
		}
	}

	public void MoveStepTransform(Transform step)
	{
		int stepIndex=stepTransforms.IndexOf (step);
		int movingDir = movingDirs [stepIndex];
		int yIndex = currentStoneStepsYIndex [stepIndex];
		// A step already at the bottom is forced upward first, so the default direction of 0
		// cannot move it below index 0.
		if(yIndex<=0)
		{
			movingDir = movingDirs[stepIndex] = 1;
		}

		// With three slots, starting at 2 and moving down, the sequence is 2, 1, 0 (direction
		// flips up), 1, 2 (flips down).
		if(movingDir==0)
		{
			yIndex--;
			if(yIndex<=0)
			{
				movingDirs[stepIndex]=1;
			}
		}else{
			yIndex++;
			if(yIndex>=stepYPositions.Count-1)
			{
				movingDirs[stepIndex]=0;
			}
		}

		currentStoneStepsYIndex [stepIndex] = yIndex;
		Vector3 targetPosition=step.position;
		targetPosition.y = stepYPositions [currentStoneStepsYIndex [stepIndex]];
		step.DOMove (targetPosition,0.3f).SetEase(Ease.InSine);

		ActivePoleSign ();
	}

	/// <summary>
	/// The pause flag and isUnlocked stop Update's move loop during the reveal.
	/// </summary>
	public void Unlock()
	{
		isUnlocked = true;
		POLGameController.Instance.isGamePaused = true;
		StartCoroutine (IEUnlock ());
	}

	/// <summary>
	/// Shakes the screen and waits one second, then shows the portal effect and releases each step;
	/// 0.6 seconds later it unpauses and enables the portal.
	/// </summary>
	public IEnumerator IEUnlock()
	{
		POLGameController.Instance.WiggleScreen ();
		yield return new WaitForSeconds (1);
		portalEffect.gameObject.SetActive (true);
		for (int i = 0; i < steps.Count; i++) {
			Transform tf = stepTransforms[i];
			var step=tf.GetComponentInChildren<POLStoneStep> ();
			step.OnLostFocus();
		}
		yield return new WaitForSeconds (0.6f);
		POLGameController.Instance.isGamePaused = false;
		portal.gameObject.SetActive (true);
	}

	/// <summary>
	/// Yellow-green marks a step at its target and cyan one that is not; signs of steps that move
	/// with the current step are opaque, and the rest are at 30 percent.
	/// </summary>
	public void ActivePoleSign()
	{
		int currentPointIndex = steps.IndexOf (POLGameController.Instance.currentStep);
		List<int> movingStepIndexes= new List<int>();
		for (int i = 0; i < linkedIndexes.Count; i++) {
			var linkEntry=linkedIndexes[i];
			if(linkEntry.links.Contains(currentPointIndex))
			{
				movingStepIndexes=linkEntry.links;
				break;
			}
		}
		if(movingStepIndexes.Count==0)
		{
			movingStepIndexes.Add(currentPointIndex);
		}

		for (int i = 0; i < steps.Count; i++) {
			Color signColor=new Color (0, 1, 1, 1);
			var sign=signs[i];
			int currentYIndex=currentStoneStepsYIndex[i];
			int targetValue = targetYIndex [i];
			if(currentYIndex==targetValue)
			{
				signColor=new Color (0.8f, 1f, 0f, 1);
			}
			if(movingStepIndexes.Contains(i))
			{
				signColor.a=1;
			}else{
				signColor.a=0.3f;
			}
			if(sign.color!=signColor)
			{
				DOTween.Kill(sign);
				sign.DOColor(signColor,0.5f);
			}
		}
	}

	/// <summary>
	/// After Start, signs has one entry per step, so this unlocks when every step is at its target
	/// slot.
	/// </summary>
	public void CheckFinish()
	{
		int correctFloorCount = 0;
		for (int i = 0; i < steps.Count; i++) {
			int currentYIndex=currentStoneStepsYIndex[i];
			int targetValue = targetYIndex [i];
			if(currentYIndex==targetValue)
			{
				correctFloorCount++;
			}
		}
		if (correctFloorCount == signs.Count) {
			Unlock ();
		}
	}


	/// <summary>
	/// A newly entered step waits a full interval before moving.
	/// </summary>
	public void OnEnteredStep(POLStoneStep step)
	{
		movingTimer = 0;
		ActivePoleSign ();
	}
	public void WillEnteredStep(POLStoneStep step)
	{
		movingTimer = 0;
		int index = steps.IndexOf (step);
		// The first step turns the player right and the last turns it left; middle steps keep the
		// current facing.
		if (index == 0) {
			POLGameController.Instance.ChangePlayerDirectionTo(POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_RIGHT);
		}else if(index ==steps.Count-1)
		{
			POLGameController.Instance.ChangePlayerDirectionTo(POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_LEFT);
		}

	}
}
