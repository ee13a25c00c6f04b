/*
 * Drives game flow through popups and level scenes: pause, the loading curtain, finishing a level,
 * save-me and game over after a death, the rate and lives popups, the final princess, audio
 * settings and the HUD counters. Level builds a loaded scene with a checkpoint at 5 and a lethal
 * hazard at 10, and Go moves the GameManager's player and runs one frame so triggers fire. Tests
 * read the game state through State and the scene name through Loaded, and use a time scale of 0
 * as the sign that a popup stopped the game. The save and over fields are replaced each time Level
 * runs.
 */
using System.Collections.Generic;
using System.Reflection;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Scene {

	static CharacterBehavior Player () {
		// The player starts at -5, clear of every trigger the tests place, so nothing fires until
		// Go moves it.
		return Obj<CharacterBehavior> (-5, 0, p => p.tag = "Player");
	}

	static GameState State => GameController.Instance.State;

	static string Loaded => Application.loadedLevelName;

	static void Go (float x) {
		// Reads GameManager.Instance.Player, so a player must already exist and have had a frame
		// to wake.
		GameManager.Instance.Player.transform.position = new Vector3 (x, 0, 0);
		Engine.Frame ();
	}

	SaveMePopup save;
	GameOverPopup over;

	// A level scene as loaded: curtain, popups, a checkpoint at 5, a lethal hazard at 10 and the player.
	void Level () {
		Application.LoadLevel ("Map1Level1");
		// Earlier deaths in the same test can leave time stopped, since the popups set the scale
		// to 0.
		Time.timeScale = 1;
		Make<LoadingPopup> ();
		save = Make<SaveMePopup> ();
		over = Make<GameOverPopup> ();
		Make<GameView> ();
		Obj<CheckPoint> (5);
		Obj<GiveDamageToPlayer> (10);
		Player ();
		Engine.Frame ();
	}

	[Fact]
	public void GameView () {
		// A paused game is expected to be back to Playing once a GameView wakes.
		GameController.Instance.Pause ();
		Make<GameView> ();
		Engine.Frame ();
		Assert.Equal (GameState.Playing, State);
	}

	[Fact]
	public void PausePopup () {
		Application.LoadLevel ("Map1Level2");
		var pause = Make<PausePopup> ();
		// Escape opens the popup at scale 0, yet the play button is expected to slide from mid-way
		// at 0.04 s to 0 by 0.54 s, so the slide has to run while game time is stopped.
		Engine.PressKey (KeyCode.Escape);
		Engine.Run (0.04f);
		Assert.True (pause.PopupObj.activeSelf);
		Assert.Equal (0, Time.timeScale);
		Assert.InRange (pause.BtnPlay.transform.localPosition.x, 1, 599);
		Engine.Run (0.5f);
		Assert.Equal (0, pause.BtnPlay.transform.localPosition.x);
		// A second Escape closes it: the popup stays shown for 0.4 s while the parts slide out,
		// then hides and time runs again.
		Engine.PressKey (KeyCode.Escape);
		Engine.Run (0.4f);
		Assert.True (pause.PopupObj.activeSelf);
		Engine.Run (0.2f);
		Assert.False (pause.PopupObj.activeSelf);
		Assert.Equal (1, Time.timeScale);
		// A second Escape while the parts still slide in leaves them at their resting place.
		Engine.PressKey (KeyCode.Escape);
		Engine.Run (0.2f);
		Engine.PressKey (KeyCode.Escape);
		Engine.Run (0.6f);
		Assert.Equal (0, pause.BtnPlay.transform.localPosition.x);
		pause.OnClickedPaused ();
		pause.OnClickedPlay ();
		Engine.Run (0.6f);
		Assert.Equal (1, Time.timeScale);
		// Replay destroys the popup and reloads the same scene; the bool check on a Unity object
		// tests destruction.
		pause.OnClickedReplay ();
		Assert.False (pause);
		Assert.Equal ("Map1Level2", Loaded);
		// A new scene needs its own curtain and popup. Menu goes through the curtain, so Levels is
		// loaded only after 2.6 s, with the scale back at 1.
		Make<LoadingPopup> ();
		pause = Make<PausePopup> ();
		pause.OnClickedPaused ();
		pause.OnClickedMenu ();
		Engine.Run (2.6f);
		Assert.Equal ("Levels", Loaded);
		Assert.Equal (1, Time.timeScale);
	}

	/// <summary>
	/// Loads the selected level, puts a finish at 5, sets 42 points and walks the player into it;
	/// the caller gets the completion popup.
	/// </summary>
	static CompleteLevelPopup Finish () {
		Application.LoadLevel (Map.GetSelectedSceneLevelName ());
		Make<LoadingPopup> ();
		var popup = Make<CompleteLevelPopup> (p => p.TimeAnim = 0.5f);
		Obj<MyFinishLevel> (5);
		Player ();
		Engine.Frame ();
		GameManager.Instance.Points = 42;
		Go (5);
		return popup;
	}

	[Fact]
	public void MyFinishLevel () {
		var popup = Finish ();
		// Finishing is expected to play only the win sound, show the 42 points padded to "0042",
		// stop time, add them as coins and unlock level 2.
		Assert.Equal (new[] { "GameWin" }, MasterAudio.PlayedSounds);
		Assert.True (popup.PopupObj.activeSelf);
		Assert.Equal ("0042", popup.EarnedCoins.text);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (42, GameData.Instance.Coins);
		Assert.True (Map.CurrentMap.IsLevelUnlocked (2));
		popup.NextLevel ();
		Assert.Equal ("Map1Level2", Loaded);
		popup = Finish ();
		popup.ReplayGame ();
		Assert.False (popup);
		Assert.Equal ("Map1Level2", Loaded);
		Finish ().MenuGame ();
		Engine.Run (2.6f);
		Assert.Equal ("Levels", Loaded);
		// With every map unlocked to level 10 and map 4 level 10 selected, Next has no level left
		// and is expected to load Levels instead.
		for (int i = 1; i <= 4; i++) {
			PlayerPrefs.SetInt ("Map" + i + "UnlockedLevel", 10);
		}
		Map.GotoMap (4);
		Map.CurrentMap.GoToLevel (10);
		Finish ().NextLevel ();
		Assert.Equal ("Levels", Loaded);
	}

	[Fact]
	public void FinishPaysOnceAndLivesNeedCoins () {
		Finish ();
		Time.timeScale = 1;
		// Leaving and reentering the finish must not pay the 42 coins twice or unlock a further
		// level.
		Go (0);
		Go (5);
		Assert.Equal (42, GameData.Instance.Coins);
		Assert.Equal (2, Map.CurrentMap.UnlockedLevel);
		// With no lives, TakeOneLife fails and leaves 0; AddLifeByCoin with 42 coins neither adds
		// a life nor spends any.
		GameData.Instance.Lifes = 0;
		Assert.False (GameData.Instance.TakeOneLife ());
		Assert.Equal (0, GameData.Instance.Lifes);
		GameData.Instance.AddLifeByCoin ();
		Assert.Equal (0, GameData.Instance.Lifes);
		Assert.Equal (42, GameData.Instance.Coins);
	}

	[Fact]
	public void SaveMePopup () {
		Level ();
		GameData.Instance.Coins = 100;
		// No checkpoint has been passed, so death is a game over at once, even with 100 coins.
		Go (10);
		Assert.Equal (GameState.GameOver, State);
		Level ();
		// After the checkpoint at 5 the save-me popup appears with its countdown at 5 and time
		// stopped; it still reads 4 after 1.02 s, so the countdown runs while the game is stopped.
		Go (5);
		Go (10);
		Assert.True (save.PopupObj.activeSelf);
		Assert.Equal ("5", save.CountDownText.text);
		Assert.Equal (0, Time.timeScale);
		Engine.Run (1.02f);
		Assert.Equal ("4", save.CountDownText.text);
		// Continuing by coin takes the 100 coins to 0 and is expected to put the player back at
		// the checkpoint (5, 0) with 3 health and time running.
		save.OnClickedContinueCoin ();
		Engine.Run (0.6f);
		var player = GameManager.Instance.Player;
		Assert.Equal (0, GameData.Instance.Coins);
		Assert.Equal (GameState.Playing, State);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (new Vector3 (5, 0, 0), player.transform.position);
		Assert.Equal (3, player.Health);
		// With a reward video loaded the second death can be continued by video; the third death
		// here goes straight to game over, and none of these deaths is expected to have played a
		// sound.
		AdmobManager.Instance.LoadRewardVideo ();
		Go (10);
		save.OnClickedContinueVideo ();
		Engine.Run (0.6f);
		Assert.Equal (GameState.Playing, State);
		Assert.Equal (3, player.Health);
		Go (10);
		Assert.Equal (GameState.GameOver, State);
		Assert.Empty (MasterAudio.PlayedSounds);
		// Skip, or letting the 5-second countdown run out, both end in game over with the GameOver
		// sound last; a coin tap after that must neither revive nor charge.
		foreach (var skip in new[] { true, false }) {
			Level ();
			GameData.Instance.Coins = 100;
			Go (5);
			Go (10);
			if (skip) {
				save.OnClickedSkip ();
			}
			Engine.Run (skip ? 0.2f : 5.2f);
			// A coin tap while the popup fades out is too late to pay.
			save.OnClickedContinueCoin ();
			Engine.Run (0.6f);
			Assert.Equal (GameState.GameOver, State);
			Assert.Equal (100, GameData.Instance.Coins);
			Assert.Equal ("GameOver", MasterAudio.PlayedSounds[^1]);
		}
	}

	[Fact]
	public void GameOverPopup () {
		Level ();
		// Dying without a checkpoint shows the game-over popup at scale 0.
		Go (10);
		Assert.True (over.PopupObj.activeSelf);
		Assert.Equal (0, Time.timeScale);
		over.OnClickedReplay ();
		Assert.False (over);
		Assert.Equal ("Map1Level1", Loaded);
		Level ();
		Go (10);
		// The map 3 button selects map 3 and loads Levels through the curtain after 2.6 s.
		over.OnClickMap3 ();
		Engine.Run (2.6f);
		Assert.Equal (3, Map.CurrentMapIndex);
		Assert.Equal ("Levels", Loaded);
	}

	[Fact]
	public void GetLifesPopup () {
		// The popup starts hidden and the final gate click with no lives opens it. With 150 coins
		// one life can be bought, after which the coin button is off; a loaded video is expected
		// to become usable after about a second and to give a second life.
		var popup = Make<GetLifesPopup> (p => p.PopUpGetLife.SetActive (false));
		GameData.Instance.Lifes = 0;
		GameData.Instance.Coins = 150;
		Make<GateLevelFinal> ().ClickFinalLevelMap ();
		Assert.True (popup.PopUpGetLife.activeSelf);
		Assert.True (popup.BtnCoins.interactable);
		popup.GetLifesFromCoins ();
		Assert.Equal (1, GameData.Instance.Lifes);
		Assert.False (popup.BtnCoins.interactable);
		AdmobManager.Instance.LoadRewardVideo ();
		Engine.Run (1.1f);
		Assert.True (popup.BtnVideo.interactable);
		popup.ViewVideo ();
		Assert.Equal (2, GameData.Instance.Lifes);
		popup.Dismiss ();
		Engine.Run (0.8f);
		Assert.False (popup.PopUpGetLife.activeSelf);
	}

	[Fact]
	public void LoadingPopup () {
		var curtain = Make<LoadingPopup> ();
		Time.timeScale = 0;
		int runs = 0;
		// Worked times: with the scale at 0 the curtain still closes, top at 180 after 0.6 s, and
		// the action runs once between 2.45 s and 2.55 s.
		global::LoadingPopup.Show (() => {
			runs++;
			Application.LoadLevel ("Levels");
		});
		Engine.Run (0.6f);
		Assert.Equal (180, curtain.TopObj.transform.localPosition.y);
		Engine.Run (1.85f);
		Assert.Equal (0, runs);
		Engine.Run (0.1f);
		Assert.Equal (1, runs);
		Time.timeScale = 1;
		// A curtain made in the newly loaded scene starts closed and opens: its top at 545 and
		// hidden after 1.2 s, with the mushroom animator turned on.
		curtain = Make<LoadingPopup> ();
		Assert.True (curtain.TopObj.activeSelf);
		Assert.False (curtain.AnimMushroom.enabled);
		Engine.Run (1.2f);
		Assert.Equal (545, curtain.TopObj.transform.localPosition.y);
		Assert.False (curtain.TopObj.activeSelf);
		Assert.True (curtain.AnimMushroom.enabled);
		Application.LoadLevel ("Home");
		// In the Home scene the action is expected not to run within 3 s, so runs stays at 1.
		global::LoadingPopup.Show (() => runs++);
		Engine.Run (3);
		Assert.Equal (1, runs);
	}

	[Fact]
	public void PopUpRate () {
		// The static flag is reset before each Make so every iteration counts as a fresh launch.
		var login = typeof(PopUpRate).GetField ("_isLoginApp", BindingFlags.NonPublic | BindingFlags.Static);
		List<int> Launches (bool rate) {
			PlayerPrefs.DeleteAll ();
			var shown = new List<int> ();
			for (int i = 1; i <= 15; i++) {
				login.SetValue (null, false);
				var popup = Make<PopUpRate> (p => p.RatePopUp.SetActive (false));
				if (popup.RatePopUp.activeSelf) {
					shown.Add (i);
					if (rate) {
						popup.OnClickedRate ();
					}
				}
			}
			return shown;
		}
		// Without rating, the popup appears on launches 3, 8 and 15 of 15; rating at the first
		// showing on Android stops later ones and opens a store page.
		Assert.Equal (new[] { 3, 8, 15 }, Launches (false));
		Application.platform = RuntimePlatform.Android;
		Assert.Equal (new[] { 3 }, Launches (true));
		Assert.Equal ("https://play.google.com/store/apps/details?id=com.example.game", Application.OpenedURL);
	}

	[Fact]
	public void PrincessDetect () {
		// Loads FinalLevel and walks the player into the princess at 5; both branches use a fresh
		// scene.
		PopUpFinishGame Reach () {
			Application.LoadLevel ("FinalLevel");
			var popup = Make<PopUpFinishGame> (p => p.PopUpFinish.SetActive (false));
			Obj<PrincessDetect> (5);
			Player ();
			Engine.Frame ();
			Go (5);
			return popup;
		}
		var finish = Reach ();
		Assert.True (finish.PopUpFinish.activeSelf);
		Assert.Equal (0, Time.timeScale);
		finish.ClickBtnReplay ();
		Assert.False (finish);
		Assert.Equal ("FinalLevel", Loaded);
		Reach ().ClickBtnHome ();
		Assert.Equal ("Home", Loaded);
	}

	[Fact]
	public void LevelController () {
		Make<LevelController> ();
		Engine.Frame ();
		// First wake with empty prefs: the two settings are expected to sum to 2 with nothing
		// muted. Sound at 0 mutes only the mixer; music at 0 then mutes the playlists too.
		Assert.Equal (2, PlayerPrefs.GetInt ("SoundSettings") + PlayerPrefs.GetInt ("MusicSettings"));
		Assert.False (MasterAudio.MixerMuted || MasterAudio.PlaylistsMuted);
		PlayerPrefs.SetInt ("SoundSettings", 0);
		Make<LevelController> ();
		Engine.Frame ();
		Assert.True (MasterAudio.MixerMuted);
		Assert.False (MasterAudio.PlaylistsMuted);
		PlayerPrefs.SetInt ("MusicSettings", 0);
		Make<LevelController> ();
		Engine.Frame ();
		Assert.True (MasterAudio.PlaylistsMuted);
	}

	[Fact]
	public void HUD () {
		Make<MyGameManager> ();
		var coins = Make<CurrentCoinsUpdater> ();
		var lifes = Make<LifesUpdater> ();
		var pines = Make<PinesUpdater> (p => p.gameObject.AddComponent<Text> ());
		var hearts = Make<HealthPoint> ();
		var player = Player ();
		Engine.Frame ();
		// Expected start values are 0 coins, 5 lives and 5 pines, and after one frame each counter
		// follows the new value; at 1 health the first heart shows and the second hides.
		Assert.Equal ("0", coins.CoinText.text);
		Assert.Equal ("X 5", lifes.LifesText.text);
		Assert.Equal ("x 5", pines.GetComponent<Text> ().text);
		GameData.Instance.Coins = 42;
		GameData.Instance.Lifes = 4;
		MyGameManager.Instance.Pines = 7;
		player.Health = 1;
		Engine.Frame ();
		Assert.Equal ("42", coins.CoinText.text);
		Assert.Equal ("X 4", lifes.LifesText.text);
		Assert.Equal ("x 7", pines.GetComponent<Text> ().text);
		Assert.True (hearts.HealthPointImage1.gameObject.activeSelf);
		Assert.False (hearts.HealthPointImage2.gameObject.activeSelf);
	}
}
