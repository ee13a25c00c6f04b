/*
 * Shows the final gate once all maps are over; clicking spends a life to load the final level, or
 * opens the get-lives popup.
 */
using UnityEngine;

public class GateLevelFinal : MonoBehaviour {

	public GameObject GateFinal;

	void Start () {

		GateFinal.SetActive (Map.IsOverAllMap());
	}

	public void ClickFinalLevelMap() {

		if(GameData.Instance.TakeOneLife()) {
			LoadingPopup.Show(() => {
				Time.timeScale = 1f;
				Application.LoadLevel("FinalLevel");
			});
			
		}
		else GetLifesPopup.Show();

	}

}
