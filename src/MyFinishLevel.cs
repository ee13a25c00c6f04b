/*
 * When a Player-tagged collider enters this trigger, it completes the level through GameController
 * and plays "GameWin".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MyFinishLevel : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D Colli) 
	{
		if (Colli.gameObject.tag == "Player")
		{
            GameController.Instance.CompleteLevel();
            DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("GameWin");
        }
	}
}
