/*
 * Runs one play session of a step-jumping level: it loads a level, or a chain of levels in endless
 * mode, puts the player on the road's start step and turns button presses into commands. Commands
 * go out as notifications, land in commandReceiver.pendingCommands and are drained one per frame
 * in Update, which hands them to a reaction puzzle or to the front of focusingSteps. PassFocus and
 * PushStepFocus move that focus along the road, while MovePlayerOntoStep and its coroutine close
 * input for a jump and end in OnEnterStep, which checks for the road's end or a blocked next step.
 * In endless mode Update also recycles two background copies and swaps out the level the camera
 * has passed. The finish, fail and score methods write progress back to the persistent game
 * manager.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Com.LuisPedroFonseca.ProCamera2D;
using MaterialUI;
using MoreMountains.CorgiEngine;

using GameDataEditor;

using UnityEngine.SceneManagement;

using UnityEngine.EventSystems;

using ArabicSupport;
using Colorful;

/// <summary>
/// Scene-wide controller. Awake stores it in the static Instance, and the coroutines here reach the
/// controller through that field.
/// </summary>
public class POLGameController : MonoBehaviour {

	public POLPlayer player;
	/// <summary>
	/// The step the player stands on. Every findNextStep call here pairs it with player.forwardDir
	/// to find the target, so it has to change whenever the player lands or is teleported.
	/// </summary>
	public POLStoneStep currentStep;
	private float currentLightRate = 0.0f;
	private int currentLightCount = 0;

	public POLLevelManager currentLevel;

	/// <summary>
	/// Offset from a step collider's center to the player's position. StartSetupScene measures it
	/// once on the start step, and later landings add it so the player stands on every step the way
	/// it stood on the first one.
	/// </summary>
	public Vector3 stepOffet;

	public POLRoad road;

	public POLCommandReceiver commandReceiver;

	/// <summary>
	/// Set while GotoNextStep's 0.3 s tween runs, and a second call during that time returns at
	/// once. DropOnStep also sets it.
	/// </summary>
	public bool isJumping = false;
	public bool isInBulletMode = false;
	/// <summary>
	/// True from EnterReactMode until ExitReactMode. While it is set, Update sends queued commands
	/// to currentPuzzle instead of the focused step.
	/// </summary>
	public bool isInReactionMode = false;

	/// <summary>
	/// Seconds of music silence still owed. ErrorInput adds one second per call, and Update keeps
	/// the audio source paused and counts down by frame time while this is above zero.
	/// </summary>
	public float musicPauseTimer = 0f;

	public LinearProgressIndicator linearProgress;

	public ProCamera2D camScript;
	/// <summary>
	/// isGamePaused stops gameTime and the A/D keys in Update and makes
	/// IsGameObjectShouldKeepWorking return false. isGameFinished makes the three end methods
	/// return early, so each end sequence runs once.
	/// </summary>
	public bool isGamePaused = false;
	public bool isGameFinished = false;

	public Sprite moonStepSprite;
	public Sprite starStepSprite;

	public Transform slowCover;
	public Camera cam;
	public POLReactionPuzzle currentPuzzle;

	public Transform gameObjectTransform;

	public Transform arrowPrefab;

	public Transform fallingStonePrefab;

	public EventSystem currentEventSystem;

	/// <summary>
	/// Assigned in Awake. If several controllers awaken, the last one to run Awake is kept.
	/// </summary>
	public static POLGameController Instance;

	public Sprite starSprite;
	public Sprite moonSprite;

	public POLUIController uiController;

	/// <summary>
	/// Number of distinct steps landed on. It only grows the first time a step's isStepped flag is
	/// set. ReportGameScore divides it by the road's step count.
	/// </summary>
	public int stepOnNumberCount = 0;

	/// <summary>
	/// Seconds played. It grows only while the game is neither paused nor finished, and
	/// OnFristStart resets it at the first valid press. GetCurrentStarNum compares it with the
	/// three-star limit.
	/// </summary>
	public float gameTime = 0.0f;

	public Transform endEffectPrefab;

	public Transform lastTimeDeadPrefab;

	public POLDeadCounter deadCounter;

	public Transform teleportParticlePrefab;


	public Transform crashingStoneSmokeEffectPrefab;
	public Transform fallStoneSmokeEffectPrefab;
	public Transform pol2LightPrefab;

	/// <summary>
	/// IELoopFindNextStep refreshes this every 0.1 s with the step ahead of the player, or sets it
	/// to null when there is none.
	/// </summary>
	public POLStoneStep predictingNextStep = null;

	public Transform showRoadLightHitPlayerAnimationPrefab;
	public Transform showPuzzleLightEffectPrefab;

	public bool isRecording = false;

	public bool hasNewItemGet = false;

	public Wiggle wiggle;

	public Transform correctEffectPrefab;



	/// <summary>
	/// In Unity, Awake on scene objects runs before any Start, so Instance is set before the Start
	/// methods use it.
	/// </summary>
	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// tvOS only: the first press must match the type of the next step, and once one does this flag
	/// skips the check for the rest of the session.
	/// </summary>
	public bool tvOSHasGoFirstStep;

	/// <summary>
	/// Endless playlist set by LoadEndlessLevel. Each entry is "root_sub". getFixedFilename reads
	/// the entries in order, indexed by loadedLevelCount.
	/// </summary>
	public string[] endlessModeLevels;
	public GameObject background;
	public GameObject background1, background2;
	/// <summary>
	/// Width of one background copy. The two copies sit this far apart, and a copy that falls
	/// behind moves forward by twice this.
	/// </summary>
	public float backgroundwidth;

	/// <summary>
	/// Number of playlist entries used up by getFixedFilename. currentEndlessLevelCount, below,
	/// counts the level changes the player has made.
	/// </summary>
	private int loadedLevelCount;
	private int currentEndlessLevelCount;

	/// <summary>
	/// Z depths for the background copies. The copy just moved ahead gets maxZOrder and the other
	/// gets minZOrder.
	/// </summary>
	private int minZOrder = -9;
	private int maxZOrder = 0;

	/// <summary>
	/// Update runs the endless background and level recycling only once this is true.
	/// LoadEndlessLevel sets it as its last step.
	/// </summary>
	private bool isEndlessGameStart = false;

	/// <summary>
	/// Both branches load a level and then call StartSetupScene before SetupStepFocus, because
	/// SetupStepFocus reads the road and the player's facing that the setup prepares. WillEnterStep
	/// then starts the hint on the first target step. Endless mode resets reviveTimes and shows the
	/// step counter, while normal mode marks last run's death spot.
	/// </summary>
	void Start() {
		currentEventSystem = EventSystem.current;

		if (PersistentSingleton<POLGameManager>.Instance.isEndlessMode) {
			PersistentSingleton<POLGameManager>.Instance.reviveTimes = 0;

			minZOrder = -9;
			maxZOrder = 0;
			isEndlessGameStart = false;


			LoadEndlessLevel();
			StartSetupScene();
			SetupStepFocus();

			// The +3 horizontal camera offset matches the starting rightward facing.
			// ChangePlayerDirection switches it to -3 when the player faces left.
			camScript.OverallOffset = new Vector2(3.0f, -1.0f);
			WillEnterStep();
			Instance.uiController.currentStepLayer.gameObject.SetActive(false);
			changeCurrentStepText();
		}else {
			LoadLevel();
			StartSetupScene();
			SetupStepFocus();

			camScript.OverallOffset = new Vector2(3.0f, -1.0f);
			WillEnterStep();
			SetupLastDeadPos();
			PersistentSingleton<POLGameManager>.Instance.willShareNewItem = false;
		}




		Application.targetFrameRate = 60;
		// With this debug flag set, energy is set back to 30 at every scene start.
		if (PersistentSingleton<POLGameManager>.Instance.DEBUG_UNLIMITED_ENERGY)
		{
			PersistentSingleton<POLGameManager>.Instance.playerData.energy = 30;
		}

		if (PersistentSingleton<POLGameManager>.Instance.audioManager)
		{
			PersistentSingleton<POLGameManager>.Instance.audioManager.ChangeMusicTo("GAME");
		}

		// Each prefab gets the given number of pooled copies. IEGameSuccess takes endEffectPrefab
		// from this pool, so it has to be registered first.
		POLGameObjectPool.Instance.RegisterPoolingObject(correctEffectPrefab, 3);
		POLGameObjectPool.Instance.RegisterPoolingObject(crashingStoneSmokeEffectPrefab, 4);
		POLGameObjectPool.Instance.RegisterPoolingObject(fallStoneSmokeEffectPrefab, 2);
		POLGameObjectPool.Instance.RegisterPoolingObject(endEffectPrefab, 1);
		POLGameObjectPool.Instance.RegisterPoolingObject(uiController.energyPanel.skillEffectPrefab, 2);
		POLGameObjectPool.Instance.RegisterPoolingObject(uiController.energyPanel.playerAddEffectPrefab, 2);
	}

	public List<POLLevelManager> levels = new List<POLLevelManager>();

	/// <summary>
	/// Picks the level in three tiers. A POLLevelManager already in the hierarchy wins. Otherwise a
	/// prefab is loaded from Resources by file name, from a sub folder and with
	/// enterChrisLevelIndex as root when isChris is set. Failing both, the inspector list is used.
	/// </summary>
	public void LoadLevel()
	{
		int levelIndex = PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().rootIndex;
		if (PersistentSingleton<POLGameManager>.Instance.isChris)
		{
			levelIndex = PersistentSingleton<POLGameManager>.Instance.enterChrisLevelIndex;
		}

		string destLevelFilename = PersistentSingleton<POLGameManager>.Instance.GetLevelFileName(levelIndex, PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().subIndex);
		
		// we first check if there is a level in hierarchy
		POLLevelManager level = FindObjectOfType<POLLevelManager>();
		// An empty file name skips the Resources load and falls through to the inspector list.
		if (destLevelFilename.Length > 0 && level == null)
		{
			print("loading " + destLevelFilename);
			string prefabFilePath = "Levels/" + destLevelFilename;
			if (PersistentSingleton<POLGameManager>.Instance.isChris)
			{
				prefabFilePath = "Levels/chrisLevel/" + destLevelFilename;
			}

			level = (Instantiate(Resources.Load(prefabFilePath)) as GameObject).GetComponent<POLLevelManager>();
			level.gameObject.SetActive(true);
		}

		// then we create one
		if (level == null)
		{
			// The index is clamped to the last list entry. For example, with 5 levels and
			// levelIndex 9, entry 4 is used.
			if (levelIndex >= levels.Count)
			{
				levelIndex = levels.Count - 1;
			}
			level = Instantiate(levels[levelIndex]);
			level.gameObject.SetActive(true);
		}


		// The level is parented under the controller at the world origin. The end-position sums in
		// addLevel and getFirstMapEndPos add a step's local X to the level's X.
		level.transform.parent = transform;
		level.transform.position = Vector3.zero;

		road = level.road;
		gameObjectTransform = level.gameObjectTransform;

		currentLevel = level;
		// road and gameObjectTransform must be assigned before SetupRoad runs and before
		// StartSetupScene reads road.startStep.
		road.SetupRoad();
	}

	/// <summary>
	/// For sceneIndex 0–3 it picks the playlist, the background width and the camera's top limit.
	/// It loads the first playlist entry, makes two active copies of that level's last child (used
	/// as the background) side by side and hides the original. addLevel then appends the second
	/// entry, and the stored best step count is reported to the leaderboard.
	/// </summary>
	public void LoadEndlessLevel()
	{
		loadedLevelCount = 0;
		currentEndlessLevelCount = 0;

		int sceneIndex = PersistentSingleton<POLGameManager>.Instance.sceneIndex;
		// A sceneIndex outside 0–3 leaves endlessModeLevels, backgroundwidth and maxCameraHeight
		// at their current values.
		switch (sceneIndex) {
		case 0:
			endlessModeLevels = new string[] { "0_8", "1_0", "2_0", "3_0", "3_1", "4_0", "5_0", "5_1", "6_0", "8_1", "9_0", "10_0", "11_0", "16_8" };
			backgroundwidth = 122f;
			maxCameraHeight = 11.84f;
			break;
		case 1:
			endlessModeLevels =new string[]{ "100_8", "102_2", "103_0", "104_0", "104_1", "105_0", "106_0", "107_0", "110_0", "110_1", "110_2", "112_8", "114_8", "116_0", "116_1", "119_8"};
			backgroundwidth = 142f;
			maxCameraHeight = 12.3f;
			break;
		case 2:
			endlessModeLevels = new string[] { "201_8", "203_0", "204_0", "204_1", "204_2", "204_3", "204_4", "207_0", "208_0", "209_1","209_2", "212_0", "212_1", "214_0", "215_0", "215_1", "216_0","218_0", "219_8"};
			backgroundwidth = 127f;
			maxCameraHeight = 15.1f;
			break;
		case 3:
			endlessModeLevels = new string[] { "300_8", "301_0", "302_0", "302_1", "304_0", "305_0", "305_1", "307_0", "308_0", "309_0", "309_1", "310_0", "311_0", "312_0", "312_1", "313_0","314_8" };
			backgroundwidth = 127f;
			maxCameraHeight = 14.8f;
			break;
		}
			

		ProCamera2DNumericBoundaries cameraBoundary = camScript.gameObject.GetComponent<ProCamera2DNumericBoundaries> ();
		// The camera may not rise above the height chosen by the switch.
		cameraBoundary.TopBoundary = maxCameraHeight;

		// Uses playlist entry 0 and moves loadedLevelCount to 1.
		string destLevelFilename = getFixedFilename();
		POLLevelManager level = FindObjectOfType<POLLevelManager>();
		if (destLevelFilename.Length > 0 && level == null)
		{
			print("loading " + destLevelFilename);

			level = (Instantiate(Resources.Load("Levels/" + destLevelFilename)) as GameObject).GetComponent<POLLevelManager>();
			level.gameObject.SetActive(true);

			// The level's last child is treated as its background. A hidden template copy is kept,
			// and the two visible copies are cloned from it.
			int i = level.gameObject.transform.childCount - 1;

			background = Instantiate(level.gameObject.transform.GetChild (i).gameObject);
			background.SetActive (false);

			background1 = Instantiate (background);
			background1.SetActive (true);

			background1.transform.position = background.transform.position;
			// background1 sits at the template's position on the back depth, and background2 one
			// width to its right. For example, template x 10 and width 122 give copies at x 10 and
			// x 132.
			ROHelper.SetPositionZ (background1.transform, minZOrder);

			background2 = Instantiate (background);
			background2.SetActive (true);
			background2.transform.position = new Vector3 (background1.transform.position.x + backgroundwidth, background.transform.position.y, background.transform.position.z);
		

			// The level's own background is hidden, so only the two recycled copies are seen.
			level.gameObject.transform.GetChild (i).gameObject.SetActive (false);
		}

		level.transform.parent = transform;
		level.transform.position = Vector3.zero;
		road = level.road;
		gameObjectTransform = level.gameObjectTransform;

		currentLevel = level;
		road.SetupRoad();

		// Appends the next playlist entry to the right, so two levels are in the scene from the
		// start.
		addLevel ();

		GameDataEditor.GDEChallengeLevelData levelData = PersistentSingleton<POLGameManager>.Instance.FindChallengeLevel (sceneIndex);
		// Reports the stored bestStep for this scene to the endless-mode leaderboard.
		GameCenterManager.ReportScore (levelData.bestStep, POLGameDataCenter.GetLeaderboardID_EndlessMode (sceneIndex));

		isEndlessGameStart = true;

	}

	/// <summary>
	/// Places the next playlist level just right of the rightmost level now in the scene. It does
	/// nothing once every entry has been used.
	/// </summary>
	public void addLevel()
	{
		if ((loadedLevelCount) == endlessModeLevels.Length) {
			return;
		}

		string destLevelFilename = getFixedFilename();

		//get max pos;
		float maxLevelPosX = -100;
		float maxEndPosX = -100;
		POLLevelManager[] levels = FindObjectsOfType<POLLevelManager> ();
		foreach (POLLevelManager level in levels) {
			if (level.gameObject.transform.position.x > maxLevelPosX) {
				maxLevelPosX = level.gameObject.transform.position.x;
				// Local X of the end step's parent inside the rightmost level. Added to that
				// level's X, it gives the end's world X.
				maxEndPosX = level.road.endStep.transform.parent.gameObject.transform.localPosition.x;
			}
		}
		print ("addLevel loading "+destLevelFilename+"maxLevelPosX: "+maxLevelPosX+"maxEndPosX: "+maxEndPosX);
		POLLevelManager addedLevel = (Instantiate(Resources.Load("Levels/" + destLevelFilename)) as GameObject).GetComponent<POLLevelManager>();
		addedLevel.gameObject.SetActive(true);

		int i = addedLevel.gameObject.transform.childCount - 1;
		// Each appended level's own background child is hidden, because the shared copies cover
		// every level.
		addedLevel.gameObject.transform.GetChild (i).gameObject.SetActive (false);

		addedLevel.transform.parent = transform;
		addedLevel.road.SetupRoad ();

		// The new level is shifted so its start step sits 5 units past the previous end. Example:
		// previous level at x 0 with its end at local 80 and the new start at local 2 gives x = 0
		// + 80 − 2 + 5 = 83, so the new start lands at world 85.
		addedLevel.transform.position = new Vector3 (maxLevelPosX + maxEndPosX - addedLevel.road.startStep.transform.parent.gameObject.transform.localPosition.x+5,0f,0f);

		// gameObjectTransform now points at the newest level's container, which CreateArrow,
		// CreateFallStone and RemoveDangers use.
		gameObjectTransform = addedLevel.gameObjectTransform;
	}

	/// <summary>
	/// Destroys the left one of the first two levels found, and does nothing when fewer than two
	/// exist. Unity applies Destroy at the end of the frame, so the addLevel call that follows in
	/// Update still sees this leftmost level, which does not change its rightmost search.
	/// </summary>
	public void removeLevel()
	{
		POLLevelManager[] levels = FindObjectsOfType<POLLevelManager> ();
		if (levels.Length <2) {
			return;
		}
		if (levels [0].gameObject.transform.position.x < levels [1].gameObject.transform.position.x) {
			Destroy (levels [0].gameObject);
		} else {
			Destroy (levels [1].gameObject);
		}
	}

	/// <summary>
	/// Turns a playlist entry into a level file name like getFixedFilename does, but maps sub index
	/// 8 only for roots 0 and 15. It does not advance loadedLevelCount.
	/// </summary>
	public string getRandomFilename()
	{
		int random = UnityEngine.Random.Range (0, endlessModeLevels.Length - 1);
		random = 0;
		print ("endlessModeLevels length:"+endlessModeLevels.Length+",rand:"+random);
		string[] values = endlessModeLevels [random].Split ('_');
		string filename = string.Empty;
		if (int.Parse (values [1]) == 8) {
			if (int.Parse (values [0]) == 0) {
				filename = "level1_endless";
			} else if (int.Parse (values [0]) == 15) {
				filename = "level20_a_dc_endless";
			}
		} else {
			filename = PersistentSingleton<POLGameManager>.Instance.GetLevelFileName (int.Parse (values [0]), int.Parse (values [1]));
		}
		print ("filename:" + filename);
		return filename;
	}

	/// <summary>
	/// Always uses entry 0 through the manager's GetLevelFileName, with no sub-8 mapping and no
	/// counter change.
	/// </summary>
	public string getFirstFilename()
	{
		string[] values = endlessModeLevels [0].Split ('_');
		string filename = PersistentSingleton<POLGameManager>.Instance.GetLevelFileName (int.Parse(values[0]), int.Parse(values[1]));
		return filename;
	}

	/// <summary>
	/// Returns the file for entry loadedLevelCount and advances the counter. Once the list is used
	/// up it returns an empty string without advancing. Sub index 8 maps to a fixed file by root,
	/// so "0_8" gives "level1_endless", and a root with no match gives an empty name. Any other
	/// entry, such as "3_1", goes to GetLevelFileName(3, 1). int.Parse throws on a non-numeric
	/// part.
	/// </summary>
	public string getFixedFilename()
	{
		string filename = string.Empty;
		if (loadedLevelCount < endlessModeLevels.Length) {
			string[] values = endlessModeLevels [loadedLevelCount].Split ('_');
			print ("==================count:"+loadedLevelCount+" 0:"+values[0] + " 1:"+values[1]);
			if (int.Parse (values [1]) == 8) {
				if (int.Parse (values [0]) == 0) {
					filename = "level1_endless";
				} else if (int.Parse (values [0]) == 15) {
					filename = "level20_a_dc_endless";
				} else if (int.Parse (values [0]) == 100) {
					filename = "level25_endless";
				}else if (int.Parse (values [0]) == 112) {
					filename = "level_35_endless";
				}else if (int.Parse (values [0]) == 114) {
					filename = "level_51_endless";
				}else if (int.Parse (values [0]) == 220) {
					filename = "s3_level_60_endless";
				}else if (int.Parse (values [0]) == 300) {
					filename = "s4_level_2_endless";
				}else if (int.Parse (values [0]) == 314) {
					filename = "s4_level_8_endless";
				}else if (int.Parse (values [0]) == 201) {
					filename = "s3_level_55_endless";
				}else if (int.Parse (values [0]) == 219) {
					filename = "s3_BOSS_final_endless";
				}else if (int.Parse (values [0]) == 119) {
					filename = "s2_BOSS_final_endless";
				}else if (int.Parse (values [0]) == 16) {
					filename = "level21_BOSS_final_endless";
				}
			} else {
				filename = PersistentSingleton<POLGameManager>.Instance.GetLevelFileName (int.Parse (values [0]), int.Parse (values [1]));
			}
			// The counter advances even when the mapped name came out empty.
			loadedLevelCount++;
		}
		print ("==================count:"+loadedLevelCount+" filename is :"+filename);
		return filename;
	}

	/// <summary>
	/// Needs road to be set. stepOffet is the player's spawn position minus the start collider's
	/// center. For example, a player at (1, 2) over a center of (1, 1.5) gives (0, 0.5). It also
	/// faces the player right and starts the next-step polling loop.
	/// </summary>
	public void StartSetupScene()
	{
		currentStep = road.startStep;

		Vector3 pos = currentStep.GetComponent<BoxCollider2D> ().bounds.center;

		stepOffet =  player.transform.position - pos;

		player.forwardDir = POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_RIGHT;

		player.UpdateSkeletion();

		player.Appear(0.3f);

		StartCoroutine(IELoopFindNextStep());
	}

	/// <summary>
	/// Returns false while the game is paused or the player is dead.
	/// </summary>
	public bool IsGameObjectShouldKeepWorking()
	{
		if (isGamePaused || player.isDead)
		{
			return false;
		}
		return true;
	}

	public void AttackButtonTapped()
	{
		player.AttackObjectTarget();
	}

	/// <summary>
	/// Moves the player straight to the next step in 0.3 s, with input closed and isJumping set
	/// until the tween completes. currentStep changes at once, before the move ends.
	/// </summary>
	public void GotoNextStep()
	{
		if (isJumping)
		{
			return;
		}
		canProcessingInput = false;
		isJumping = true;
		POLStoneStep nextStep = road.findNextStep(currentStep, player.forwardDir, POLRoad.POLStepCharacterType.Player);
		Vector3 pos = nextStep.GetComponent<BoxCollider2D>().bounds.center;

		pos += stepOffet;

		currentStep = nextStep;
		player.transform.DOMove(pos, 0.3f).OnComplete(() => {
			isJumping = false;
			canProcessingInput = true;
		});
	}

	/// <summary>
	/// Called as a step gives up focus. On the road's end step it either moves to the next endless
	/// level, while currentEndlessLevelCount is below Length − 1, or ends the game, and returns
	/// null. Otherwise it drops the step from the list. If other steps remain, the new front one
	/// gets OnFocus. Only when the list empties does it find, push and return a new step. A step
	/// not in the list still gets OnLostFocus, but the method returns null.
	/// </summary>
	public POLStoneStep PassFocus(POLStoneStep step)
	{

		Debug.Log("passing focus");
		step.OnLostFocus();
		if (step == road.endStep)
		{
			if (PersistentSingleton<POLGameManager>.Instance.isEndlessMode && (currentEndlessLevelCount < endlessModeLevels.Length-1)) {
				GotoNextLevelStartPos ();
			} else {
				GameSuccess ();
			}
			return null;
		}
		if (focusingSteps.Contains(step))
		{
			focusingSteps.Remove(step);
			if (focusingSteps.Count > 0)
			{
				focusingSteps[0].OnFocus();
			}else 
			{
				POLStoneStep next;
				// A direction-change trigger under the step picks the search direction. Without
				// forceDirection it looks opposite to the player's facing, and with it the
				// trigger's own direction is used. The player's facing is not changed here.
				if (step.GetComponentInChildren<POLTriggerChangeDirection>()) {
					POLTriggerChangeDirection triger = step.GetComponentInChildren<POLTriggerChangeDirection>();
					if (!triger.forceDirection) {
						if (player.forwardDir == POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_RIGHT) {
							next = road.findNextStep(step, POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_LEFT, POLRoad.POLStepCharacterType.Player);
						} else {
							next = road.findNextStep(step, POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_RIGHT, POLRoad.POLStepCharacterType.Player);
						}
					} else {
						next = road.findNextStep(step, triger.forwardDirection, POLRoad.POLStepCharacterType.Player);
					}
				} else {
					next = road.findNextStep(step, player.forwardDir, POLRoad.POLStepCharacterType.Player);
				}
				PushStepFocus(next);
				return next;
			}
		}
		return null;
	}

	/// <summary>
	/// Requires at least two levels, since it compares entries 0 and 1. Every level reference
	/// switches to the right-hand level, and then the player is teleported onto its start step.
	/// </summary>
	public void GotoNextLevelStartPos()
	{
		currentEndlessLevelCount++;
		POLStoneStep startStep;
		POLLevelManager[] levels = FindObjectsOfType<POLLevelManager> ();
		if (levels [0].gameObject.transform.position.x > levels [1].gameObject.transform.position.x) {
			startStep = levels [0].road.startStep;
			currentStep = levels [0].road.startStep;
			currentLevel = levels [0];
			road =levels [0].road;
			gameObjectTransform = levels [0].gameObjectTransform;
		} else {
			startStep = levels [1].road.startStep;
			currentStep = levels [1].road.startStep;
			currentLevel = levels [1];
			road = levels [1].road;
			gameObjectTransform = levels [1].gameObjectTransform;
		}

		// Sends "init" to every object under the new level's container. DontRequireReceiver keeps
		// objects without an init method from raising an error.
		gameObjectTransform.BroadcastMessage ("init", SendMessageOptions.DontRequireReceiver);

		StartCoroutine(IETeleportPlayerToStep(startStep));
	}


	/// <summary>
	/// Timeline: 1 s of invincibility, the player hidden and all focus cleared. After 0.2 s
	/// particles appear and CANCEL_INPUT is queued. After another 0.2 s the portal sound plays and
	/// the player and particles tween to the step in 0.6 s. Then the player reappears facing right,
	/// focus is set past the step, the particles stop and the next step is hinted.
	/// </summary>
	public IEnumerator IETeleportPlayerToStep(POLStoneStep step)
	{
		Instance.player.AddInvincibleTime(1.0f);

		Instance.player.Disappear();
		Instance.ClearAllStepFocus();

		yield return new WaitForSeconds(0.2f);

		Transform effect = null;

		if (teleportParticlePrefab != null) {
			effect = Instantiate (teleportParticlePrefab);
			// The queued CANCEL_INPUT makes Update clear any commands pressed during the teleport
			// once input is processed again.
			Instance.AddCommand (POLCommandReceiver.POLCommand.CANCEL_INPUT);
			effect.position = Instance.player.transform.position;

		}

		yield return new WaitForSeconds(0.2f);

		POLAudioManager.PlayInGameEffect(POLAudioManager.Instance.effect_portal);

		Vector3 tarPos = Instance.player.GetStandPositionOn (step);
		Instance.player.transform.DOMove (tarPos, 0.6f);
		if (effect) {
			effect.DOMove (tarPos, 0.6f);
		}

		yield return new WaitForSeconds(0.6f);
		Instance.player.Appear(0.0f);

		Instance.ChangePlayerDirectionTo (POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_RIGHT);

		// Pushing and then passing focus on the start step removes it again and pushes the step
		// after it, so input goes to the first real target.
		Instance.PushStepFocus(step);
		Instance.PassFocus (step);
		if (effect) {
			effect.GetComponent<ParticleSystem> ().emissionRate = 0;
			effect.gameObject.SetActive (false);
		}
		WillEnterStep ();

		isGamePaused = false;

	}
		
	/// <summary>
	/// Focus starts on the step after the start step, not on the start step itself.
	/// </summary>
	public void SetupStepFocus()
	{
		PushStepFocus(road.findNextStep(road.startStep, player.forwardDir, POLRoad.POLStepCharacterType.Player));
	}

	/// <summary>
	/// Does nothing for a step that is not in the focus list.
	/// </summary>
	public void PopStepFocus(POLStoneStep step)
	{
		if (focusingSteps.Contains(step))
		{
			step.OnLostFocus();
			focusingSteps.Remove(step);
		}
	}

	/// <summary>
	/// Every focused step gets OnLostFocus before the list is emptied.
	/// </summary>
	public void ClearAllStepFocus()
	{
		foreach (POLStoneStep step in focusingSteps)
		{
			step.OnLostFocus();
		}
		focusingSteps.Clear();
	}

	/// <summary>
	/// Inserts at index 0 so the newest step receives commands first, since ExcuteCommand only uses
	/// index 0. A null step is logged and ignored.
	/// </summary>
	public void PushStepFocus(POLStoneStep step)
	{
        if (step == null) {
            Debug.Log("Pushing null focus");
            return;
        }

		focusingSteps.Insert(0, step);
		step.OnFocus();
	}

	/// <summary>
	/// Moves a step to the front. If it was already present it gets OnLostFocus and then OnFocus,
	/// and it appears in the list only once.
	/// </summary>
	public void GiveStepFocus(POLStoneStep step)
	{
		if (focusingSteps.Contains(step))
		{
			step.OnLostFocus();
			focusingSteps.Remove(step);
		}
		PushStepFocus(step);
	}

	/// <summary>
	/// Focus stack. Index 0 is the only step that ExcuteCommand passes commands to.
	/// </summary>
	public List<POLStoneStep> focusingSteps = new List<POLStoneStep>();

	// Update is called once per frame
	public bool canProcessingInput = true;
	/// <summary>
	/// Order each frame: Escape to the map, HP drain, one queued command, keyboard buttons, life
	/// bar, music pause, then endless recycling.
	/// </summary>
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape goes to the map only when no popout and no pause layer is showing. Time scale
			// is set back to 1 first, since shock mode slows time.
			if (!POLPopoutController.isShowingPopout && !Instance.uiController.pauseLayer.gameObject.activeSelf)
			{
				Time.timeScale = 1f;
				POLLoadingSceneController.LoadScene("POLMap");
			}
		}

		// HP drops by hpLostPerSecond times frame time. The bar shows HP as a fraction of max, so
		// 30 of 60 shows 0.5.
		player.hpValue -= player.hpLostPerSecond * Time.deltaTime;
		linearProgress.SetProgress(player.hpValue / player.maxHpValue,true);

		if (player.isDead) {
			canProcessingInput = false;
		}

		// At most one command is handled per frame. A CANCEL_INPUT at the front clears the whole
		// queue. In reaction mode the front command goes to the puzzle, and otherwise to the
		// focused step. While canProcessingInput is false, commands wait in the queue.
		if (canProcessingInput && commandReceiver.pendingCommands.Count > 0 && commandReceiver.pendingCommands[0] == POLCommandReceiver.POLCommand.CANCEL_INPUT)
		{
			commandReceiver.pendingCommands.Clear();
		}
		else if (canProcessingInput && isInReactionMode && commandReceiver.pendingCommands.Count > 0 && currentPuzzle != null)
		{
			POLCommandReceiver.POLCommand command = commandReceiver.pendingCommands[0];
			currentPuzzle.EnterInput(command);
			commandReceiver.pendingCommands.RemoveAt(0);
		}
		else if (canProcessingInput && commandReceiver.pendingCommands.Count > 0)
		{
			POLCommandReceiver.POLCommand command = commandReceiver.pendingCommands[0];
			ExcuteCommand(command);
			// Checked again so RemoveAt(0) never runs on an empty list after the command has run.
			if (commandReceiver.pendingCommands.Count > 0)
			{
				commandReceiver.pendingCommands.RemoveAt(0);
			}
		}

		if (!isGamePaused && !isGameFinished)
		{
			gameTime += Time.deltaTime;
			// The A and D keys act as the moon and star buttons, for both press and release.
			if (Input.GetKeyDown(KeyCode.A))
			{
				MoonButtonTapped();
			}
			if (Input.GetKeyDown(KeyCode.D))
			{
				StarButtonTapped();
			}

			if (Input.GetKeyUp(KeyCode.A))
			{
				MoonButtonUp();
			}

			if (Input.GetKeyUp(KeyCode.D))
			{
				StarButtonUp();
			}
		}

		uiController.lifeBar.rate = player.hpValue / player.maxHpValue;

		// Music stays paused while the timer is positive. After that it resumes only if the player
		// is alive and the game is neither finished nor paused. Two wrong inputs, for example,
		// give about 2 s of silence.
		if (musicPauseTimer > 0)
		{
			musicPauseTimer -= Time.deltaTime;
			if (PersistentSingleton<POLGameManager>.Instance.audioManager.audioSource.isPlaying)
			{
				PersistentSingleton<POLGameManager>.Instance.audioManager.audioSource.Pause();
			}
		}else {
			if (PersistentSingleton<POLGameManager>.Instance.audioManager.audioSource.isPlaying == false && (!player.isDead) && (!isGameFinished) && (!isGamePaused)){
				PersistentSingleton<POLGameManager>.Instance.audioManager.audioSource.Play();
			}
		}

		// The camera's left edge is its X minus orthographicSize times the aspect ratio, which is
		// half the view width. When a background copy's right edge falls more than 5 units left of
		// that edge, the copy jumps two widths right, fades in over 1 s and moves to the front
		// depth. At most one copy moves per frame.
		if (PersistentSingleton<POLGameManager>.Instance.isEndlessMode && isEndlessGameStart) {
			
			float firstLevelEndPosX = getFirstMapEndPos ();
			// Example: camera x 50, size 5 and a 16:9 screen give 50 − 5 × 1.78 ≈ 41.1.
			float cameraLeftPosx = camScript.gameObject.transform.position.x - camScript.gameObject.GetComponent<Camera> ().orthographicSize * (Screen.width*1.0f/Screen.height);
			float background1EndPosx = background1.GetComponent<POLBackGround> ().background.transform.position.x+backgroundwidth*0.5f;
			float background2EndPosx = background2.GetComponent<POLBackGround> ().background.transform.position.x+backgroundwidth*0.5f;
			if ((background1EndPosx - cameraLeftPosx) < -5) {
				//change postion
				float rightPosX = background1.transform.position.x + 2 * backgroundwidth;
				background1.transform.position = new Vector3 (rightPosX, background.transform.position.y, background.transform.position.z);
				SpriteRenderer[] sprites = background1.GetComponentsInChildren<SpriteRenderer> ();
				foreach(SpriteRenderer sprite in sprites) {
					// Each sprite's alpha is saved, set to zero and then tweened back, so the
					// moved copy fades in.
					float a = sprite.color.a;
					sprite.color = new Color(sprite.color.r, sprite.color.g,sprite.color.b,0f);
					sprite.DOFade (a, 1f);
				}

				ROHelper.SetPositionZ (background1.transform, maxZOrder);
				ROHelper.SetPositionZ (background2.transform, minZOrder);

			} else if((background2EndPosx - cameraLeftPosx) < -5){
				float rightPosX = background2.transform.position.x + 2 * backgroundwidth;
				background2.transform.position = new Vector3 (rightPosX, background.transform.position.y, background.transform.position.z);
				SpriteRenderer[] sprites = background2.GetComponentsInChildren<SpriteRenderer> ();
				foreach(SpriteRenderer sprite in sprites) {
					float a = sprite.color.a;
					sprite.color = new Color(sprite.color.r, sprite.color.g,sprite.color.b,0f);
					sprite.DOFade (a, 1f);
				}
				ROHelper.SetPositionZ (background2.transform, maxZOrder);
				ROHelper.SetPositionZ (background1.transform, minZOrder);
			}

			// Once the leftmost level's end step is more than 1 unit left of the camera edge, that
			// level is destroyed and the next playlist entry is appended.
			if ((firstLevelEndPosX - cameraLeftPosx) < -1) {
				//add level
				removeLevel ();
				addLevel();
			}
		}
	}

	/// <summary>
	/// World X of the leftmost level's end step: the level's X plus the local X of the end step's
	/// parent, comparing only the first two levels found. A level at 83 with its end at local 70
	/// gives 153.
	/// </summary>
	public float getFirstMapEndPos()
	{
		POLLevelManager[] levels = FindObjectsOfType<POLLevelManager> ();
		float firstLevelEndPosX = 0;
		if (levels.Length == 1) {
			firstLevelEndPosX = levels [0].road.endStep.transform.parent.gameObject.transform.localPosition.x + levels[0].gameObject.transform.position.x;
		} else if (levels [0].gameObject.transform.position.x < levels [1].gameObject.transform.position.x) {
			firstLevelEndPosX = levels [0].road.endStep.transform.parent.gameObject.transform.localPosition.x + levels[0].gameObject.transform.position.x;
		} else {
			firstLevelEndPosX = levels [1].road.endStep.transform.parent.gameObject.transform.localPosition.x + levels[1].gameObject.transform.position.x;

		}
		return firstLevelEndPosX;

	}

	/// <summary>
	/// Each wrong input adds one second to the music pause.
	/// </summary>
	public void ErrorInput()
	{
		musicPauseTimer += 1;
	}

	/// <summary>
	/// Bottles start at 1 and gain 1 for each owned skill, LIGHT1 and LIGHT3. Scene 1, 2 or 3 adds
	/// that number, where the scene is rootIndex divided by the levels per scene (integer
	/// division). Both skills at root 45 with 20 levels per scene gives scene 2, so 1 + 1 + 1 + 2 =
	/// 5.
	/// </summary>
	public void AddLightRate(float r)
	{
		int totalBottle = 1;
		if (PersistentSingleton<POLGameManager>.Instance.GetSkill("LIGHT1").owned)
		{
			totalBottle++;
		}
		if (PersistentSingleton<POLGameManager>.Instance.GetSkill("LIGHT3").owned)
		{
			totalBottle++;
		}

		int sceneIndex = PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().rootIndex / PersistentSingleton<POLGameManager>.Instance.MaxNumberOfLevelsPerScene();
		if (sceneIndex == 1)
		{
			totalBottle += 1;
		} else if (sceneIndex == 2)
		{
			totalBottle += 2;
		} else if (sceneIndex == 3)
		{
			totalBottle += 3;
		}

		PersistentSingleton<POLGameManager>.Instance.playerData.numberOfLightBottle += totalBottle;

		NotificationCenter.DefaultCenter.PostNotification(this, "CoinsNumberChanged");
	}

	/// <summary>
	/// Started by StartSetupScene. It loops for as long as the coroutine runs and rechecks the next
	/// step every 0.1 s.
	/// </summary>
	public IEnumerator IELoopFindNextStep()
	{
		while (true)
		{
			POLStoneStep next = road.findNextStep(currentStep, player.forwardDir, POLRoad.POLStepCharacterType.Player);
			if (!next) {
				if (predictingNextStep != null)
				{
					predictingNextStep = null;
				}
			} else {
				if (predictingNextStep != next)
				{
					predictingNextStep = next;
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Spawns the effect at the player and queues CANCEL_INPUT. The screen wiggle then eases to
	/// 0.08 over 0.1 s, swings to −0.8 with 4 yoyo loops of 0.08 s, settles to 0 over 0.1 s and
	/// turns off, followed by a 0.8 s pause.
	/// </summary>
	public IEnumerator IEShowRoadLightHitPlayerAnimation()
	{
		Instantiate(showRoadLightHitPlayerAnimationPrefab, player.transform.position, Quaternion.identity);

		AddCommand(POLCommandReceiver.POLCommand.CANCEL_INPUT);
		wiggle.enabled = true;
		DOTween.To(() => { return wiggle.Amplitude; }, (float x) => { wiggle.Amplitude = x; }, 0.08f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		DOTween.To(() => { return wiggle.Amplitude; }, (float x) => { wiggle.Amplitude = x; }, -0.8f, 0.08f).SetLoops(4,LoopType.Yoyo);
		yield return new WaitForSeconds(0.3f);
		DOTween.To(() => { return wiggle.Amplitude; }, (float x) => { wiggle.Amplitude = x; }, 0.0f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		wiggle.enabled = false;

		yield return new WaitForSeconds(0.8f);
	}
		
	public void WiggleScreen()
	{
		StartCoroutine (IEWiggleScreen ());
	}

	/// <summary>
	/// Same wiggle timeline as the road-light animation, without the effect or the input cancel.
	/// </summary>
	public IEnumerator IEWiggleScreen()
	{
		wiggle.enabled = true;
		DOTween.To(() => { return wiggle.Amplitude; }, (float x) => { wiggle.Amplitude = x; }, 0.08f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		DOTween.To(() => { return wiggle.Amplitude; }, (float x) => { wiggle.Amplitude = x; }, -0.8f, 0.08f).SetLoops(4,LoopType.Yoyo);
		yield return new WaitForSeconds(0.3f);
		DOTween.To(() => { return wiggle.Amplitude; }, (float x) => { wiggle.Amplitude = x; }, 0.0f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		wiggle.enabled = false;
		yield return new WaitForSeconds(0.8f);
	}


	/// <summary>
	/// Posts the command as a POST_COMMAND notification with the command under "type". The button
	/// handlers use the same channel, and pendingCommands is not touched directly.
	/// </summary>
	public void AddCommand(POLCommandReceiver.POLCommand cm)
	{
		var hash = new Hashtable();
		hash["type"] = cm;
		NotificationCenter.DefaultCenter.PostNotification(this, POLCommandReceiver.POST_COMMAND, hash);
	}

	/// <summary>
	/// Drops the command when input is closed or no step has focus. Only the front focused step
	/// receives it.
	/// </summary>
	public void ExcuteCommand(POLCommandReceiver.POLCommand command)
	{
		if (!canProcessingInput)
		{
			return;
		}
		if (focusingSteps.Count > 0)
		{
			focusingSteps[0].ExcuteCommand(command);
		}
	}

	/// <summary>
	/// Counts the step the first time it is landed on and tells the old step the player left, then
	/// runs the jump coroutine. currentStep changes only when that coroutine ends.
	/// </summary>
	public void MovePlayerOntoStep(POLPlayer p, POLStoneStep step)
	{
		if (!step.isStepped)
		{
			step.isStepped = true;
			stepOnNumberCount += 1;
			changeCurrentStepText ();
		}
		if (currentStep != null)
		{
			currentStep.OnJumpOutOfStep();
		}
		StartCoroutine(IEMovePlayerOntoStep(p, step));
	}

	public void changeCurrentStepText(){
		if (Instance.uiController.currentStepText != null) {
			Instance.uiController.currentStepText.text = "" + stepOnNumberCount;
		}

	}

	/// <summary>
	/// Landing point: the collider center plus the step's customOffset when its x is above −100,
	/// otherwise stepOffet, then lowered by 0.2. Jump height is 0.3, or 0.6 + jumpAdd past
	/// disXToBigJump horizontally, plus yDis − 2 past disYToBigJump vertically. Example: both
	/// thresholds passed, jumpAdd 0 and yDis 3.5 give 0.6 + 1.5 = 2.1.
	/// </summary>
	public IEnumerator IEMovePlayerOntoStep(POLPlayer p, POLStoneStep step)
	{
		canProcessingInput = false;
		step.WillEnterStep();

		Vector3 pos = step.GetComponent<BoxCollider2D>().bounds.center;
		if (step.customOffset.x > -100)
		{
			pos += step.customOffset;
		}else 
		{
			pos += stepOffet;
		}
		pos.y -= 0.2f;

		float xDis = Mathf.Abs(p.transform.position.x - step.transform.position.x);
		float yDis = Mathf.Abs(p.transform.position.y - step.transform.position.y);
		Debug.Log ("step y dis is "+ yDis);
		float minHeight = 0.3f;
		float maxHeight = 0.6f;

		maxHeight += player.jumpAdd;

		float jumpHeight = minHeight;

		if (xDis > p.disXToBigJump)
		{
			jumpHeight = maxHeight;
		}

		if (yDis > p.disYToBigJump)
		{
			float dis = yDis - 2.0f;
			if (dis > 0) {
				jumpHeight += yDis  - 2.0f;
			}
		}

		POLAudioManager.PlayInGameEffect (POLAudioManager.Instance.effect_jump);

		float duration = Mathf.Min(0.15f * jumpHeight, 0.35f);

		// A height still at the minimum plays "jump" over 0.2 s, and anything higher plays
		// "big_jump" over 0.4 s.
		if (jumpHeight <= minHeight)
		{
			duration = 0.2f;
			player.ChangeToState("jump", duration);
		}else {
			duration = 0.4f;
			player.ChangeToState("big_jump", duration);
		}

		Sequence jumpTween = p.transform.DOJump(pos, jumpHeight, 1, duration);
		jumpTween.SetEase(Ease.InOutSine, 1.0f);

		// On a PathMovement step, a second coroutine pulls the player's X toward the moving
		// platform during the jump.
		if (step.GetComponent<PathMovement>())
		{
			StartCoroutine(IEFixPlayerJumpPositionToMovingPlatform(step, duration));
		}

		// At 80% of the jump the player body and the step sprite dip 0.2 and spring back as a
		// landing bounce. The last 20% then finishes the jump.
		yield return new WaitForSeconds(duration * 0.8f);

		List<Transform> objs = new List<Transform>();
		objs.Add(p.bodyRoot.transform);
		objs.Add(step.spriteRenderRoot.transform);

		WaveObjects(objs, 0.2f, 0.2f);

		yield return new WaitForSeconds(duration * 0.2f);

		// Input reopens and currentStep switches only after the whole jump. The step's own
		// OnEnterStep runs before the controller's.
		canProcessingInput = true;
		currentStep = step;

		step.OnEnterStep();
		OnEnterStep();
	}


	/// <summary>
	/// With the Willow filter the amount jumps to 0.3 and rises to 1 over 0.4 s. With any other
	/// filter it jumps to 1 and falls to 0.25.
	/// </summary>
	public void ShowPlayerDamageSceneEffect()
	{
		VintageFast vintage = cam.GetComponent<VintageFast> ();
		if (vintage.Filter == Vintage.InstragramFilter.Willow) {
			vintage.Amount = 0.3f;
			DOTween.To (() => {
				return vintage.Amount;
			}, (float x) => {
				vintage.Amount = x;
			}, 1.0f, 0.4f);
		} else {
			vintage.Amount = 1.0f;
			DOTween.To (() => {
				return vintage.Amount;
			}, (float x) => {
				vintage.Amount = x;
			}, 0.25f, 0.4f);
		}
	}

	/// <summary>
	/// Each frame it moves the player's X by current / dur of the remaining gap to the platform and
	/// leaves Y to the jump tween. With dur 0.4, at 0.2 s the player covers half of that frame's
	/// gap.
	/// </summary>
	public IEnumerator IEFixPlayerJumpPositionToMovingPlatform(POLStoneStep movingPlatform, float dur)
	{
		float current = 0;
		while (current < dur)
		{
			current += Time.deltaTime;
			Vector3 posPlayer = player.transform.position;
			posPlayer.x = (player.transform.position + (movingPlatform.transform.position - player.transform.position) * (current / dur)).x;
			player.transform.position = posPlayer;
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Starts the pulsing hint on the step ahead, and does nothing when there is none.
	/// </summary>
	public void WillEnterStep()
	{
		POLStoneStep next = road.findNextStep(currentStep, player.forwardDir, POLRoad.POLStepCharacterType.Player);
		if (!next)
		{
			return;
		}

		HintObjectToTapped(next);
	}

	/// <summary>
	/// Handles the end step the same way PassFocus does. Otherwise, if the next step has blockings,
	/// the player turns around. On a PathMovement step the player snaps to the landing point and is
	/// parented to the step so it rides along.
	/// </summary>
	public void OnEnterStep()
	{
		if (currentStep == road.endStep)
		{
			if (PersistentSingleton<POLGameManager>.Instance.isEndlessMode && (currentEndlessLevelCount < endlessModeLevels.Length - 1)) {
				GotoNextLevelStartPos ();
			} else {
				GameSuccess ();
			}
			return;
		}
		POLStoneStep next = road.findNextStep(currentStep, player.forwardDir, POLRoad.POLStepCharacterType.Player);

		if (next && next.blocking != null && next.blocking.GetBlockings().Count > 0)
        {
			ChangePlayerDirection();
		}
		if (currentStep.GetComponent<PathMovement>())
        {
			Vector3 pos = currentStep.GetComponent<BoxCollider2D>().bounds.center;
			pos += stepOffet;
			player.transform.position = pos;
			player.transform.parent = currentStep.transform;
		}
	}

	/// <summary>
	/// Same bookkeeping as normal GameSuccess, but after 0.4 s it loads the map directly with a
	/// loading pre-animation name set, instead of playing the end effect.
	/// </summary>
	public void FinalLevelGameSuccess()
	{
		if (isGameFinished)
		{
			return;
		}
		isGamePaused = true;
		isGameFinished = true;
		// The PlayerPrefs key "fin" plus the level name is set to 1.
		string key = "fin" + PersistentSingleton<POLGameManager>.Instance.playingLevelName;
		PlayerPrefs.SetInt(key, 1);
		canProcessingInput = false;
		uiController.gameLayer.gameObject.SetActive(false);

		PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().lastDiePosition = Vector3.zero;

		// The state moves to PENDING_ENTER_MAP_TO_FINISH only from UNLOCKED or LOCKED. Any other
		// state is kept.
		if (PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.UNLOCKED)
			|| PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.LOCKED))
		{
			PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().state = POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.PENDING_ENTER_MAP_TO_FINISH);
		}

		ReportGameScore(true);
		StartCoroutine(IEFinalGameSuccess());

	}

	public IEnumerator IEFinalGameSuccess()
	{
		yield return new WaitForSeconds(0.4f);

		POLLoadingSceneController.loadingScenePreAnimationName = "f";

		POLLoadingSceneController.LoadScene("POLMap");
	}
	/// <summary>
	/// Also turns multi-touch off, and OnFristStart turns it back on. Endless mode shows its own
	/// success layer and saves. A normal level marks itself finished, clears the death spot,
	/// updates its state, reports a finished score, saves and plays the end effect.
	/// </summary>
	public void GameSuccess()
	{
		if (isGameFinished)
		{
			return;
		}
		isGamePaused = true;
		isGameFinished = true;

		Input.multiTouchEnabled = false;

		if (PersistentSingleton<POLGameManager>.Instance.isEndlessMode) {
			uiController.gameSuccessLayer.ShowEndlessGameSuccess();
			canProcessingInput = false;
			uiController.gameLayer.gameObject.SetActive(false);
			GDEDataManager.Save ();
		} else {

			string key = "fin" + PersistentSingleton<POLGameManager>.Instance.playingLevelName;
			PlayerPrefs.SetInt(key, 1);
			canProcessingInput = false;
			uiController.gameLayer.gameObject.SetActive(false);

			PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().lastDiePosition = Vector3.zero;

			if (PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.UNLOCKED)
			|| PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.LOCKED))
			{
				PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().state = POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.PENDING_ENTER_MAP_TO_FINISH);
			}

			ReportGameScore(true);
			GDEDataManager.Save ();

			StartCoroutine(IEGameSuccess());
		}
	}

	/// <summary>
	/// Sets finished but not paused. It sets the level state without checking the current one,
	/// clears the death spot and reports a failed score.
	/// </summary>
	public void GameFailed()
	{
		if (isGameFinished)
		{
			return;
		}
		isGameFinished = true;
		canProcessingInput = false;
		uiController.gameFailedLayer.gameObject.SetActive(false);

		PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().lastDiePosition = Vector3.zero;

		PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().state = POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.PENDING_ENTER_MAP_TO_FINISH);

		ReportGameScore(false);

	}

	/// <summary>
	/// Percent is steps landed over road steps, capped at 1 and truncated, so 17 of 40 gives 42. A
	/// finish always gives 100. The stored percent and stars only ever go up. On failure
	/// continueLosingTimes restarts for a new level and cycles 1, 2, 3, 4, 1, because a value above
	/// 3 resets to 0 before the increment.
	/// </summary>
	public void ReportGameScore(bool fin)
	{
		float percent = (float)stepOnNumberCount / (float)road.steps.Count;
		percent = Mathf.Min(1, percent);
		int result = (int)(percent * 100);
		if (fin)
		{
			result = 100;
		}
		if (PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().percent < result)
		{
			PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().percent = result;
		}

		if (!fin)
		{
			GameDataEditor.GDELevelData level = PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel();
			if (PersistentSingleton<POLGameManager>.Instance.lastLevelRootIndex != level.rootIndex || PersistentSingleton<POLGameManager>.Instance.lastLevelSubIndex != level.subIndex)
			{
				PersistentSingleton<POLGameManager>.Instance.continueLosingTimes = 0;
			}


			if (PersistentSingleton<POLGameManager>.Instance.continueLosingTimes > 3)
			{
				PersistentSingleton<POLGameManager>.Instance.continueLosingTimes = 0;
			}
			PersistentSingleton<POLGameManager>.Instance.continueLosingTimes++;

			PersistentSingleton<POLGameManager>.Instance.lastLevelRootIndex = level.rootIndex;
			PersistentSingleton<POLGameManager>.Instance.lastLevelSubIndex = level.subIndex;
		}

		if (fin)
		{
			int starNum = GetCurrentStarNum();
			// shouldRewardCrystalAfterFinish is set only when a level first reaches 3 stars.
			if (PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().starNum != 3 && starNum == 3)
			{
				uiController.shouldRewardCrystalAfterFinish = true;
			}
			if (PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().starNum < starNum)
			{
				PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().starNum = starNum;
			}

			if (PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().rootIndex == POLGameDataCenter.GetLevelRootIndexToShowEndGame())
			{
				PersistentSingleton<POLGameManager>.Instance.willShowEndGameAnimation = true;
			}
			if (PersistentSingleton<POLGameManager>.Instance.enterChrisLevelIndex == POLGameDataCenter.GetLevelRootIndexToShowChrisEndGame())
			{
				PersistentSingleton<POLGameManager>.Instance.willShowChrisEndGameAnimation = true;
			}
		}
	}

	/// <summary>
	/// One star for beating the time limit, one for being hurt at most once and one for never being
	/// hurt. Level root 0 always returns 3. For example, 30 s against a 35 s limit with one hurt
	/// gives 2.
	/// </summary>
	public int GetCurrentStarNum()
	{
		int starNum = 0;
		if (gameTime < GetLimitedTimeToCompleteWith3Stars())
		{
			starNum++;
		}
		print ("game time is " + gameTime);
		if (player.hurtTimes <= 1)
		{
			starNum++;
		}
		if (player.hurtTimes <= 0)
		{
			starNum++;
		}
		if (PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().rootIndex == 0)
		{
			return 3;
		}
		print("hurts time is " + player.hurtTimes);
		return starNum;
	}

	/// <summary>
	/// The limit is 25 s, or 35 s when the road has more than 25 steps. Listed roots override it,
	/// and root 214 does so only for sub index 1.
	/// </summary>
	public int GetLimitedTimeToCompleteWith3Stars()
	{
		int time = 25;
		if (road.steps.Count > 25)
		{
			time = 35;
		}

		GameDataEditor.GDELevelData level = PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel();
		if (level.rootIndex == 16)
		{
			time = 40;
		} else if (level.rootIndex == 214 && level.subIndex == 1)
		{
			time = 45;
		} else if (level.rootIndex == 119)
		{
			time = 50;
		} else if (level.rootIndex == 219) {
			time = 50;
		} else if (level.rootIndex == 310) {
			time = 60;
		}


		return time;
	}

	/// <summary>
	/// After 0.4 s the player fades over 0.5 s and a pooled end effect appears 1 unit above it. The
	/// effect emits nothing for 0.2 s, then 20 per second for 2 s, and is then deactivated before
	/// the success layer shows.
	/// </summary>
	public IEnumerator IEGameSuccess()
	{
		yield return new WaitForSeconds(0.4f);
		Vector3 endPos = player.transform.position;
		player.DOFade(0.0f, 0.5f);

		POLAudioManager.PlayGameEffect(POLAudioManager.Instance.effect_endDisappear);

		endPos.y += 1.0f;

		Transform endEffect = POLGameObjectPool.Instance.Instantiate(endEffectPrefab, endPos, Quaternion.identity);
		endEffect.GetComponent<ParticleSystem> ().emissionRate = 0;
		yield return new WaitForSeconds(0.2f);
		endEffect.GetComponent<ParticleSystem> ().emissionRate = 20;
		yield return new WaitForSeconds(2.0f);

		endEffect.gameObject.SetActive(false);

		if (PersistentSingleton<POLGameManager>.Instance.isChris)
		{
			uiController.chrisGameSuccessLayer.ShowGameSuccess();
		}else {
			uiController.gameSuccessLayer.ShowGameSuccess();
		}
	}

	/// <summary>
	/// While firstInputEffected is set (not on tvOS), the first press must match the next step's
	/// type. A wrong type shows a hint and sends nothing, and a right type runs OnFristStart, which
	/// clears the flag. tvOS checks tvOSHasGoFirstStep instead. Then the click sound plays and
	/// BUTTON_MOON is posted.
	/// </summary>
	public void MoonButtonTapped()
	{
		if (uiController.energyPanel.firstInputEffected && (!POLGameManager.isRunningOnTVOS))
		{
			POLStoneStep next = road.findNextStep(currentStep, player.forwardDir, POLRoad.POLStepCharacterType.Player);
			if (next.type != POLStoneStep.StepType.TYPE_MOON)
			{
				uiController.HintBecauseTapWrongAtStart();
				return;
			}
			OnFristStart();
		}

		if (POLGameManager.isRunningOnTVOS && !tvOSHasGoFirstStep)
		{
			POLStoneStep next = road.findNextStep(currentStep, player.forwardDir, POLRoad.POLStepCharacterType.Player);
			if (next.type != POLStoneStep.StepType.TYPE_MOON)
			{
				uiController.HintBecauseTapWrongAtStart();
				return;
			}
			tvOSHasGoFirstStep = true;
		}

		ROHelper.PlayClipAtPoint(POLAudioManager.Instance.button1, transform.position);

		var hash = new Hashtable();
		hash["type"] = POLCommandReceiver.POLCommand.BUTTON_MOON;
		NotificationCenter.DefaultCenter.PostNotification(this, POLCommandReceiver.POST_COMMAND, hash);
	}

	/// <summary>
	/// The release is posted without any first-press check.
	/// </summary>
	public void MoonButtonUp()
	{
		var hash = new Hashtable();
		hash["type"] = POLCommandReceiver.POLCommand.BUTTON_UP_MOON;
		NotificationCenter.DefaultCenter.PostNotification(this, POLCommandReceiver.POST_COMMAND, hash);
	}

	/// <summary>
	/// Same as the moon button but checks TYPE_STAR, plays button2 and posts BUTTON_STAR.
	/// </summary>
	public void StarButtonTapped()
	{
		if (uiController.energyPanel.firstInputEffected && (!POLGameManager.isRunningOnTVOS))
		{
			POLStoneStep next = road.findNextStep(currentStep, player.forwardDir, POLRoad.POLStepCharacterType.Player);
			if (next.type != POLStoneStep.StepType.TYPE_STAR)
			{
				uiController.HintBecauseTapWrongAtStart();
				return;
			}
			OnFristStart();
		}
		if (POLGameManager.isRunningOnTVOS && !tvOSHasGoFirstStep)
		{
			POLStoneStep next = road.findNextStep(currentStep, player.forwardDir, POLRoad.POLStepCharacterType.Player);
			if (next.type != POLStoneStep.StepType.TYPE_STAR)
			{
				uiController.HintBecauseTapWrongAtStart();
				return;
			}
			tvOSHasGoFirstStep = true;
		}

		ROHelper.PlayClipAtPoint(POLAudioManager.Instance.button2, transform.position);

		var hash = new Hashtable();
		hash["type"] = POLCommandReceiver.POLCommand.BUTTON_STAR;
		NotificationCenter.DefaultCenter.PostNotification(this, POLCommandReceiver.POST_COMMAND, hash);
	}

	/// <summary>
	/// Turns multi-touch on, stops and hides the start hint, resets gameTime so timing starts at
	/// the first valid press, and clears firstInputEffected so later presses skip the type check.
	/// </summary>
	public void OnFristStart()
	{
		Input.multiTouchEnabled = true;
		if (uiController.startButtonHint.gameObject.activeSelf)
		{
			uiController.startButtonHint.DOKill();
			uiController.startButtonHint.gameObject.SetActive(false);
		}
		gameTime = 0.0f;
		uiController.energyPanel.firstInputEffected = false;
		uiController.energyPanel.PlayButtonTapped();
	}

	public void StarButtonUp()
	{
		var hash = new Hashtable();
		hash["type"] = POLCommandReceiver.POLCommand.BUTTON_UP_STAR;
		NotificationCenter.DefaultCenter.PostNotification(this, POLCommandReceiver.POST_COMMAND, hash);
	}

	/// <summary>
	/// Switches facing. The body's X scale tweens to ±1 over 0.1 s, the camera offset moves to ±3
	/// and the new next step is hinted.
	/// </summary>
	public void ChangePlayerDirection() {
		Debug.Log ("changing player direction");
		if (player.forwardDir == POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_LEFT) {
			player.bodyRoot.transform.DOScaleX (1, 0.1f);
			player.forwardDir = POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_RIGHT;
			camScript.OverallOffset = new Vector2 (3.0f, -1.0f);

		} else {
			player.bodyRoot.transform.DOScaleX (-1, 0.1f);
			player.forwardDir = POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_LEFT;

			camScript.OverallOffset = new Vector2 (-3.0f, -1.0f);
		}
		WillEnterStep ();
	}

	/// <summary>
	/// Sets the given facing with the same flip and camera offset, then hints the next step.
	/// </summary>
	public void ChangePlayerDirectionTo(POLRoad.POLRoadForwardDirection dir)
	{
		Debug.Log ("changing player direction");
		player.forwardDir = dir;
		if (player.forwardDir == POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_RIGHT) {
			player.bodyRoot.transform.DOScaleX (1, 0.1f);
			camScript.OverallOffset = new Vector2 (3.0f, -1.0f);

		} else {
			player.bodyRoot.transform.DOScaleX (-1, 0.1f);
			camScript.OverallOffset = new Vector2 (-3.0f, -1.0f);
		}
		WillEnterStep ();
	}
	/// <summary>
	/// Same as ChangePlayerDirectionTo but does not hint the next step.
	/// </summary>
	public void ChangeRotatePuzzlePlayerDirectionTo(POLRoad.POLRoadForwardDirection dir)
	{

		Debug.Log ("changing rotate player direction");
		player.forwardDir = dir;
		if (player.forwardDir == POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_RIGHT) {
			player.bodyRoot.transform.DOScaleX (1, 0.1f);
			camScript.OverallOffset = new Vector2 (3.0f, -1.0f);

		} else {
			player.bodyRoot.transform.DOScaleX (-1, 0.1f);
			camScript.OverallOffset = new Vector2 (-3.0f, -1.0f);
		}
	}

	/// <summary>
	/// Ignored while already in bullet mode. Otherwise time scale drops to 0.03 and input closes. A
	/// cover at depth 10 in front of the camera fades to 0.6 black, with its center parented to the
	/// bullet so it follows it.
	/// </summary>
	public void EnterShockModeWithBullet(POLMonsterBullet bullet) {
		if (isInBulletMode)
		{
			return;
		}

		isInBulletMode = true;
		Time.timeScale = 0.03f;
		canProcessingInput = false;


		Transform cover = Instantiate(slowCover);
		cover.parent = cam.transform;
		cover.localPosition = new Vector3(0,0,10);
		POLSlowdownCover coverScript = cover.GetComponent<POLSlowdownCover>();
		coverScript.blackLayer.color = new Color(0, 0, 0, 0);
		coverScript.blackLayer.DOFade(0.6f, 0.1f);
		coverScript.transform.localScale = Vector3.one;
		coverScript.center.position = bullet.transform.position;
		coverScript.center.transform.parent = bullet.transform;
        coverScript.bullet = bullet;

		StartCoroutine(IEShockMode(coverScript));
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so 0.099 s at a time scale of 0.03 lasts about 3.3 s of
	/// real time before the cover is dismissed and time scale returns to 1.
	/// </summary>
	public IEnumerator IEShockMode(POLSlowdownCover cover)
	{
		yield return new WaitForSeconds(0.099f);
		if (cover != null)
		{
			cover.Dismiss();
		}
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// Hides the skeleton and marks the player dead while it tweens to the start step over 0.4 s,
	/// which also makes Update close input. After 0.5 s the skeleton shows again and the player is
	/// alive.
	/// </summary>
	public IEnumerator SendPlayerBackToStart()
	{

		player.skeleton.gameObject.SetActive(false);

		POLStoneStep start = road.startStep;
		currentStep = start;
		Vector3 pos = start.GetComponent<BoxCollider2D>().bounds.center;
		player.isDead = true;

		pos += stepOffet;
		player.transform.DOMove(pos, 0.4f);

		yield return new WaitForSeconds(0.5f);
		player.skeleton.gameObject.SetActive(true);
		player.isDead = false;
	}

	/// <summary>
	/// After a 0.01 s interval, every object moves down by dis over waveTime / 2, all at the same
	/// time through Join.
	/// </summary>
	public void MoveObjectsY(List<Transform> objs, float dis, float waveTime) {
		Sequence waveSequence = DOTween.Sequence();
		waveSequence.AppendInterval(0.01f);
		for (int i = 0; i < objs.Count; i++)
		{
			Transform t = objs[i];
			waveSequence.Join(t.DOLocalMoveY(-dis, waveTime/2)).SetRelative();
		}
	}

	/// <summary>
	/// Moves the objects down and then back up. With waveDis 0.2 and waveTime 0.2, the drop takes
	/// 0.1 s and the return another 0.1 s after a short interval.
	/// </summary>
	public void WaveObjects(List<Transform> objs, float waveDis, float waveTime) {
		Sequence waveSequence = DOTween.Sequence();
		waveSequence.AppendInterval(0.01f);
		for (int i = 0; i < objs.Count; i++)
		{
			Transform t = objs[i];
			waveSequence.Join(t.DOLocalMoveY(-waveDis, waveTime/2)).SetRelative();
		}

		waveSequence.AppendInterval(0.01f);
		for (int i = 0; i < objs.Count; i++)
		{
			Transform t = objs[i];
			waveSequence.Join(t.DOLocalMoveY(waveDis, waveTime/2)).SetRelative();
		}
	}

	/// <summary>
	/// Always shakes the camera with the preset named "1".
	/// </summary>
	public void ShakeCamera(int type) {
		ProCamera2DShake shake = cam.GetComponent<ProCamera2DShake> ();
		shake.ShakeUsingPreset ("1");
	}

	/// <summary>
	/// Plays the puzzle light animation, which closes input for about 1.3 s, stops the next step's
	/// hint and routes commands to the puzzle.
	/// </summary>
	public void EnterReactMode(POLReactionPuzzle reactionPuzzle)
	{
		StartCoroutine (IEPuzzleLightAnimation (reactionPuzzle.transform));
		POLStoneStep next = road.findNextStep(currentStep, player.forwardDir, POLRoad.POLStepCharacterType.Player);
		DismissHintObjectToTapped(next);

		currentPuzzle = reactionPuzzle;
		isInReactionMode = true;
	}


	/// <summary>
	/// Restores the next step's hint and leaves reaction mode. currentPuzzle is kept, but Update
	/// only uses it during reaction mode.
	/// </summary>
	public void ExitReactMode(POLReactionPuzzle reactionPuzzle)
	{
		POLStoneStep next = road.findNextStep(currentStep, player.forwardDir, POLRoad.POLStepCharacterType.Player);
		HintObjectToTapped(next);

		isInReactionMode = false;
	}

	/// <summary>
	/// Scales the body to 1 with an elastic ease over 0.2 s, then loops a relative +0.4 yoyo
	/// forever, from 1 to 1.4. DismissHintObjectToTapped kills these tweens.
	/// </summary>
	public void HintObjectToTapped(POLStoneStep step) {
		step.body.transform.DOScale (1.0f, 0.2f).SetEase (Ease.InElastic).OnComplete(()=> {
			step.body.transform.DOScale (0.4f, 0.2f).SetRelative().SetLoops(-1,LoopType.Yoyo);
		});
	}

	public void DismissHintObjectToTapped(POLStoneStep step) {
		step.body.transform.DOKill ();
		step.body.DOKill ();
		step.body.transform.DOScale (1.0f, 0.2f);

	}

	/// <summary>
	/// Uses the level's override prefab if set and parents the arrow to the level container. The
	/// arrow comes from the right unless the player faces left, and it fires after delay through a
	/// sequence callback.
	/// </summary>
	public void CreateArrow(Vector3 pos, float delay)
	{
		Transform prefab = arrowPrefab;
		if (currentLevel.overrideArrow != null)
		{
			prefab = currentLevel.overrideArrow;
		}
		Transform arrow = Instantiate(prefab, pos, Quaternion.identity);
		arrow.parent = gameObjectTransform;
		POLArrow arrowScript = arrow.GetComponent<POLArrow>();
		bool fromRight = true;
		if (player.forwardDir == POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_LEFT)
		{
			fromRight = false;
		}

		arrowScript.fromRight = fromRight;
		arrowScript.startPos = pos;
		arrowScript.startPosTransform.position = arrowScript.startPos;
		arrowScript.Init();

		Sequence fireArrowSeq = DOTween.Sequence();
		fireArrowSeq.AppendInterval(delay);
		fireArrowSeq.AppendCallback(() => {
			arrowScript.Triger();
		});
	}

	/// <summary>
	/// Uses the level's override prefab if set, parents the stone to the level container, turns off
	/// automatic trigger search and starts the fall after delay.
	/// </summary>
	public void CreateFallStone(Vector3 pos, float delay)
	{
		Transform prefab = fallingStonePrefab;
		if (currentLevel.overrideFallstone != null)
		{
			prefab = currentLevel.overrideFallstone;
		}
		Transform fallStone = Instantiate(prefab, pos, Quaternion.identity);
		fallStone.parent = gameObjectTransform;
		POLFallStone fallStoneScript = fallStone.GetComponent<POLFallStone>();
		fallStoneScript.autoFindTriggerStep = false;
		fallStoneScript.StartFall(delay);
	}

	/// <summary>
	/// The step sinks 10 units over 0.5 s. If the player stands on it, input closes, the camera
	/// stops following and the player is parented to the step so it falls with it.
	/// </summary>
	public void DropOnStep(POLStoneStep step) {
		if (currentStep == step) {
			Instance.canProcessingInput = false;
			isJumping = true;
			camScript.FollowHorizontal = false;
			camScript.FollowVertical = false;
			player.transform.parent = step.transform;

			step.transform.DOMove (new Vector2 (0, -10), 0.5f).SetRelative ().SetEase (Ease.InSine);
		} else {
			step.transform.DOMove (new Vector2 (0, -10), 0.5f).SetRelative ().SetEase (Ease.InSine);
		}
	}

	/// <summary>
	/// Stores the current step's position as the level's last death spot. SetupLastDeadPos reads it
	/// on the next load.
	/// </summary>
	public void MarkDeadPosition(POLPlayer player)
	{
		PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().lastDiePosition = currentStep.transform.position;
	}

	/// <summary>
	/// A zero vector means no death spot, and the finish and fail paths clear it. The step within 1
	/// unit is found, the start step is skipped, and the marker is placed at the collider's
	/// horizontal center 0.07 below its top and parented to the step.
	/// </summary>
	public void SetupLastDeadPos()
	{
		Vector3 pos = PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().lastDiePosition;
		if (pos.sqrMagnitude == 0)
		{
			return;
		}

		POLStoneStep step = road.FindStepAt(pos, 1);
		if (step == null || step == road.startStep)
		{
			return;
		}

		BoxCollider2D collider2D = step.GetComponent<BoxCollider2D>();
		Transform effect = Instantiate(lastTimeDeadPrefab, new Vector3(collider2D.bounds.center.x, collider2D.bounds.max.y - 0.07f, 0), Quaternion.identity);
		effect.parent = step.transform;
	}

	/// <summary>
	/// Same wiggle timeline as IEWiggleScreen, but input stays closed for the whole run, about 1.3
	/// s, and reopens at the end.
	/// </summary>
	public IEnumerator IEPuzzleLightAnimation(Transform puzzle)
	{
		canProcessingInput = false;

		Instantiate(showPuzzleLightEffectPrefab, puzzle.position, Quaternion.identity);

		AddCommand(POLCommandReceiver.POLCommand.CANCEL_INPUT);
		wiggle.enabled = true;
		DOTween.To(() => { return wiggle.Amplitude; }, (float x) => { wiggle.Amplitude = x; }, 0.08f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		DOTween.To(() => { return wiggle.Amplitude; }, (float x) => { wiggle.Amplitude = x; }, -0.8f, 0.08f).SetLoops(4,LoopType.Yoyo);
		yield return new WaitForSeconds(0.3f);
		DOTween.To(() => { return wiggle.Amplitude; }, (float x) => { wiggle.Amplitude = x; }, 0.0f, 0.1f);
		yield return new WaitForSeconds(0.1f);
		wiggle.enabled = false;

		yield return new WaitForSeconds(0.8f);
		canProcessingInput = true;
	}

	/// <summary>
	/// Top camera boundary for endless mode, set per scene in LoadEndlessLevel.
	/// </summary>
	private float maxCameraHeight = 0;

	/// <summary>
	/// Pauses the game and cancels queued input while the dialogs show. The completion callback
	/// unpauses and hides the layer.
	/// </summary>
	public void ShowDialog(List<POLSceneDialog_Dialog> dialogs)
	{
		isGamePaused = true;
		AddCommand(POLCommandReceiver.POLCommand.CANCEL_INPUT);
		uiController.ShowDialogLayer();
		uiController.dialogLayer.ShowDialogs(dialogs, null, null, (POLSceneDialog dia) => {
			isGamePaused = false;
			uiController.HideDialogLayer();
		});
	}

	/// <summary>
	/// Collects the direct children of the current level container that carry any of five hazard
	/// components, shuffles them and deactivates the first num. A num of 0 removes none, and a num
	/// above the count removes them all.
	/// </summary>
	public void RemoveDangers(int num)
	{
		List<Transform> deletedTransform = new List<Transform> ();
		for (int i = 0; i< gameObjectTransform.childCount;i++) {
			Transform t = gameObjectTransform.GetChild (i);
			if (t.GetComponent<POLFallstoneTrigger> () != null) {
				deletedTransform.Add (t);
			} else if (t.GetComponent<POLArrowTrigger> () != null) {
				deletedTransform.Add (t);
			} else if (t.GetComponent<POLFallMonsterTrigger> () != null) {
				deletedTransform.Add (t);
			} else if (t.GetComponent<POLCrashingStone> () != null) {
				deletedTransform.Add (t);
			}else if (t.GetComponent<POLStab> () != null) {
				deletedTransform.Add (t);
			}
		}

		deletedTransform.Shuffle ();
		for(int i=0;i<deletedTransform.Count;i++){
			Transform t = deletedTransform[i];
			if (i < num) {
				t.gameObject.SetActive (false);
			}
		}
	}

	void OnDestroy()
	{
	}

}
