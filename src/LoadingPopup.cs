/*
 * A loading transition in which top and bottom panels close over the screen, then run an action
 * 2.5 seconds later on unscaled time, usually a scene load. The static ShouldShow flag carries
 * across the load, so the next scene's LoadingPopup starts with the panels closed and slides them
 * open. Show needs a live instance, set in Awake and cleared in OnDestroy; without one it does
 * nothing.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using UniRx;

public class LoadingPopup : MonoBehaviour {

	private static bool ShouldShow;
	static private LoadingPopup Instance;

	public GameObject TopObj;
	public GameObject BottomObj;

	public Animator AnimMushroom;

	void Awake () {

		Instance = this;

		if (ShouldShow) {

			ShouldShow = false;

			SetActivePopupLoading (true);

			AnimMushroom.enabled = false;

			// Zero-duration tweens snap the panels closed at ±180, where the previous scene's
			// closing move ended.
			TopObj.transform.DOLocalMoveY (180, 0).SetUpdate (true).SetAutoKill (true).Play ();
			BottomObj.transform.DOLocalMoveY (-180, 0).SetUpdate (true).SetAutoKill (true).Play ();

			StartCoroutine (DelayOpenPopUp ());

		}

	}

	IEnumerator DelayOpenPopUp () {

		// A short pause before the panels slide out to ±545.
		yield return new WaitForSeconds (0.1f);

		TopObj.transform.DOLocalMoveY (545, 1).SetUpdate (true).SetAutoKill (true).Play ().SetEase (Ease.Linear);
		BottomObj.transform.DOLocalMoveY (-545, 1).SetUpdate (true).SetAutoKill (true).Play ().SetEase (Ease.Linear).OnComplete (() => {

			SetActivePopupLoading (false);

			AnimMushroom.enabled = true;

		});

	}

	void SetActivePopupLoading (bool bol) {

		TopObj.SetActive (bol);
		BottomObj.SetActive (bol);

	}
		
	void OnDestroy() {
		Instance = null;
	}

	public static void Show(Action action) {

		if (Instance != null) {

			ShouldShow = true;
			Instance.StartLoading (action);
		
		}

	}

	void StartLoading(Action action) {

		SetActivePopupLoading (true);

		TopObj.transform.DOLocalMoveY (180, 0.5f).SetUpdate (true).SetAutoKill (true).Play ();
		BottomObj.transform.DOLocalMoveY (-180, 0.5f).SetUpdate (true).SetAutoKill (true).Play ().OnComplete (() => {

			AdmobManager.Instance.ShowInterstitial ();

		});;

		// The timer ignores time scale, so the action still fires while Time.timeScale is 0, as it
		// is under the game-over and complete popups.
		Observable.Timer(TimeSpan.FromSeconds(2.5), Scheduler.MainThreadIgnoreTimeScale).Subscribe(time =>{

			action();

		});

	}

}
