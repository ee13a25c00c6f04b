/*
 * Offers a continue when the game enters the SaveMe state, either for 100 coins or by watching a
 * rewarded video, against a five-second countdown that ends in game over. CountDownTimer doubles
 * as the open flag: the continue buttons act only while it is set, and Dismiss disposes and clears
 * it. Every exit goes through Dismiss, whose callback runs after the fade-out and decides between
 * respawn and game over.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;
using UnityEngine.UI;

public class SaveMePopup : MonoBehaviour
{
	const int COUNT_DOWN_DURATION = 5;
	const int SaveMePrice = 100;

	public GameObject PopupObj;
	public Image Background;
	public Image Title;
	public Text CountDownText;
	public GameObject CurrentCoinObj;
	public GameObject Buttons;
	public Button VideoButton;
	public Button CoinButton;

	int CountDownValue;
	System.IDisposable CountDownTimer;

	void Start ()
	{
		PopupObj.SetActive (GameController.Instance.State == GameState.SaveMe);

		GameController.Instance.GameStateChangedEvent += onGameStateChanged;
	}

	void onGameStateChanged (GameState newState, GameState oldState)
	{
		if (newState == GameState.SaveMe) {

			// Skips the popup and goes straight to game over unless a checkpoint was passed and at
			// least one way to pay is available now.
			if(LevelManager.Instance.PassOneCheckPoint()
				&& (GameData.Instance.Coins >= SaveMePrice || AdmobManager.Instance.IsRewardLoaded()))
			{
				Show ();
			} else {
				GameController.Instance.GameOver();
			}
		}
	}

	void OnDestroy ()
	{
		GameController.Instance.GameStateChangedEvent -= onGameStateChanged;
	}

	void Show ()
	{
		// The coin button is enabled only with at least 100 coins; the video button, set after the
		// timer starts, is enabled only with a loaded reward.
		CoinButton.interactable = GameData.Instance.Coins >= SaveMePrice;

		Time.timeScale = 0;

		PopupObj.SetActive (true);

		Background.color	= new Color32(255,255,255,0);
		Background.DOFade(1f, 0.5f).SetUpdate(true);

		UguiUtil.moveInGUI(Title.gameObject, 0, 400, 0.5f );
		UguiUtil.moveInGUI(CountDownText.gameObject, 0, 400, 0.5f );
		UguiUtil.moveInGUI(CurrentCoinObj, 0, 400, 0.5f );
		UguiUtil.moveInGUI(Buttons, 0, -300, 0.5f );

		CountDownValue = COUNT_DOWN_DURATION;
		CountDownText.text = CountDownValue.ToString();

		// MainThreadIgnoreTimeScale keeps the one-second ticks running while timeScale is 0;
		// starting from 5, the fifth tick reaches 0 and ends in game over.
		CountDownTimer = Observable.Interval(System.TimeSpan.FromSeconds(1), Scheduler.MainThreadIgnoreTimeScale).Subscribe(time => {
			CountDownValue--;
			CountDownText.text = CountDownValue.ToString();

			if(CountDownValue <= 0){
				SkipCountDown();
			}
		});

		VideoButton.interactable = AdmobManager.Instance.IsRewardLoaded();
	}

	void Dismiss (System.Action action)
	{
		if (CountDownTimer != null) {
			CountDownTimer.Dispose ();
			CountDownTimer = null;
		}

		Background.DOFade(0f, 0.5f).SetUpdate(true).OnComplete(() => {
			PopupObj.SetActive (false);

			if(action != null) {
				action();
			}
		});

		UguiUtil.moveOutGUI(Title.gameObject, 0, 400, 0.5f );
		UguiUtil.moveOutGUI(CountDownText.gameObject, 0, 400, 0.5f );
		UguiUtil.moveOutGUI(CurrentCoinObj, 0, 400, 0.5f );
		UguiUtil.moveOutGUI(Buttons, 0, -300, 0.5f );
	}

	public void OnClickedContinueVideo ()
	{		
		// No countdown runs once Dismiss has begun, so a tap during its fade does nothing.
		if(CountDownTimer != null && AdmobManager.Instance.IsRewardLoaded()){
			// Stops the countdown while the video plays; the reference stays set until Dismiss
			// runs, and an incomplete video leads to game over.
			CountDownTimer.Dispose();
			
			AdmobManager.Instance.ShowRewardVideo(isCompleted => {
				if(isCompleted) {
					// reward the player
					Dismiss (() => {

						// Unfreezes time, which Show set to 0, before resuming play and
						// respawning.
						Time.timeScale = 1;

						GameController.Instance.ResumePlay();

						LevelManager.Instance.RespawnPlayer();

					});
				} else {
					SkipCountDown();
				}
			});
		}
	}

	public void OnClickedContinueCoin ()
	{
		if (CountDownTimer != null && GameData.Instance.Coins >= SaveMePrice) {
			GameData.Instance.Coins -= SaveMePrice;

			Dismiss (() => {

				Time.timeScale = 1;
				
				GameController.Instance.ResumePlay ();
				
				LevelManager.Instance.RespawnPlayer ();

			});
		}
	}

	void SkipCountDown ()
	{
		Dismiss (() => {
			GameController.Instance.GameOver ();

			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("GameOver");
		});
	}

	public void OnClickedSkip ()
	{
		SkipCountDown ();
	}
}
