using UnityEngine;

public class POLAudioManager : MonoBehaviour {

	public static POLAudioManager Instance;

	// cleared while the level's title animation plays
	public static bool playingInGameEffects = true;

	public AudioSource audioSource;

	public AudioClip musicOpen;
	public AudioClip musicUI;
	public AudioClip musicGame;
	public AudioClip musicTense;
	public AudioClip musicBoss;
	public AudioClip musicPuzzle;

	public AudioClip button1;
	public AudioClip button2;
	public AudioClip tapSound;
	public AudioClip effect_arrow;
	public AudioClip effect_endDisappear;
	public AudioClip effect_enterLevel;
	public AudioClip effect_fallStone;
	public AudioClip effect_jump;
	public AudioClip effect_portal;
	public AudioClip effect_puzzleMove;
	public AudioClip effect_puzzleRight;
	public AudioClip effect_sceneSelectPopout;
	public AudioClip effect_selectLevel;
	public AudioClip effect_selectScene;
	public AudioClip effect_selectSkill;
	public AudioClip effect_skillUpgrade;
	public AudioClip effect_successPop;

	void Awake() {
		Instance = this;
	}

	// names: UI, GAME, TENSE, BOSS, PUZZLE; the volume stays as the settings set it
	public void ChangeMusicTo(string musicName) {
		AudioClip clip = musicOpen;
		switch (musicName) {
		case "UI": clip = musicUI; break;
		case "GAME": clip = musicGame; break;
		case "TENSE": clip = musicTense; break;
		case "BOSS": clip = musicBoss; break;
		case "PUZZLE": clip = musicPuzzle; break;
		}
		if (audioSource.clip == clip && audioSource.isPlaying) {
			return;
		}
		audioSource.clip = clip;
		audioSource.loop = true;
		audioSource.Play();
	}

	public void StopMusic() {
		audioSource.Pause();
	}

	public void ResumeMusic() {
		audioSource.Play();
	}

	// effects follow AudioListener.volume (the sound setting)
	public static void PlayGameEffect(AudioClip clip) {
		ROHelper.PlayClipAtPoint(clip, Vector3.zero);
	}

	public static void PlayInGameEffect(AudioClip clip, float volume = 1f) {
		if (playingInGameEffects) {
			ROHelper.PlayClipAtPoint(clip, Vector3.zero, volume);
		}
	}
}
