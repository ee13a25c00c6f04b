/*
 * Starts the game through the game controller when this object's Start runs.
 */
using UnityEngine;

public class GameView : MonoBehaviour {

	void Start () {

		GameController.Instance.StartGame();
	}

}
