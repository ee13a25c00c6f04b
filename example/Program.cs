// The host's part: builds one level scene as Unity would load it, wired as the inspector would wire it,
// and plays it on the engine stand-in's frame loop, printing what a player would see.
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

static class Program {

	/// <summary>
	/// Returns the object inactive, placed at (x, y) within its parent or at the root when parent
	/// is null, so callers can add components and set their fields before activation, which is when
	/// Unity runs Awake and OnEnable on them.
	/// </summary>
	static GameObject Make (string name, float x = 0, float y = 0, Transform parent = null) {
		var obj = new GameObject (name);
		obj.SetActive (false);
		obj.transform.SetParent (parent, false);
		obj.transform.localPosition = new Vector3 (x, y, 0);
		return obj;
	}

	static Text MakeText (string name) {
		var obj = Make (name);
		var text = obj.AddComponent<Text> ();
		obj.SetActive (true);
		return text;
	}

	static Image MakeImage (string name) {
		var obj = Make (name);
		var image = obj.AddComponent<Image> ();
		obj.SetActive (true);
		return image;
	}

	static GameObject MakeActive (string name) {
		var obj = Make (name);
		obj.SetActive (true);
		return obj;
	}

	static BoxCollider2D AddBox (GameObject obj, float width, float height, bool isTrigger) {
		var box = obj.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (width, height);
		box.isTrigger = isTrigger;
		return box;
	}

	/// <summary>
	/// How many entries of MasterAudio.PlayedSounds were already printed; PrintSounds prints only
	/// the ones after it and then moves it to the list's end, so each sound appears once.
	/// </summary>
	static int soundsShown;

	static void PrintSounds () {
		foreach (var sound in MasterAudio.PlayedSounds.Skip (soundsShown)) {
			Console.WriteLine ("Sound: " + sound);
		}
		soundsShown = MasterAudio.PlayedSounds.Count;
	}

	static void Main () {
		// With PlayerPrefs at their defaults, map 1 and level 1, this is the name
		// Map.GetSelectedSceneLevelName builds, and GameController.Replay reloads whatever name is
		// loaded.
		Application.LoadLevel ("Map1Level1");
		Console.WriteLine ("Scene: " + Application.loadedLevelName);

		// The game's screens.
		var gameView = Make ("GameView");
		gameView.AddComponent<GameView> ();
		gameView.AddComponent<LevelController> ();
		gameView.SetActive (true);

		// Each popup's fields are wired while its object is inactive and the object is activated
		// last, so the references are in place before its Awake runs.
		var loading = Make ("LoadingPopup");
		var loadingPopup = loading.AddComponent<LoadingPopup> ();
		loadingPopup.TopObj = MakeActive ("Top");
		loadingPopup.BottomObj = MakeActive ("Bottom");
		loadingPopup.AnimMushroom = MakeActive ("Mushroom").AddComponent<Animator> ();
		loading.SetActive (true);

		var pause = Make ("PausePopup");
		var pausePopup = pause.AddComponent<PausePopup> ();
		pausePopup.Background = MakeImage ("PauseBackground");
		pausePopup.BtnReplay = MakeActive ("BtnReplay");
		pausePopup.BtnPlay = MakeActive ("BtnPlay");
		pausePopup.BtnMenu = MakeActive ("BtnMenu");
		pausePopup.ToogleSound = MakeActive ("ToogleSound");
		pausePopup.ToogleMusic = MakeActive ("ToogleMusic");
		pausePopup.PopupObj = MakeActive ("PausePopupObj");
		pausePopup.CrossAdObj = MakeActive ("PauseCrossAd");
		pause.SetActive (true);

		var complete = Make ("CompleteLevelPopup");
		var completePopup = complete.AddComponent<CompleteLevelPopup> ();
		completePopup.PopupObj = MakeActive ("CompletePopupObj");
		completePopup.EarnedCoins = MakeText ("EarnedCoins");
		completePopup.Background = MakeImage ("CompleteBackground");
		completePopup.BtnNextLevel = MakeActive ("BtnNextLevel");
		completePopup.BtnReplay = MakeActive ("BtnReplay");
		completePopup.BtnMenu = MakeActive ("BtnMenu");
		completePopup.BtnShare = MakeActive ("BtnShare");
		completePopup.TimeAnim = 0.5f;
		complete.SetActive (true);

		// The HUD.
		var hud = Make ("HUD");
		var coins = hud.AddComponent<CurrentCoinsUpdater> ();
		coins.CoinText = MakeText ("Coins");
		var lifes = hud.AddComponent<LifesUpdater> ();
		lifes.LifesText = MakeText ("Lifes");
		var hearts = hud.AddComponent<HealthPoint> ();
		hearts.HealthPointImage1 = MakeImage ("Heart1");
		hearts.HealthPointImage2 = MakeImage ("Heart2");
		hearts.HealthPointImage3 = MakeImage ("Heart3");
		hud.SetActive (true);

		// The player.
		var player = Make ("Player", 0, 0);
		player.tag = "Player";
		AddBox (player, 1, 1, false);
		var character = player.AddComponent<CharacterBehavior> ();
		player.AddComponent<CorgiController> ();
		player.AddComponent<Animator> ();
		player.AddComponent<SpriteRenderer> ();
		player.AddComponent<PlayerGrowUp> ();
		player.AddComponent<FlickerPlayer> ().EndColor = new Color32 (255, 255, 255, 80);
		player.SetActive (true);

		// A coin prefab, released by the item box above the player's way.
		var coin = Make ("Coin");
		coin.AddComponent<SpriteRenderer> ();
		coin.AddComponent<PlusCoinAnim> ().CoinValue = 10;
		Engine.MakePrefab (coin);
		coin.SetActive (true);

		var box = Make ("ItemBox", 4, 1.5f);
		box.AddComponent<SpriteRenderer> ().sprite = new Sprite ();
		AddBox (box, 1, 1, false);
		// Centred at y 1.5 - 0.6 = 0.9 and 0.4 high, the trigger covers x 3.5 to 4.5 and y 0.7 to
		// 1.1, just under the solid box at y 1 to 2. The player's 1 by 1 box reaches it when
		// raised to y 0.6, covering y 0.1 to 1.1, and misses it at y 0, where its top is 0.5.
		var boxTrigger = Make ("BoxTrigger", 0, -0.6f, box.transform);
		AddBox (boxTrigger, 1, 0.4f, true);
		var poppable = boxTrigger.AddComponent<PoppableBox> ();
		poppable.ItemContainer = box;
		poppable.ItemPrefab = coin;
		poppable.Breakable = false;
		poppable.DestroyedBlockSprite = new Sprite ();
		// The child was made inactive and stays inactive when its parent is switched on, so each
		// is activated in turn.
		box.SetActive (true);
		boxTrigger.SetActive (true);

		// The 1 by 3 trigger covers x 9.5 to 10.5, which the player's box first reaches when its
		// centre is at x 9.
		var finish = Make ("Finish", 10, 0);
		AddBox (finish, 1, 3, true);
		finish.AddComponent<MyFinishLevel> ();
		finish.SetActive (true);

		Engine.Frame ();
		int heartsShown = new[] { hearts.HealthPointImage1, hearts.HealthPointImage2, hearts.HealthPointImage3 }.Count (h => h.gameObject.activeSelf);
		Console.WriteLine ("HUD: coins " + coins.CoinText.text + ", lives " + lifes.LifesText.text + ", hearts " + heartsShown + ", state " + GameController.Instance.State);

		// Stands in for the input: the player moves right a little each frame, jumping up under the box.
		int points = GameManager.Instance.Points;
		// Runs at most 600 frames and stops as soon as the state leaves Playing, as when the level
		// is completed. At 0.05 a frame from x 0, the player reaches x 9 near frame 180, well
		// inside the cap.
		for (int frame = 0; frame < 600 && GameController.Instance.State == GameState.Playing; frame++) {
			var position = player.transform.position;
			position.x += 0.05f;
			// The player is raised to y 0.6 only while its centre is within 0.5 of the box's x 4,
			// from about x 3.55 to 4.45, roughly frames 71 to 89.
			position.y = Mathf.Abs (position.x - 4) < 0.5f ? 0.6f : 0;
			player.transform.position = position;
			Engine.Frame ();
			PrintSounds ();
			if (GameManager.Instance.Points != points) {
				points = GameManager.Instance.Points;
				Console.WriteLine ("Points: " + points + " at x " + position.x.ToString ("0.00"));
			}
		}

		Engine.Run (1);
		PrintSounds ();
		Console.WriteLine ("Complete popup: shown " + completePopup.PopupObj.activeSelf + ", earned coins " + completePopup.EarnedCoins.text + ", time stopped " + (Time.timeScale == 0));
		// From the defaults, completing map 1 level 1 sets its unlocked level to Clamp(1 + 1, 1,
		// 10) = 2, and GameController.CompleteLevel adds the level's points to the saved coins.
		Console.WriteLine ("Coins now " + coins.CoinText.text + ", level 2 unlocked " + Map.CurrentMap.IsLevelUnlocked (2));

		completePopup.NextLevel ();
		Console.WriteLine ("Next pressed, scene: " + Application.loadedLevelName);
	}
}
