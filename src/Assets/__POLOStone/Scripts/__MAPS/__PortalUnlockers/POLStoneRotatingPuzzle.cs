/*
 * While the player stands on one of this object's child steps and the game is not paused, every
 * movingInterval seconds the rotating objects linked to that step turn by movingSpeedZPerRoate
 * degrees. Integer angles in currentStoneStepsZRotateValue are the puzzle state, and the DOTween
 * rotations only display them. ActivePoleSign recolors sprites and step signs after each turn or
 * step entry. When every angle equals its target, Unlock pauses play, runs the portal reveal, then
 * resumes. Start wires each step's trigger events to WillEnteredStep and OnEnteredStep.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins;

public class POLStoneRotatingPuzzle : MonoBehaviour {
	/// <summary>
	/// Filled in Start in hierarchy order; an index into this list also selects entries in
	/// stepTransforms and signs, so those orders must agree.
	/// </summary>
	List<POLStoneStep> steps = new List<POLStoneStep> ();

	public List<Transform> stepTransforms=new List<Transform>();
	public GameObject puzzleZoneTransform;
	/// <summary>
	/// Added per turn and wrapped with modulo 360: with 45, a value of 315 becomes 0.
	/// </summary>
	public int movingSpeedZPerRoate=45;
	public float movingSpeedYPerSecond=1;
	float movingTimer=0;
	public float movingInterval=1;
	/// <summary>
	/// Parallel to rotateTransforms and targetZRoateValue; these integers, not the tweened
	/// transforms, decide the solution.
	/// </summary>
	public List<int> currentStoneStepsZRotateValue=new List<int>();
	public Color puzzleZoneColor= new Color (1, 1, 1, 1);
	public Color rotatingObjectsColor= new Color (1, 0.5f, 0.5f, 1);
	public Color correctObjectsColor= new Color (0.3f, 1, 1, 1);
	public Color signColor= new Color (0, 1, 1, 1);
	public List<SpriteRenderer> signs = new List<SpriteRenderer>();
	public List<int> targetZRoateValue = new List<int>();
	public bool isUnlocked=false;
	public POLTriggerPortal portal;
	/// <summary>
	/// Maps a step position (index) to rotating-object positions (links); only the first entry for
	/// an index is used.
	/// </summary>
	public List<POLStoneRotatingPuzzleLinkIndexes> linkedIndexes = new List<POLStoneRotatingPuzzleLinkIndexes> ();
	public Transform portalEffect;
	public List<Transform> rotateTransforms=new List<Transform>();

	[System.Serializable]
	public class POLStoneRotatingPuzzleLinkIndexes
	{
		public int index;
		public List<int> links=new List<int>();
	}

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
			signs.Add(tf.FindChild("activeSign").GetComponent<SpriteRenderer>());
		}
		for (int i = 0; i < currentStoneStepsZRotateValue.Count; i++) {
			var zr=currentStoneStepsZRotateValue[i];
			rotateTransforms[i].DORotate(new Vector3(0, 0, zr), 0.5f);
		}
	}

	void Update () {
		// This is -1 when the player is not on one of these steps, which skips all puzzle logic.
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
				// Entering a step resets the timer, so the first turn comes a full interval after
				// arrival.
				movingTimer += Time.deltaTime;
				if (movingTimer >= movingInterval) {
					movingTimer = 0;
					Transform step = stepTransforms [currentIndex];
					RotateStepRelatedTransform (step);
				}
				// Checked every frame; once unlocked, isUnlocked keeps this branch from running
				// again.
				CheckFinish ();
			}
		}
	}

	public void RotateStepRelatedTransform(Transform step)
	{
		// A step with no link entry turns nothing but still refreshes the colors.
		int stepIndex=stepTransforms.IndexOf (step);
		POLStoneRotatingPuzzleLinkIndexes stepLinks = null;
		for (int i = 0; i < linkedIndexes.Count; i++) {
			var linkEntry=linkedIndexes[i];
			if(linkEntry.index==stepIndex)
			{
				stepLinks=linkEntry;
				break;
			}
		}
		if (stepLinks != null) {
			for (int i = 0; i < stepLinks.links.Count; i++) {
				int linkedIndex = stepLinks.links [i];
				Transform targetStep = rotateTransforms [linkedIndex];
				// With 45 degrees per turn, 270 becomes 315 and is stored back, so repeated turns
				// cycle through eight angles.
				int currentRoateValue=currentStoneStepsZRotateValue[linkedIndex];
				currentRoateValue+=movingSpeedZPerRoate;
				currentRoateValue=currentRoateValue % 360;
				POLAudioManager.PlayInGameEffect (POLAudioManager.Instance.effect_puzzleMove,0.3f);
				targetStep.DORotate(new Vector3(0, 0, currentRoateValue), 0.5f);
				currentStoneStepsZRotateValue[linkedIndex]=currentRoateValue;
			}
		}
		ActivePoleSign ();
	}

	/// <summary>
	/// Gives a sprite at its target correctObjectsColor, a sprite linked to the current step
	/// rotatingObjectsColor, and the rest white.
	/// </summary>
	public void ActivePoleSign()
	{
		var currentStepIndex=steps.IndexOf (POLGameController.Instance.currentStep);
		POLStoneRotatingPuzzleLinkIndexes stepLinks = null;
		for (int i = 0; i < linkedIndexes.Count; i++) {
			var linkEntry=linkedIndexes[i];
			if(linkEntry.index==currentStepIndex)
			{
				stepLinks=linkEntry;
				break;
			}
		}

		if (stepLinks != null) {
			for (int i = 0; i < rotateTransforms.Count; i++) {
				var rotateTransform=rotateTransforms[i];
				SpriteRenderer sprite=rotateTransform.GetComponent<SpriteRenderer> ();
				int targetValue = targetZRoateValue [i];
				if(currentStoneStepsZRotateValue[i]==targetValue)
				{
					// The color check makes the success sound play only when a sprite first
					// becomes correct.
					if(sprite.color!=correctObjectsColor)
						POLAudioManager.PlayInGameEffect (POLAudioManager.Instance.effect_puzzleRight,1);
					sprite.color=correctObjectsColor;
				}else{
					if(stepLinks.links.Contains(i))
					{
					   sprite.color=rotatingObjectsColor;
					}else{
					   sprite.color=new Color(1,1,1,1);
					}
			    }
			}
		} else {
			for (int i = 0; i < rotateTransforms.Count; i++) {
				var rotateTransform=rotateTransforms[i];
				SpriteRenderer sprite=rotateTransform.GetComponent<SpriteRenderer> ();
				int targetValue = targetZRoateValue [i];
				if(currentStoneStepsZRotateValue[i]==targetValue)
				{
					if(sprite.color!=correctObjectsColor)
						POLAudioManager.PlayInGameEffect (POLAudioManager.Instance.effect_puzzleRight,1);
					sprite.color=correctObjectsColor;
				}else{
					sprite.color=new Color(1,1,1,1);
				}
			}
		}
			
		// The current step's sign is fully opaque and the others are at 30 percent; a running
		// tween is killed first so two fades do not compete.
		for (int i = 0; i < steps.Count; i++) {
			Color signColor=this.signColor;
			var sign=signs[i];
			if(i==currentStepIndex)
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
	/// Unlocks when every target matches; an empty target list gives 0 == 0 and unlocks at once.
	/// </summary>
	public void CheckFinish()
	{
		int correctFloorCount = 0;
		for (int i = 0; i < targetZRoateValue.Count; i++) {
			int targetValue = targetZRoateValue [i];
			if(targetValue==currentStoneStepsZRotateValue[i])
			{
				correctFloorCount++;
			}
		}
		if (correctFloorCount == targetZRoateValue.Count) {
			Unlock ();
		}
	}

	/// <summary>
	/// The pause flag and isUnlocked stop Update's puzzle branch while the reveal runs.
	/// </summary>
	public void Unlock()
	{
		isUnlocked = true;
		PersistentSingleton<POLGameManager>.Instance.audioManager.ChangeMusicTo ("GAME");
		POLGameController.Instance.isGamePaused = true;
		StartCoroutine (IEUnlock ());
	}

	/// <summary>
	/// Shakes the screen, waits one second, shows the portal effect and releases focus on each
	/// step, then after 0.6 seconds unpauses and enables the portal.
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
	/// Resets the turn timer, switches to the puzzle music and lights the entered step's sign.
	/// </summary>
	public void OnEnteredStep(POLStoneStep step)
	{
		movingTimer = 0;
		PersistentSingleton<POLGameManager>.Instance.audioManager.ChangeMusicTo ("PUZZLE");
		ActivePoleSign ();
	}
	public void WillEnteredStep(POLStoneStep step)
	{
		movingTimer = 0;
		int index = steps.IndexOf (step);
		// Only the first step (right) and last step (left) change facing; a one-step puzzle takes
		// the first branch.
		if (index == 0) {
			POLGameController.Instance.ChangeRotatePuzzlePlayerDirectionTo(POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_RIGHT);
		}else if(index ==steps.Count-1)
		{
			POLGameController.Instance.ChangeRotatePuzzlePlayerDirectionTo(POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_LEFT);
		}

	}
}
