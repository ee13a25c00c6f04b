/*
 * Shows the finish popup when PrincessDetect raises its static event. Both buttons restore
 * timeScale, which that event froze, before loading a scene.
 */
using UnityEngine;

public class PopUpFinishGame : MonoBehaviour {
	
	public GameObject PopUpFinish;

	void Awake()
	{
		PrincessDetect.EventCollider += ActivePopUp;
	}

	void ActivePopUp()
	{
		PopUpFinish.SetActive (true);
	}

	void OnDestroy()
	{
		PrincessDetect.EventCollider -= ActivePopUp;
	}

	public void ClickBtnHome()
	{
		Time.timeScale = 1;
		Application.LoadLevel ("Home");
	}

	public void ClickBtnReplay()
	{
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevelName);
	}

}
