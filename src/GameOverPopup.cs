/*
 * Shows the game-over popup when the controller enters GameOver and dismisses it when the state
 * leaves GameOver, subscribing in Awake and unsubscribing in OnDestroy. Show requests an
 * interstitial, freezes time and slides the title, hearts bar and buttons in with UguiUtil.
 * Dismiss slides them back out and fades the background. The replay and map buttons lead back to
 * play or to one of four maps through the loading popup.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GameOverPopup : MonoBehaviour {

	public Image Background;

	public GameObject Title;

	public GameObject HeartsBar;

	public GameObject ReplayBtn;

	public GameObject PopupObj;

	public GameObject BtnMap;

	public GameObject CrossAdObj;

	void Awake() {

		PopupObj.SetActive(GameController.Instance.State == GameState.GameOver);
		GameController.Instance.GameStateChangedEvent += onGameStateChanged;

	}

	void onGameStateChanged(GameState newState, GameState oldState) {

		if (newState == GameState.GameOver) {
			Show();
		}
		else if (oldState == GameState.GameOver) {
			Dismiss();
		}

	}

	void OnDestroy() {

		GameController.Instance.GameStateChangedEvent -= onGameStateChanged;

	}

	public void Show() {

		AdmobManager.Instance.ShowInterstitial ();

		Time.timeScale = 0f;

		PopupObj.SetActive(true);
		Background.color = new Color32(255, 255, 255, 0);
		Background.DOFade (1, 0.5f).SetUpdate (true);
		UguiUtil.moveInGUI (Title, 500, 0, 0.5f);
		UguiUtil.moveInGUI (HeartsBar, -500, 0, 0.5f);
		UguiUtil.moveInGUI (ReplayBtn, 200, 0, 0.5f);
		UguiUtil.moveInGUI (BtnMap, 0, -200, 1f);
		UguiUtil.moveInGUI (CrossAdObj, -200, 0, 0.5f);

	}

	public void Dismiss() {

		HideNativeAd ();

		// The fade runs on unscaled time because the time scale is still 0 here, and only its
		// completion hides the popup and sets time back to 1, so gameplay stays frozen until the
		// popup has gone.
		Background.DOFade (0, 0.7f).SetUpdate (true).OnComplete( () => {
			PopupObj.SetActive(false);
			Time.timeScale = 1f;
		});

		UguiUtil.moveOutGUI (Title, 500, 0, 0.5f);
		UguiUtil.moveOutGUI (HeartsBar, -500, 0, 0.5f);
		UguiUtil.moveOutGUI (ReplayBtn, 200, 0, 0.5f);
		UguiUtil.moveOutGUI (BtnMap, 0, -200, 1f);
		UguiUtil.moveOutGUI (CrossAdObj, -200, 0, 0.5f);

	}

	public void OnClickedReplay() {

		HideNativeAd ();

		GameController.Instance.Replay();
	}

	public void OnClickMap1(){

		GoToMapSelect (1);
	}

	public void OnClickMap2(){
		
		GoToMapSelect (2);
	}

	public void OnClickMap3(){
		
		GoToMapSelect (3);
	}

	public void OnClickMap4(){
		
		GoToMapSelect (4);
	}

	/// <summary>
	/// The four click handlers pass map indexes 1 to 4. The map switch and scene load run inside
	/// the loading popup's callback after its delay, so if no LoadingPopup is alive, nothing
	/// happens.
	/// </summary>
	void GoToMapSelect(int mapIndex){

		HideNativeAd ();

		LoadingPopup.Show (() => {
			
			Time.timeScale = 1f;
			Map.GotoMap (mapIndex);
			Application.LoadLevel ("Levels");

		});

	}

	void HideNativeAd(){
	}

}
