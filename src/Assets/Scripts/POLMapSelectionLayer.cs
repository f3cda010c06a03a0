/*
 * Runs the scene selection screen. It connects each POLMapSelector's button to ButtonTapped using
 * the selector's list position, and highlights POLMapUIController's current scene whenever the
 * screen is enabled. Tapping a locked scene offers an unlock prompt once enough stars are earned,
 * or otherwise reports the required count. Tapping an unlocked scene leaves Christmas mode and
 * switches the map to that scene. Escape and the back button return to the map, and joystick focus
 * is passed to every child Button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class POLMapSelectionLayer : MonoBehaviour , POLJoystickerController.JoystickerFocusReceiver
{
    public Transform unlockEffectPrefab;
	public Transform loadingTransform;
	void Start ()
	{
		for (int i =0; i< mapSelectors.Count; i++) 
        {
			// A for-loop variable is shared across iterations, so each lambda needs its own copy.
			// Capturing i directly would make every button report mapSelectors.Count.
			int index = i; 
			POLMapSelector selector = mapSelectors[i];
			
           
            selector.button.onClick.AddListener(() =>
            {
                ButtonTapped(index);
            });
            // This overwrites the inspector value, so list order must match the game manager's
            // scene numbering.
            selector.sceneIndex = i;
            selector.title.text = PersistentSingleton<POLGameManager>.Instance.GetSceneNameLocalized(i);
            selector.UpdateLocking();
		}
        
	}
    
    public Button backButton;
    public void OnGameControllerFocus()
    {
        // This collects the selectors' buttons and any other child Buttons; the back button is
        // passed separately.
        List<Button> lstButton = new List<Button>(transform.GetComponentsInChildren<Button>());
        POLJoystickerController.Instance.FocusButtons(lstButton,backButton);
    }

    public void OnGameControllerLostFocus()
    {

    }

    public List<POLMapSelector> mapSelectors = new List<POLMapSelector>();
    private void OnEnable()
    {
        UpdateSelection();  
	}

	
    public void UpdateSelection()
    {
        // For example, with currentSceneIndex 2, the third selector is highlighted and the rest
        // are cleared. An out-of-range index highlights none.
        int sceneIndex = POLMapUIController.Instance.currentSceneIndex;
        print("current selecting scene "+sceneIndex);
        for(int i=0; i<mapSelectors.Count; i++)
        {
            POLMapSelector selector = mapSelectors[i];
            if (sceneIndex == i) {
                selector.Select();
            }else{
                selector.Unselect();
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Escape is ignored while a popout is showing, so it doesn't act behind the dialog.
        if (Input.GetKeyUp(KeyCode.Escape) && POLPopoutController.isShowingPopout == false)
        {
            BackToMapButtonTapped();
        }


    }
    public void ButtonTapped(int sceneIndex)
    {
        print("selecting scene "+sceneIndex);
		if (PersistentSingleton<POLGameManager>.Instance.IsSceneLocked (sceneIndex)) {

			int curStarNum = PersistentSingleton<POLGameManager>.Instance.GetCurrentStarNumForScene (sceneIndex);
			// For example, with 10 stars required, 12 earned gives the unlock prompt, while 8
			// earned shows the message formatted with 10.
			if (curStarNum >=  PersistentSingleton<POLGameManager>.Instance.GetStarRequireForScene (sceneIndex)) {
                // ask for unlock
                this.gameObject.SetActive(false);
                this.GetComponent<CanvasGroup>().alpha = 1;

				POLPopoutController.CreatePopoutAlert (string.Empty, POLGameManager.GetTranslation("FINISH SCENE"), POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (controller,type)=>{
						POLMapUIController.Instance.StartCoroutine(POLMapUIController.Instance.IEIntroToNextScene());
				},"con");


                // This is reset as soon as the popout is created, not when it is confirmed.
                PersistentSingleton<POLGameManager>.Instance.finishedButNotDoneSceneIndex = -1;
			}else{

                POLPopoutController.CreatePopoutAlert(string.Empty, string.Format(POLGameManager.GetTranslation ("COMPLETE_AND_GET_STAR"),PersistentSingleton<POLGameManager>.Instance.GetStarRequireForScene(sceneIndex)), POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (controller, type) => {

				}, string.Empty);
			}

		} else {
           
            // Choosing a regular scene clears Christmas mode. The home button is shown, and the
            // Christmas banner appears only when that content is available.
            PersistentSingleton<POLGameManager>.Instance.isChris = false;
            POLAudioManager.PlayGameEffect(POLAudioManager.Instance.effect_selectScene);
            POLMapUIController.Instance.ChangeMapToSceneIndex(sceneIndex);
            POLMapUIController.Instance.homeButton.gameObject.SetActive(true);
            POLMapUIController.Instance.chrisBackToNormalButton.gameObject.SetActive(false);
            if (POLGameManager.isChristmasContentAvailable)
            {
                POLMapUIController.Instance.chrisBannerButton.gameObject.SetActive(true);
            }
            else
            {
                POLMapUIController.Instance.chrisBannerButton.gameObject.SetActive(false);
            }
		}
         
	}

    public void BackToMapButtonTapped()
    {
        // In Christmas mode this only hides the layer and re-enables the map select button.
        // Otherwise it pops the joystick focus and reloads the current scene's map.
        if (PersistentSingleton<POLGameManager>.Instance.isChris)
        {
            POLMapUIController.Instance.mapSelectButton.interactable = true;
            this.gameObject.SetActive(false);
        }
        else
        {
            POLJoystickerController.Instance.PopFocusStack();
            POLMapUIController.Instance.ChangeMapToSceneIndex(POLMapUIController.Instance.currentSceneIndex);
        }
    }
}
