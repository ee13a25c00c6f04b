// Stand-in for Corgi Engine: the level manager, which hands a death to the game (GameController.SaveMe)
// and respawns the player at the last checkpoint.
using System.Linq;
using UnityEngine;

public class LevelManager : MonoBehaviour {

	static LevelManager _instance;

	public static LevelManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<LevelManager> ();
				if (_instance == null) {
					_instance = new GameObject ("LevelManager").AddComponent<LevelManager> ();
				}
			}
			return _instance;
		}
	}

	CheckPoint _currentCheckPoint;

	public void SetCurrentCheckPoint (CheckPoint checkPoint) {
		_currentCheckPoint = checkPoint;
	}

	public bool PassOneCheckPoint () {
		return _currentCheckPoint != null;
	}

	public void KillPlayer () {
		GameController.Instance.SaveMe ();
		GameManager.Instance.Player.BehaviorState.State = StateCharacter.StateFirst;
	}

	public void RespawnPlayer () {
		var player = GameManager.Instance.Player;
		player.transform.position = _currentCheckPoint.transform.position;
		player.Health = player.InitialHealth;
		foreach (var listener in FindObjectsOfType<MonoBehaviour> (true).OfType<IPlayerRespawnListener> ()) {
			listener.onPlayerRespawnInThisCheckpoint (_currentCheckPoint, player);
		}
	}
}
