/*
 * Lets the player get lives by paying coins or by watching a reward video. The static Show reaches
 * the popup only after an instance has run Awake. While the popup is open, a coroutine checks
 * every second whether a reward video is loaded and enables the video button to match. Dismiss
 * stops that coroutine and scales the popup away.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using CLog = LazyDuchamp.ColorfulLogs.ColorfulLogs;

public class GetLifesPopup : MonoBehaviour {

	/// <summary>
	/// Set by the most recent Awake; Show does nothing while it is null.
	/// </summary>
	private static GetLifesPopup Instance = null;

	public GameObject PopUpGetLife;

	public Image Background;

	public GameObject Popup;

	public Button BtnCoins;

	public Button BtnVideo;

	void Awake() {
		
		Instance = this;

	}

	public void GetLifesFromCoins () {
		
		GameData.Instance.AddLifeByCoin ();
		// Checked again after the purchase, so the button turns off once coins drop below
		// LifePrice.
		BtnCoins.interactable = (GameData.Instance.Coins >= GameData.LifePrice);

	}

	public void ViewVideo() {

		AdmobManager.Instance.ShowRewardVideo (delegate(bool isCompleted) {
			
			if (isCompleted) {
				// A life is granted only when the callback reports that the video was completed.
				GameData.Instance.AddLifes (1);
			}

		});

	}

	public static void Show() {
		if (Instance != null) {
			Instance.ShowPopUpGetLife();
		}
	}

	public void ShowPopUpGetLife(){

		PopUpGetLife.SetActive (true);

		Background.color = new Color32(255, 255, 255, 0);
		Background.DOFade (1, 1f).SetUpdate (true);

		Popup.transform.localScale = Vector3.zero;
		Popup.transform.DOScale (1f, 1f).SetEase(Ease.OutElastic).SetUpdate (true);

		BtnCoins.interactable = (GameData.Instance.Coins >= GameData.LifePrice);

		BtnVideo.interactable = AdmobManager.Instance.IsRewardLoaded ();

		StartCoroutine (UpdateRewardedButton ());

	}

	IEnumerator UpdateRewardedButton() {

		// Loops until Dismiss calls StopAllCoroutines.
		while (true) {
			yield return new WaitForSeconds (1f);

			BtnVideo.interactable = AdmobManager.Instance.IsRewardLoaded ();
		}

	}

	public void Dismiss() {
		
		StopAllCoroutines ();

		Popup.transform.DOScale (0f, 0.7f).SetEase(Ease.InElastic).SetUpdate (true).OnComplete (() => {

			PopUpGetLife.SetActive (false);

		});;

		Background.DOFade (0, 0.7f).SetUpdate (true);

	}

}
