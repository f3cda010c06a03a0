using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class POLPopoutController : MonoBehaviour {

	public enum PopoutWindowAlertType {
		ConfrimMessage,
		ConfrimOrCancel,
		MessageDismissWithDelay
	}

	public enum PopoutWindowAlertActionType {
		OnConfirm,
		OnCancel,
		OnClose
	}

	public static bool isShowingPopout;

	public Text titleText;
	public Text contentText;
	public Button confirmButton;
	public Text confirmText;
	public Button cancelButton;
	public Image shareItem;
	public Text _lightMsg_1;
	public Text _lightMsg_2;

	[System.NonSerialized]
	public bool _isDoingAction;

	PopoutWindowAlertType alertType;
	Action<POLPopoutController, PopoutWindowAlertActionType> callback;
	bool destroyOnClose;

	public static POLPopoutController CreatePopoutAlert(string title, string text, PopoutWindowAlertType type, Action<POLPopoutController, PopoutWindowAlertActionType> callback = null, string confirmLabel = "") {
		return Create("GUI/PopoutAlert", title, text, type, callback, confirmLabel);
	}

	public static POLPopoutController CreatePopoutAlertByFile(string title, string text, PopoutWindowAlertType type, Action<POLPopoutController, PopoutWindowAlertActionType> callback, string resourcePath) {
		return Create(resourcePath, title, text, type, callback, "");
	}

	public static POLPopoutController CreateChrisPopoutAlert(string title, string text, PopoutWindowAlertType type, Action<POLPopoutController, PopoutWindowAlertActionType> callback, string resourcePath) {
		return Create(resourcePath, title, text, type, callback, "");
	}

	public static void CreatePopoutMessage(string text, Action<POLPopoutController, PopoutWindowAlertActionType> callback) {
		Create("GUI/PopoutMessage", "", text, PopoutWindowAlertType.MessageDismissWithDelay, callback, "");
	}

	static POLPopoutController Create(string path, string title, string text, PopoutWindowAlertType type, Action<POLPopoutController, PopoutWindowAlertActionType> callback, string confirmLabel) {
		GameObject go = Instantiate(Resources.Load<GameObject>(path));
		Canvas canvas = FindObjectOfType<Canvas>();
		if (canvas != null) {
			go.transform.SetParent(canvas.transform, false);
		}
		POLPopoutController popout = go.GetComponent<POLPopoutController>();
		popout.alertType = type;
		popout.callback = callback;
		popout.destroyOnClose = true;
		if (popout.titleText != null) {
			popout.titleText.text = title;
		}
		if (popout.contentText != null) {
			popout.contentText.text = text;
		}
		if (popout.confirmText != null && !string.IsNullOrEmpty(confirmLabel)) {
			popout.confirmText.text = POLGameManager.GetTranslation(confirmLabel);
		}
		if (popout.confirmButton != null) {
			popout.confirmButton.gameObject.SetActive(type != PopoutWindowAlertType.MessageDismissWithDelay);
		}
		if (popout.cancelButton != null) {
			popout.cancelButton.gameObject.SetActive(type == PopoutWindowAlertType.ConfrimOrCancel);
		}
		popout.Show();
		return popout;
	}

	public void Show() {
		gameObject.SetActive(true);
		_isDoingAction = false;
		isShowingPopout = true;
		if (alertType == PopoutWindowAlertType.MessageDismissWithDelay) {
			StartCoroutine(IEDismissWithDelay());
		}
	}

	IEnumerator IEDismissWithDelay() {
		yield return new WaitForSeconds(1.5f);
		CloseTapped();
	}

	public void ConfirmTapped() {
		DoAction(PopoutWindowAlertActionType.OnConfirm);
	}

	public void CancelTapped() {
		DoAction(PopoutWindowAlertActionType.OnCancel);
	}

	public void CloseTapped() {
		DoAction(PopoutWindowAlertActionType.OnClose);
	}

	// popouts made by Create... are destroyed, the ones placed in a scene are hidden to be shown again
	void DoAction(PopoutWindowAlertActionType action) {
		if (_isDoingAction) {
			return;
		}
		_isDoingAction = true;
		isShowingPopout = false;
		if (callback != null) {
			callback(this, action);
		}
		if (destroyOnClose) {
			Destroy(gameObject);
		}
		else {
			gameObject.SetActive(false);
		}
	}
}
