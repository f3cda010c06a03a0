/*
 * Plays an interstitial, either a plain wait or one of two full-screen movies chosen by a name set
 * beforehand, then loads the scene requested through the loading controller.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class POLAnimationScene : MonoBehaviour {
	public Transform fullScreenPlayer;
	public string animName = string.Empty;
	// Use this for initialization
	void Start () {
		animName = POLLoadingSceneController.loadingScenePreAnimationName;
		// Clearing the static name means the next visit to this scene plays nothing unless the
		// name is set again.
		POLLoadingSceneController.loadingScenePreAnimationName = string.Empty;

		StartCoroutine (StartAnimation ());

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public IEnumerator StartAnimation() {
		if (animName == "first") {
			yield return new WaitForSeconds (8);
		}
		else if (animName == "x") {
			Handheld.PlayFullScreenMovie("03.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
			yield return new WaitForEndOfFrame ();
		}
		else if (animName == "f") {
			Handheld.PlayFullScreenMovie("2.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
			yield return new WaitForEndOfFrame ();
		}


		yield return new WaitForSeconds (1f);


		POLLoadingSceneController.LoadScene (POLLoadingSceneController.sceneToLoad);
	}

	}
