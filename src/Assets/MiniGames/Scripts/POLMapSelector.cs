/*
 * Shows one scene's tile on the map selection screen. It shows the scene's localized title, the
 * stars it requires, and its current and maximum stars, all read from the POLGameManager singleton
 * using sceneIndex. It also switches between a locked child and an unlocked child. Start fills in
 * all of this once. OnEnable refreshes only the star count, so the tile shows stars earned since
 * it was last shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class POLMapSelector : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		title.text = PersistentSingleton<POLGameManager>.Instance.GetSceneNameLocalized (sceneIndex);
        starRequireText.text = PersistentSingleton<POLGameManager>.Instance.GetStarRequireForScene(sceneIndex) + "";
		starText.text = PersistentSingleton<POLGameManager>.Instance.GetCurrentStarNumForScene (sceneIndex) + "/" + PersistentSingleton<POLGameManager>.Instance.GetMaxStarNumForScene (sceneIndex);
		UpdateLocking ();
	}

	void OnEnable()
	{
		// Unity calls OnEnable before Start on first activation, so at that point sceneIndex is
		// still the inspector value.
		starText.text = PersistentSingleton<POLGameManager>.Instance.GetCurrentStarNumForScene (sceneIndex) + "/" + PersistentSingleton<POLGameManager>.Instance.GetMaxStarNumForScene (sceneIndex);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void UpdateLocking()
	{
		// Exactly one of the two children is active afterwards, matching the manager's current
		// lock state.
		if (PersistentSingleton<POLGameManager>.Instance.IsSceneLocked (sceneIndex)) {
			Lock ();
		} else {
			UnLock ();
		}
	}

	public void Lock()
	{
		unlockScene.gameObject.SetActive (false);
		lockScene.gameObject.SetActive (true);    
    }
    
	public void UnLock()
	{
		unlockScene.gameObject.SetActive (true);
		lockScene.gameObject.SetActive (false);
	}

	public void UnLockWithAnimation()
	{
		unlockScene.gameObject.SetActive (true);
		lockScene.gameObject.SetActive (false);

	}

	public void Select()
	{
		// Changing only the alpha hides the highlight while its object stays active: alpha 1 shows
		// it, 0 hides it.
		selectSquare.color = new Color (1, 1, 1, 1);
	}

	public void Unselect()
	{
		selectSquare.color = new Color (1, 1, 1, 0);
	}

	public Image selectSquare;
    public Transform unlockScene;
    public Transform lockScene;
    public int sceneIndex;
    public Text title;
    public Image playImage;
    public Text starText;
    public Button button;
    public Text starRequireText;
   

}
