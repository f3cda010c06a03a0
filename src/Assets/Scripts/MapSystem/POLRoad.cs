/*
 * Holds the stone steps under this object and answers which step a walker reaches next. Start
 * collects the child POLStoneSteps and makes them all stars, or a level-seeded random mix of star
 * and moon. findNextStep honours a step's preset neighbour first, then classifies every other step
 * with BoundsBFromBoundsADirection and keeps the closest one allowed for the walking direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class POLRoad : MonoBehaviour {
	public enum POLRoadForwardDirection {
		POLRoadForwardDirection_RIGHT = 0,
		POLRoadForwardDirection_LEFT
	}

	public enum POLStepCharacterType {
		Player,
		GhostFire
	}

	/// <summary>
	/// Where step B's collider centre lies relative to step A's collider in the x-y plane.
	/// NOT_SAME_Z means their depths differ by more than maxDistanceToGoZ, and SAME means B's
	/// centre lies inside A's box.
	/// </summary>
	public enum POLStepRelativeDirection {
		POLStepRelativeDirection_RIGHT = 0,
		POLStepRelativeDirection_RIGHT_ABOVE,
		POLStepRelativeDirection_RIGHT_BELOW,
		POLStepRelativeDirection_ABOVE,
		POLStepRelativeDirection_BELOW,
		POLStepRelativeDirection_LEFT,
		POLStepRelativeDirection_LEFT_ABOVE,
		POLStepRelativeDirection_LEFT_BELOW,
		POLStepRelativeDirection_SAME,
		POLStepRelativeDirection_NOT_SAME_Z,
	}

	public List<POLStoneStep> steps;
	private bool roadStepChanged = false;

	public POLStoneStep startStep;
	public POLStoneStep endStep;

	/// <summary>
	/// Reach limits in world units: X and Y cap the gap to a level or higher step, and X alone caps
	/// the gap to a lower one.
	/// </summary>
	public float maxDistanceToGoX = 1;
	public float maxDistanceToGoY = 1;
	public float maxDistanceToGoZ = 1;
	public float prioritizeDistanceBelowToGo = 1;

	void Start() {
		this.steps = getAllSteps ();

		if(PersistentSingleton<POLGameManager>.Instance.DEBUG_changeAllStoneToStar) {
			this.ChangeAllStepsToStar ();
		} else {
			this.ChangeAllStepsToRandom ();
		}
	}

	public void ChangeAllStepsToStar() {
		for (int i = 0; i < steps.Count; i++) {
			POLStoneStep step = steps [i];
			if (step != null) {
				step.ChangeStepTo (POLStoneStep.StepType.TYPE_STAR);
			}
		}
	}

	public void ChangeAllStepsToRandom() {
		// Levels with rootIndex 0 keep the step types they already have.
		if(PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().rootIndex==0){
			return;
		}

		// Seeding with rootIndex*100 + subIndex gives each level the same pattern every time; for
		// example, root 3 and sub 7 give seed 307. The previous seed is restored afterwards.
		int tempSeed = Random.seed;
		Random.seed = PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().rootIndex*100 + PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().subIndex;
		for (int i = 0; i < steps.Count; i++) {
			POLStoneStep step = steps [i];

			// Integer Random.Range excludes the upper bound, so this yields 0 or 1: an even chance
			// of star or moon.
			if (Random.Range (0, 2) == 1) {
				step.ChangeStepTo (POLStoneStep.StepType.TYPE_STAR);
			} else {
				step.ChangeStepTo (POLStoneStep.StepType.TYPE_MOON);
			}
		}
		Random.seed = tempSeed;
	}

	public void SetupRoad() {
		this.steps = getAllSteps ();

		// Defaults follow GetComponentsInChildren order, with the first child step as the start
		// and the last as the end; they apply only when none was assigned.
		if (!startStep && steps.Count > 0) {
			startStep = steps [0];
		}
		if (!endStep && steps.Count > 0) {
			endStep = steps [steps.Count - 1];
            // The end step draws at sorting order 2, above a sibling named stone1 at order 1 if
            // that sibling exists under the same parent.
            endStep.body.sortingOrder = 2;
            if(endStep.transform.parent.FindChild("stone1")) {
                endStep.transform.parent.FindChild("stone1").GetComponent<SpriteRenderer>().sortingOrder = 1;
            }

		}
	}


	public POLStoneStep findNextStep(POLStoneStep step, POLRoadForwardDirection dir, POLStepCharacterType type = POLRoad.POLStepCharacterType.Player) {

		if (this.roadStepChanged) {
			this.steps = getAllSteps ();
		}

		Bounds stepColliderBounds = step.GetComponent<BoxCollider2D> ().bounds;

		// A preset neighbour for the requested direction wins without any distance check.
		if (step.presetNextStepLeft && dir == POLRoadForwardDirection.POLRoadForwardDirection_LEFT) {
			return step.presetNextStepLeft;
		}

		if (step.presetNextStepRight && dir == POLRoadForwardDirection.POLRoadForwardDirection_RIGHT) {
			return step.presetNextStepRight;
		}

		// for those doesn't have preset nextStep property
		POLStoneStep nextStep = null;
		float shortestDistanceX = 9999;
		float shortestDistanceY = 9999;
		float shortestDistanceFromStepToOtherStep = 9999;
		for (int i = 0; i < this.steps.Count; i++) {
			POLStoneStep otherStep = steps [i];
			if (otherStep == step) {
				continue;
			} else {
				Bounds otherStepColliderBounds = otherStep.GetComponent<BoxCollider2D> ().bounds;

				float distanceXFromStepToOtherStep = Mathf.Abs (stepColliderBounds.center.x -  otherStepColliderBounds.center.x);
				float distanceYFromStepToOtherStep = Mathf.Abs (stepColliderBounds.center.y -  otherStepColliderBounds.center.y);
				// Measured from the other step's transform position to this step's collider
				// centre; this is the shared tie-breaker among all accepted candidates.
				float distanceFromStepToOtherStep = Vector3.Distance(otherStep.transform.position, stepColliderBounds.center);
				POLStepRelativeDirection relativeDir = BoundsBFromBoundsADirection (stepColliderBounds, otherStepColliderBounds);

				// From a step with a spring, only steps directly above count, and the smallest
				// vertical gap wins regardless of direction.
				if (step.spring != null) {
					if (relativeDir == POLStepRelativeDirection.POLStepRelativeDirection_ABOVE) {
						if(distanceYFromStepToOtherStep < shortestDistanceY) {
							nextStep = otherStep;
							shortestDistanceY = distanceYFromStepToOtherStep;
							shortestDistanceFromStepToOtherStep = distanceFromStepToOtherStep;
						}
					}
					continue;
				}

				// Walking right accepts RIGHT and RIGHT_ABOVE, and walking left accepts LEFT and
				// LEFT_ABOVE, each within maxDistanceToGoX and maxDistanceToGoY. Without a spring,
				// steps straight above or below, at another depth, or overlapping are never
				// chosen.
				if(dir == POLRoadForwardDirection.POLRoadForwardDirection_RIGHT && (relativeDir == POLStepRelativeDirection.POLStepRelativeDirection_RIGHT) || (dir == POLRoadForwardDirection.POLRoadForwardDirection_RIGHT && relativeDir == POLStepRelativeDirection.POLStepRelativeDirection_RIGHT_ABOVE) ||
                    dir == POLRoadForwardDirection.POLRoadForwardDirection_LEFT && (relativeDir == POLStepRelativeDirection.POLStepRelativeDirection_LEFT || relativeDir == POLStepRelativeDirection.POLStepRelativeDirection_LEFT_ABOVE)) {

					// at same pos but just 2 priority to the above
					if (relativeDir == POLStepRelativeDirection.POLStepRelativeDirection_LEFT_ABOVE || 
                        relativeDir == POLStepRelativeDirection.POLStepRelativeDirection_RIGHT_ABOVE) {
						if (distanceXFromStepToOtherStep < maxDistanceToGoX && distanceYFromStepToOtherStep < maxDistanceToGoY && distanceFromStepToOtherStep < shortestDistanceFromStepToOtherStep) {
							if(distanceFromStepToOtherStep < shortestDistanceFromStepToOtherStep) {
								nextStep = otherStep;
								shortestDistanceX = distanceXFromStepToOtherStep;
								shortestDistanceFromStepToOtherStep = distanceFromStepToOtherStep;
							}
						}
					} else {
						if (distanceXFromStepToOtherStep < maxDistanceToGoX && distanceYFromStepToOtherStep < maxDistanceToGoY && distanceFromStepToOtherStep < shortestDistanceFromStepToOtherStep) {
							nextStep = otherStep;
							shortestDistanceX = distanceXFromStepToOtherStep;
							shortestDistanceFromStepToOtherStep = distanceFromStepToOtherStep;
						}
					}

				} else if(dir == POLRoadForwardDirection.POLRoadForwardDirection_RIGHT && (relativeDir == POLStepRelativeDirection.POLStepRelativeDirection_RIGHT_BELOW ) || (dir == POLRoadForwardDirection.POLRoadForwardDirection_LEFT && relativeDir == POLStepRelativeDirection.POLStepRelativeDirection_LEFT_BELOW)) {
					if (distanceXFromStepToOtherStep < maxDistanceToGoX  && distanceFromStepToOtherStep < shortestDistanceFromStepToOtherStep) {
						nextStep = otherStep;
						shortestDistanceX = distanceXFromStepToOtherStep;
						shortestDistanceFromStepToOtherStep = distanceFromStepToOtherStep;
					}

				}

			}
		}

		// Null when no candidate passed.
		return nextStep;
	}

	public bool IsStepAAboveStepB(POLStoneStep a, POLStoneStep b) {

		Bounds aBounds = a.GetComponent<BoxCollider2D> ().bounds;
		Bounds bBounds = b.GetComponent<BoxCollider2D> ().bounds;

		// True when B's centre x lies strictly inside A's horizontal span and A's centre is
		// higher; for example, A spanning x 0..2 at y 3 is above B centred at (1, 0).
		if(aBounds.max.x > bBounds.center.x && aBounds.min.x < bBounds.center.x && aBounds.center.y > bBounds.center.y) {
			return true;
		}
		return false;
	}

	// A is our current step, so we want B S relative direction from us
	public POLStepRelativeDirection BoundsBFromBoundsADirection(Bounds aBounds, Bounds bBounds) {

		if (Mathf.Abs (aBounds.center.z - bBounds.center.z) > this.maxDistanceToGoZ) {
			return POLStepRelativeDirection.POLStepRelativeDirection_NOT_SAME_Z;
		}

		float outdis = 99999;

		// Each region starts at an edge of A and extends 99999 units outward. Rect.Contains uses
		// only x and y, with an inclusive minimum and an exclusive maximum, so a centre exactly on
		// A's right edge counts on the right side, not straight above.
		Rect topRect = new Rect (aBounds.min.x, aBounds.max.y, aBounds.extents.x*2, outdis);
		Rect belowRect = new Rect (aBounds.min.x, aBounds.min.y - outdis, aBounds.extents.x*2, outdis);
		Rect rightRect = new Rect (aBounds.max.x, aBounds.max.y, outdis, outdis);
		Rect rightBelowRect = new Rect (aBounds.max.x, aBounds.min.y - outdis, outdis, outdis);
		Rect rightMidRect = new Rect (aBounds.max.x, aBounds.min.y, outdis, aBounds.extents.y*2);
		Rect leftTopRect = new Rect (aBounds.min.x - outdis, aBounds.max.y, outdis, outdis);
		Rect leftBelowRect = new Rect (aBounds.min.x - outdis, aBounds.min.y - outdis, outdis, outdis);
		Rect leftMidRect = new Rect (aBounds.min.x - outdis, aBounds.min.y, outdis, aBounds.extents.y*2);

		// Worked case with A centred at (0, 0) and extents (1, 0.5): B at (0, 2) is ABOVE, B at
		// (2, 1) is RIGHT_ABOVE, B at (2, 0) is RIGHT, and B at (0.2, 0.1) matches no region and
		// is SAME.
		if (topRect.Contains (bBounds.center)) {
			return POLStepRelativeDirection.POLStepRelativeDirection_ABOVE;
		} else if (belowRect.Contains (bBounds.center)) {
			return POLStepRelativeDirection.POLStepRelativeDirection_BELOW;
		} else if (rightRect.Contains (bBounds.center)) {
			return POLStepRelativeDirection.POLStepRelativeDirection_RIGHT_ABOVE;
		} else if (rightBelowRect.Contains (bBounds.center)) {
			return POLStepRelativeDirection.POLStepRelativeDirection_RIGHT_BELOW;
		} else if (rightMidRect.Contains (bBounds.center)) {
			return POLStepRelativeDirection.POLStepRelativeDirection_RIGHT;
		} else if (leftTopRect.Contains (bBounds.center)) {
			return POLStepRelativeDirection.POLStepRelativeDirection_LEFT_ABOVE;
		} else if (leftBelowRect.Contains(bBounds.center)) {
			return POLStepRelativeDirection.POLStepRelativeDirection_LEFT_BELOW;
		} else if (leftMidRect.Contains (bBounds.center)) {
			return POLStepRelativeDirection.POLStepRelativeDirection_LEFT;
		}

		return POLStepRelativeDirection.POLStepRelativeDirection_SAME;
	}



	// in map scene
	public List<POLStoneStep> getAllSteps() {
		// Returned in hierarchy order, with only active steps, since includeInactive is not
		// passed.
		return new List<POLStoneStep>( GetComponentsInChildren<POLStoneStep> ());
	}

	// in game scene
	public POLStoneStep FindStepAt(Vector3 pos, float radius) {
		// Returns the step nearest pos whose position is closer than 5 world units, otherwise
		// null. It searches steps as last collected by Start or SetupRoad.
		POLStoneStep result = null;
		float resultDistance = 5;
		for (int i = 0; i < steps.Count; i++) {
			POLStoneStep step = steps [i];
			float distance = Vector3.Distance (step.transform.position, pos);
			if (distance < resultDistance) {
				result = step;
				resultDistance = distance;
			}
		}
		return result;
	}
}
