/*
 * Each Map is a light view over the PlayerPrefs keys of one map index, made anew by every GetMap
 * or CurrentMap call, so an instance holds nothing but its index. The current map index and each
 * map's current and unlocked levels default to 1 when unsaved, and the scene name is built from
 * the current map and level, as in Map2Level7.
 */
using UnityEngine;

/// <summary>
/// The four maps of ten levels each, with their current and unlocked levels kept in PlayerPrefs.
/// </summary>
public class Map {

	const int MapCount = 4;
	public const int LevelCount = 10;

	public static int CurrentMapIndex {
		get { return PlayerPrefs.GetInt ("CurrentMapIndex", 1); }
	}

	public static Map CurrentMap {
		get { return GetMap (CurrentMapIndex); }
	}

	public static void GotoMap (int index) {
		PlayerPrefs.SetInt ("CurrentMapIndex", index);
	}

	public static Map GetMap (int index) {
		return new Map (index);
	}

	/// <summary>
	/// True only when all four maps have level 10 unlocked.
	/// </summary>
	public static bool IsOverAllMap () {
		for (int i = 1; i <= MapCount; i++) {
			if (!GetMap (i).IsUnlockedFinalLevel) {
				return false;
			}
		}
		return true;
	}

	public static string GetSelectedSceneLevelName () {
		return "Map" + CurrentMapIndex + "Level" + CurrentMap.CurrentLevelIndex;
	}

	readonly int index;

	Map (int index) {
		this.index = index;
	}

	public int CurrentLevelIndex {
		get { return PlayerPrefs.GetInt ("Map" + index + "CurrentLevel", 1); }
		private set { PlayerPrefs.SetInt ("Map" + index + "CurrentLevel", value); }
	}

	public int UnlockedLevel {
		get { return PlayerPrefs.GetInt ("Map" + index + "UnlockedLevel", 1); }
		private set { PlayerPrefs.SetInt ("Map" + index + "UnlockedLevel", value); }
	}

	public bool IsUnlockedFinalLevel {
		get { return IsLevelUnlocked (LevelCount); }
	}

	public bool IsLevelUnlocked (int level) {
		return level <= UnlockedLevel;
	}

	public bool IsCurrentLevel (int level) {
		return level == CurrentLevelIndex;
	}

	public bool IsPlayableLevel () {
		return IsLevelUnlocked (CurrentLevelIndex);
	}

	public void GoToLevel (int level) {
		CurrentLevelIndex = level;
	}

	public void GotoNextLevel () {
		// After the final level the next map starts at its first level; the last map stays on its final level.
		if (CurrentLevelIndex < LevelCount) {
			CurrentLevelIndex++;
		} else if (index < MapCount) {
			GotoMap (index + 1);
			GetMap (index + 1).GoToLevel (1);
		}
	}

	public void CompleteCurrentLevel () {
		// Never lowers the unlocked level and never passes 10: completing level 3 with 5 unlocked
		// gives Clamp(4, 5, 10) = 5, and completing level 10 leaves 10.
		UnlockedLevel = Mathf.Clamp (CurrentLevelIndex + 1, UnlockedLevel, LevelCount);
	}
}
