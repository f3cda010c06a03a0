using UnityEngine;
using UnityEngine.SceneManagement;

public class POLLoadingSceneController {

	// the scene of POLAnimationScene, which plays loadingScenePreAnimationName and then loads sceneToLoad
	const string preAnimationScene = "POLAnimationScene";

	public static string loadingScenePreAnimationName = string.Empty;
	public static string sceneToLoad = string.Empty;

	public static void LoadScene(string sceneName) {
		sceneToLoad = sceneName;
		if (string.IsNullOrEmpty(loadingScenePreAnimationName)) {
			SceneManager.LoadScene(sceneName);
		}
		else {
			SceneManager.LoadScene(preAnimationScene);
		}
	}
}
