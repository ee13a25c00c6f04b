/*
 * Shows the level-complete popup when the game controller's state becomes Completed and hides it
 * when the state leaves Completed, staying subscribed from Awake until OnDestroy. Showing requests
 * an interstitial, writes the points, freezes time and animates the background and buttons with
 * tweens that run on unscaled time. The buttons lead to the next level, a replay or the level map,
 * and each path restores the time scale before the scene changes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CompleteLevelPopup : MonoBehaviour {

	public GameObject PopupObj;

	public Text EarnedCoins;

	public Image Background;

	public GameObject BtnNextLevel;

	public GameObject BtnReplay;

	public GameObject BtnMenu;

	public GameObject BtnShare;

	public float TimeAnim;

	/// <summary>
	/// Static, so it survives scene loads; it is set when Next is pressed and never reset here.
	/// </summary>
	public static bool IsClickedNext = false;

	void Awake(){

		PopupObj.SetActive(GameController.Instance.State == GameState.Completed);

		GameController.Instance.GameStateChangedEvent += onGameStateChanged;

	}

	void onGameStateChanged(GameState newState, GameState oldState) {

		if (newState == GameState.Completed) {
			Show ();
		} else if (oldState == GameState.Completed) {
			DeactivePopUpComplete ();
		} 

	}

	void OnDestroy() {
		GameController.Instance.GameStateChangedEvent -= onGameStateChanged;
	}

	void Show(){
		
		AdmobManager.Instance.ShowInterstitial ();
		// The "0000" format pads to four digits, so 42 shows as 0042; larger values are not cut.
		EarnedCoins.text = GameManager.Instance.Points.ToString ("0000");
	
		// Time stays frozen while the popup is open, so the fade and moves below use
		// SetUpdate(true) to run on unscaled time; the button handlers set the scale back to 1.
		Time.timeScale = 0f;

		PopupObj.SetActive(true);
		Background.color = new Color32(255, 255, 255, 0);
		Background.DOFade (1, TimeAnim).SetUpdate(true);

		MoveObject (BtnShare, TimeAnim, new Vector2 (0, -114));
		MoveObject (BtnMenu, TimeAnim, new Vector2 (210, -270));
		MoveObject (BtnReplay, TimeAnim, new Vector2 (-210, -270));
		MoveObject (BtnNextLevel, TimeAnim, new Vector2 (0, -270));

	}

	void DeactivePopUpComplete () {
		PopupObj.SetActive (false); 
	}

	void MoveObject(GameObject Obj, float Duration, Vector2 VtTarget) {
		// Eases with OutCubic to the fixed local target on unscaled time, and auto-kill frees the
		// tween when it ends.
		Obj.transform.DOLocalMove (VtTarget, Duration).SetAutoKill (true).SetUpdate (true).Play ().SetEase (Ease.OutCubic);
	}

	public void NextLevel(){
		
		HideNativeAd ();

		IsClickedNext = true;

		Time.timeScale = 1f;

		// When every map is finished and the current level is the last one, this goes back to the
		// level map instead of advancing past the end.
		if (Map.IsOverAllMap () && Map.CurrentMap.CurrentLevelIndex == Map.LevelCount) {

			Application.LoadLevel("Levels");

		}

		else {

			Map.CurrentMap.GotoNextLevel();
			Application.LoadLevel(Map.GetSelectedSceneLevelName());
				
		} 

	}

	public void ReplayGame() {

		HideNativeAd ();
		GameController.Instance.Replay();

	}

	public void MenuGame(){

		HideNativeAd ();
		MoveToNewScene ("Levels");

	}

	void MoveToNewScene(string NameScene){

		LoadingPopup.Show (() => {
			Time.timeScale = 1f;
			Application.LoadLevel(NameScene);
		});

	}

	void HideNativeAd(){
	}
}
