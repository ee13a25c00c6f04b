/*
 * Holds the level's play state in a lazily made singleton and raises GameStateChangedEvent with
 * the new and old state only when a call moves it to a different state. Pause acts only from
 * Playing, and CompleteLevel acts only while Playing, unlocking the next level and adding the
 * level's points to the coins before the state turns Completed.
 */
using UnityEngine;

/// <summary>
/// The state of the level being played. A plain class, so the popups reach it from their Awake.
/// </summary>
public class GameController {

	public delegate void OnGameStateChanged (GameState newState, GameState oldState);
	public event OnGameStateChanged GameStateChangedEvent;

	static GameController _instance;

	public static GameController Instance {
		get {
			if (_instance == null) {
				_instance = new GameController ();
			}
			return _instance;
		}
	}

	GameState _state = GameState.Playing;

	public GameState State {
		get { return _state; }
		private set {
			if (_state == value) {
				return;
			}
			var oldState = _state;
			_state = value;
			if (GameStateChangedEvent != null) {
				GameStateChangedEvent (_state, oldState);
			}
		}
	}

	public void StartGame () {
		GameManager.Instance.Points = 0;
		State = GameState.Playing;
	}

	public void Pause () {
		if (State == GameState.Playing) {
			State = GameState.Paused;
		}
	}

	public void ResumePlay () {
		State = GameState.Playing;
	}

	public void SaveMe () {
		State = GameState.SaveMe;
	}

	public void GameOver () {
		State = GameState.GameOver;
	}

	public void CompleteLevel () {
		if (State != GameState.Playing) {
			return;
		}
		Map.CurrentMap.CompleteCurrentLevel ();
		GameData.Instance.Coins += GameManager.Instance.Points;
		State = GameState.Completed;
	}

	public void Replay () {
		// Unity keeps timeScale across a scene load, so it is reset here before the same scene is
		// reloaded.
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevelName);
	}
}
