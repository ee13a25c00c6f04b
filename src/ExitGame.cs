/*
 * Quits the application when clicked, but only on Android; elsewhere nothing happens.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour {

	public void OnClickExitGame()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			Application.Quit();
		}
		else
		{

		}
	}
}
