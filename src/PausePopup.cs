/*
 * Shows and hides the pause menu in response to the game controller's state-change event. Its
 * buttons and the Escape key only ask the controller to pause, resume or replay, and the resulting
 * event drives Show or Dismiss. Show freezes game time and animates the panel in on unscaled time,
 * and Dismiss unfreezes time only after its fade-out ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PausePopup : MonoBehaviour
{
	public Image Background;
	public GameObject BtnReplay;
	public GameObject BtnPlay;
	public GameObject BtnMenu;
	public GameObject ToogleSound;
	public GameObject ToogleMusic;
	public GameObject PopupObj;
	public GameObject CrossAdObj;

	void Awake ()
	{
		// Matches the current state, so a scene that is already paused starts with the menu
		// visible.
		PopupObj.SetActive (GameController.Instance.State == GameState.Paused);

		GameController.Instance.GameStateChangedEvent += onGameStateChanged;
	}

	void onGameStateChanged (GameState newState, GameState oldState)
	{
		if (newState == GameState.Paused) {
			Show ();
		} else if (oldState == GameState.Paused) {
			Dismiss ();
		}
	}

	void OnDestroy ()
	{
		GameController.Instance.GameStateChangedEvent -= onGameStateChanged;
	}

	void Show ()
	{
		Time.timeScale = 0;

		PopupObj.SetActive (true);

		Background.color	= new Color32(255,255,255,0);
		// SetUpdate(true) runs the fade on unscaled time; with timeScale at 0, a scaled tween
		// would not advance.
		Background.DOFade(1f, 0.5f).SetUpdate(true);

		UguiUtil.moveInGUI(BtnReplay, 300, 0, 0.5f );
		UguiUtil.moveInGUI(BtnPlay, 600, 0, 0.5f );
		UguiUtil.moveInGUI(BtnMenu, 300, 0, 0.5f );
		UguiUtil.moveInGUI(ToogleSound, -300, 0, 0.5f );
		UguiUtil.moveInGUI(ToogleMusic, -300, 0, 0.5f );

		UguiUtil.moveInGUI (CrossAdObj, 0, 500, 0.5f);
	}

	void Dismiss ()
	{
		HideNativeAd ();
		
		Background.DOFade(0f, 0.5f).SetUpdate(true).OnComplete(() => {
			PopupObj.SetActive (false);

			Time.timeScale = 1;
		});

		UguiUtil.moveOutGUI(BtnReplay, 300, 0, 0.5f );
		UguiUtil.moveOutGUI(BtnPlay, 600, 0, 0.5f );
		UguiUtil.moveOutGUI(BtnMenu, 300, 0, 0.5f );
		UguiUtil.moveOutGUI(ToogleSound, -300, 0, 0.5f );
		UguiUtil.moveOutGUI(ToogleMusic, -300, 0, 0.5f );

		UguiUtil.moveOutGUI (CrossAdObj, 0, 500, 0.5f);
	}

	public void OnClickedPaused ()
	{
		GameController.Instance.Pause ();
	}

	public void OnClickedMenu ()
	{
		HideNativeAd ();
		LoadingPopup.Show (() => {
			// Restores time, which Show froze, before the level-select scene loads.
			Time.timeScale = 1;
			Application.LoadLevel ("Levels");
		});
	}

	void Update ()
	{
		// Update still runs at timeScale 0, so Escape can resume from the paused state.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(GameController.Instance.State == GameState.Paused){
				// the game is currently in pause => back to playing
				GameController.Instance.ResumePlay();

			} else if (GameController.Instance.State == GameState.Playing) {
				// the game is currently playing => show the pause menu
				GameController.Instance.Pause();
			}
		}
	}

	public void OnClickedReplay ()
	{
        GameController.Instance.Replay ();
	}

	public void OnClickedPlay ()
	{
        GameController.Instance.ResumePlay();
	}

	// admob
	void HideNativeAd(){
		AdmobManager.Instance.ShowInterstitial();
	}
}
