using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class POLStoneStep : MonoBehaviour {
	public enum StepType {
		TYPE_MOON,
		TYPE_STAR
	}

	public StepType type;
	public SpriteRenderer body;
	public Transform spriteRenderRoot;
	public Vector3 customOffset = new Vector3(-100, 0, 0);
	public Transform spring;
	public POLRoadBlockings blocking;
	public POLStoneStep presetNextStepLeft;
	public POLStoneStep presetNextStepRight;
	public List<Transform> triggerObjects = new List<Transform>();
	public bool isStepped = false;
	public bool isFocusing = false;

	public void ChangeStepTo(StepType stepType)
	{
		type = stepType;
		if (POLGameController.Instance != null) {
			body.sprite = stepType == StepType.TYPE_MOON ? POLGameController.Instance.moonStepSprite : POLGameController.Instance.starStepSprite;
		}
	}

	public void ExcuteCommand(POLCommandReceiver.POLCommand command)
	{
		bool right;
		if (command == POLCommandReceiver.POLCommand.BUTTON_MOON) {
			right = type == StepType.TYPE_MOON;
		} else if (command == POLCommandReceiver.POLCommand.BUTTON_STAR) {
			right = type == StepType.TYPE_STAR;
		} else {
			return;
		}

		POLGameController gc = POLGameController.Instance;
		if (right) {
			ShowRightInputAnimation();
			// the end stone is handled once the girl lands on it (OnEnterStep), not twice
			if (this == gc.road.endStep) {
				gc.PopStepFocus(this);
			} else {
				gc.PassFocus(this);
			}
			gc.MovePlayerOntoStep(gc.player, this);
		} else {
			gc.ErrorInput();
		}
	}

	public virtual void ShowRightInputAnimation()
	{
		body.transform.DOKill();
		body.transform.DOScale(1.0f, 0.1f);
	}

	public void OnFocus()
	{
		isFocusing = true;
	}

	public void OnLostFocus()
	{
		isFocusing = false;
	}

	public void WillEnterStep()
	{
		POLStepTrigger trigger = GetComponent<POLStepTrigger>();
		if (trigger != null && trigger.willEnterStepEvent != null) {
			trigger.willEnterStepEvent.Invoke();
		}
	}

	public void OnEnterStep()
	{
		POLStepTrigger trigger = GetComponent<POLStepTrigger>();
		if (trigger != null && trigger.onEnterStepEvent != null) {
			trigger.onEnterStepEvent.Invoke();
		}
		foreach (Transform t in triggerObjects.ToArray()) {
			if (t != null) {
				t.SendMessage("ExcuteOnEnterStepTrigger", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void OnJumpOutOfStep()
	{
		Transform playerTransform = POLGameController.Instance.player.transform;
		if (playerTransform.parent != null && playerTransform.parent.GetComponentInParent<POLLevelManager>() != null) {
			playerTransform.parent = null;
		}
	}
}
