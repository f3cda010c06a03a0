/*
 * Drives the settings screen: it toggles the music and sound flags in POLGameManager's
 * settingsData and swaps each button's sprite to match, syncs the language dropdown with the
 * localization manager, and opens social pages, purchase restore and a credits popout. Start and
 * each toggle go through UpdateGameStates, so the manager applies the audio state before the icons
 * are redrawn. When the page gains game-controller focus, its active buttons are handed to the
 * joystick controller for navigation.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class POLSettingsPage : MonoBehaviour, POLJoystickerController.JoystickerFocusReceiver {

	public Image musicButton;
	public Image soundButton;

	public Sprite musicOnSprite;
	public Sprite musicOffSprite;

	public Sprite soundOffSprite;
	public Sprite soundOnSprite;

	public Dropdown languageDropdown;

	public Button fbButton;
	public Button twButton;
	public Button wbButton;

	public Button gameCenterButton;

	public Button backButton;

	public Text devByText;

	/// <summary>
	/// Weibo is shown only when the current language name contains "Chinese". On tvOS all social
	/// buttons are hidden, and the final call leaves the Game Center button hidden in every case.
	/// </summary>
	void Start() {
		UpdateGameStates ();

		if (LocalizationManager.CurrentLanguage.Contains ("Chinese")) {
			wbButton.gameObject.SetActive (true);
		} else {
			wbButton.gameObject.SetActive (false);
		}

		if (POLGameManager.isRunningOnTVOS) {
			wbButton.gameObject.SetActive (false);
			twButton.gameObject.SetActive (false);
			fbButton.gameObject.SetActive (false);
			gameCenterButton.gameObject.SetActive (false);
		}

		gameCenterButton.gameObject.SetActive (false);


	}

	public void OnGameControllerFocus () {
		// GetComponentsInChildren without includeInactive skips inactive objects, so buttons
		// hidden in Start are not offered for navigation.
		List<Button> buttons = new List<Button>(this.transform.GetComponentsInChildren<Button> ());
		POLJoystickerController.Instance.FocusButtons (buttons, backButton);
	}

	public void OnGameControllerLostFocus () {
	}

	void Update() {
		// Escape leaves for the map only when no popout is open; while a popout is showing, the
		// key is ignored here.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (POLPopoutController.isShowingPopout) {
			} else {
				POLMapUIController.Instance.BackToMapButtonTapped ();
			}

		}
	}


	void OnEnable() {
		print ("LocalizationManager.CurrentLanguage " + LocalizationManager.CurrentLanguage);
		// Maps the language to dropdown order: "Chinese (Simplified)" selects 1 and "English"
		// selects 0. Any other language keeps the previous selection, and RefreshShownValue then
		// redraws the caption.
		if (LocalizationManager.CurrentLanguage == "Chinese (Simplified)") {
			this.languageDropdown.value = 1;
		} else if (LocalizationManager.CurrentLanguage == "English") {
			this.languageDropdown.value = 0;
		}
		this.languageDropdown.RefreshShownValue ();
	}

	#region Buttons

	public void GameCenterButtonTapped () {
		
	}

	public void MusicButtonTapped () {
		// Flipping the flag alone changes nothing audible; UpdateGameStates has the manager apply
		// it and redraws both icons.
		PersistentSingleton<POLGameManager>.Instance.settingsData.musicOn = !PersistentSingleton<POLGameManager>.Instance.settingsData.musicOn;
		UpdateGameStates ();
	}

	public void SoundButtonTapped () {
		PersistentSingleton<POLGameManager>.Instance.settingsData.soundOn = !PersistentSingleton<POLGameManager>.Instance.settingsData.soundOn;
		UpdateGameStates ();
	}


	public void UpdateGameStates () {
		PersistentSingleton<POLGameManager>.Instance.UpdateMusicAndSoundState ();

		if (PersistentSingleton<POLGameManager>.Instance.settingsData.soundOn) {
			this.soundButton.sprite = soundOnSprite;
		} else {
			this.soundButton.sprite = soundOffSprite;
		}

		if (PersistentSingleton<POLGameManager>.Instance.settingsData.musicOn) {
			this.musicButton.sprite = musicOnSprite;
		} else {
			this.musicButton.sprite = musicOffSprite;
		}
	}

	/// <summary>
	/// Only prints the language count, each source's language count, every language name and the
	/// current language.
	/// </summary>
	public void LanguageChanged() {

		List<string> languages = LocalizationManager.GetAllLanguages ();
		print ("we have lang num " + languages.Count);
		print ("we have lang source num " + LocalizationManager.Sources.Count);

		for (int i = 0; i < LocalizationManager.Sources.Count; i++) {
			LanguageSource source = LocalizationManager.Sources [i];
			print ("we have langs in lang source num " + source.GetLanguages ().Count);
		}

		for (int i = 0; i < languages.Count; i++) {
			string theLang = languages [i];
			print ("we have lang " + theLang);
		}

		print ("changing langug to " + LocalizationManager.CurrentLanguage);
	}

	public void FacebookButtonTapped() {
		Application.OpenURL ("https://www.facebook.com/examplegamestudio/");
	}

	public void WeiboButtonTapped() {
		Application.OpenURL ("http://weibo.com/Examplegamestudio");
	}

	public void TwitterButtonTapped() {
		Application.OpenURL ("https://twitter.com/examplegamestudio");
	}

	public void RestorePurchaseButtonTapped() {
		PersistentSingleton<POLGameManager>.Instance.RestoreSubscribe ();
	}

	public void CreditsButtonTapped() {
		// Loads the credits layout from the GUI/CreditsPage resource path with an empty title and
		// message; the close callback does nothing.
		POLPopoutController.CreatePopoutAlertByFile (string.Empty, string.Empty, POLPopoutController.PopoutWindowAlertType.ConfrimMessage, delegate(POLPopoutController c, POLPopoutController.PopoutWindowAlertActionType type) {
		}, "GUI/CreditsPage");
	}


	#endregion

}
