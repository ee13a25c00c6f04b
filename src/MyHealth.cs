using UnityEngine;

public class MyHealth : MonoBehaviour {

	public void DestroyObject () {
		// Deactivated rather than destroyed, so respawn listeners can bring the enemy back.
		gameObject.SetActive (false);
	}
}
