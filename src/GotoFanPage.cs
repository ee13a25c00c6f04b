/*
 * Opens a fixed web page in the system browser when the button is clicked.
 */
using UnityEngine;

public class GotoFanPage : MonoBehaviour {

	public void ClickToFanPage() {
		Application.OpenURL ("https://www.facebook.com/example.games.page/");
	}
}
