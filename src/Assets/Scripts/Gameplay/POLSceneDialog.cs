/*
 * Plays a sequence of dialog entries in one box. ShowDialogs resets state and starts IEShowDialog,
 * which fades text in and then sets canJumpToNextDialog; DialogButtoTapped advances only after
 * that flag is set. Per-entry start and end callbacks, each entry's UnityEvent and a final
 * callback report progress. The box is pushed onto the joystick focus stack when shown and popped
 * after the last entry.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// One entry: title is shown as given, content is a translation key, and endingTriggerEvent fires
/// when the player moves past the entry.
/// </summary>
[System.Serializable]
public class POLSceneDialog_Dialog{
	public string title;
	public string content;
	public UnityEngine.Events.UnityEvent endingTriggerEvent;
}

public class POLSceneDialog : MonoBehaviour, POLJoystickerController.JoystickerFocusReceiver  {

	public CanvasGroup dialogBoxCanvasGroup;
	public Text title;
	public Text content;
	public Image indicator;
	public Button confirmButton;

	Action<POLSceneDialog, int> _singleTextEndEvent;
	Action<POLSceneDialog, int> _singleTextStartEvent;
	Action<POLSceneDialog> _dialogEndEvent;
	List<POLSceneDialog_Dialog> _dialogs;
	int currentTextIndex = 0;
	bool canJumpToNextDialog = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable() {
	}

	void OnDisable() {
	}


	/// <summary>
	/// ds must hold at least one entry, since the first coroutine step reads entry 0.
	/// </summary>
	public void ShowDialogs(List<POLSceneDialog_Dialog> ds, Action<POLSceneDialog, int> singleStart, Action<POLSceneDialog, int> singleEnd, Action<POLSceneDialog> dialogEnd) {

		POLJoystickerController.Instance.AddTransformToFocusStack (this);

		this._dialogs = ds;
		currentTextIndex = 0;

		_singleTextStartEvent = singleStart;
		_singleTextEndEvent = singleEnd;
		_dialogEndEvent = dialogEnd;

		title.color = new Color (1, 1, 1, 0);
		content.color = new Color (1, 1, 1, 0);
		indicator.color = new Color (1, 1, 1, 0);

		StartCoroutine(IEShowDialog(0));
	}

	public void DialogButtoTapped() {

		Debug.Log ("DialogButtoTapped");

		// Clearing the flag first keeps repeated taps from skipping entries before the next one
		// has finished appearing.
		if (canJumpToNextDialog) {
			canJumpToNextDialog = false;

			POLSceneDialog_Dialog d = this._dialogs [currentTextIndex];

			if (_singleTextEndEvent != null) {
				_singleTextEndEvent (this, currentTextIndex);
			}
			if (d.endingTriggerEvent != null) {
				d.endingTriggerEvent.Invoke ();
			}

			currentTextIndex++;
			if (currentTextIndex >= this._dialogs.Count) {
				if (_dialogEndEvent != null) {
					_dialogEndEvent (this);
				}

				POLJoystickerController.Instance.PopFocusStack ();

				// Focus pauses for 0.5 seconds after the last entry either way. The energy panel
				// fades in and GameTitleEnded runs only when energyPanel.firstInputEffected is
				// set.
				if (POLGameController.Instance.uiController.energyPanel.firstInputEffected) {
					POLGameController.Instance.uiController.energyPanel.GetComponent<CanvasGroup> ().DOFade (1, 0.4f);
					POLGameController.Instance.uiController.GameTitleEnded ();
					POLJoystickerController.Instance.StopFocusForAWhile (0.5f);
				} else {
					POLJoystickerController.Instance.StopFocusForAWhile (0.5f);
				}
			} else {
				StartCoroutine (IEShowDialog (currentTextIndex));
			} 
		}
	}

	public IEnumerator IEShowDialog(int index) {
		// The first entry appears without a fade-out; later entries fade the old text out over 0.3
		// seconds before it is replaced.
		if (index == 0) {
			title.color = new Color (1, 1, 1, 0);
			content.color = new Color (1, 1, 1, 0);
			indicator.color = new Color (1, 1, 1, 0);
		} else {
			title.DOFade (0, 0.3f);
			content.DOFade (0, 0.3f);
			indicator.DOFade (0, 0.3f);
			yield return new WaitForSeconds (0.3f);
		}

		if (_singleTextStartEvent != null) {
			_singleTextStartEvent (this, currentTextIndex);
		}

		POLSceneDialog_Dialog d = this._dialogs [index];
		title.text = d.title;
		content.text = POLGameManager.GetTranslation (d.content);

		if (title.text.Length > 0) {
			title.DOFade (1, 0.2f);
			yield return new WaitForSeconds (0.2f);
		}

		content.DOFade (1, 0.3f);
		yield return new WaitForSeconds (0.3f);
		// Reading time grows with length: 100 characters wait 0.02 × 100 + 0.5 = 2.5 seconds after
		// the 0.3-second fade, before the indicator appears and taps are accepted.
		yield return new WaitForSeconds (0.02f * content.text.Length + 0.5f);
		indicator.DOFade (1, 0.2f);
	
		canJumpToNextDialog = true;
	}

	public void OnGameControllerFocus () {
		POLJoystickerController joystickerController = POLJoystickerController.Instance;
		List<Button> focusButtons = new List<Button> ();
		focusButtons.Add (this.confirmButton);
		joystickerController.FocusButtons (focusButtons, confirmButton);
	}

	public void OnGameControllerLostFocus () {
	}
}
