// Stand-in for Corgi Engine: a checkpoint, which becomes the respawn point when the player passes it.
using UnityEngine;

public class CheckPoint : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D collider) {
		if (collider.GetComponent<CharacterBehavior> () == null) {
			return;
		}
		LevelManager.Instance.SetCurrentCheckPoint (this);
		PlayerHitCheckPoint ();
	}

	public virtual void PlayerHitCheckPoint () {
	}
}
