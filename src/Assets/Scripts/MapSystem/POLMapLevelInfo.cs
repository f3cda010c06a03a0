using UnityEngine;

public class POLMapLevelInfo {

	public enum MapLevelState {
		LOCKED,
		UNLOCKED,
		FINISHED,
		PENDING_ENTER_MAP_TO_FINISH
	}

	public int rootIndex;
	public int subIndex;

	public POLMapLevelInfo(int rootIndex, int subIndex) {
		this.rootIndex = rootIndex;
		this.subIndex = subIndex;
	}

	public bool SameLevel(GameDataEditor.GDELevelData levelData) {
		return levelData != null && levelData.rootIndex == rootIndex && levelData.subIndex == subIndex;
	}

	// the string saved in GDELevelData.state
	public static string GetLevelStateString(MapLevelState state) {
		return state.ToString();
	}
}
