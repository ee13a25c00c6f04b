/*
 * Checks scenery, map and menu scripts: scrolling backgrounds, a background that follows the
 * camera, home clouds, the map selector, the level marker and play button on a map, key and
 * final-gate unlocks, exit and link buttons, and the bool prefs and JSON helpers. Levels builds a
 * small map of three level views and a PlayerIndicator under a shared content transform, and Play
 * checks that starting a level needs a life and goes through the curtain. Map progress is seeded
 * through PlayerPrefs keys of the form MapNUnlockedLevel before the objects wake.
 */
using System;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneryTests : Scene {

	static float Offset (Component c) {
		// The x texture offset of the material, which the scrollers move.
		return c.GetComponent<Renderer> ().material.mainTextureOffset.x;
	}

	[Fact]
	public void BackgroundScroller () {
		var cam = Make<CameraController> (c => c.tag = "MainCamera");
		var player = Make<CharacterBehavior> ();
		var alone = Make<BackgroundScroller> (s => { s.scrollSpeed = 0.1f; s.gameObject.AddComponent<Renderer> (); });
		var follow = Make<BackgroundScroller> (s => { s.scrollSpeed = 0.1f; s.moveType = MoveType.MoveFollowPlayer; s.gameObject.AddComponent<Renderer> (); });
		Engine.Run (0.06f);
		// The free scroller is expected at -0.3 after 0.06 s. The follower's 0.2 equals camera x 2
		// times speed 0.1, and with the player facing left the step to x 3 takes it back to 0.1.
		Assert.Equal (-0.3f, Offset (alone), 4);
		cam.transform.position = new Vector3 (2, 0, 0);
		Engine.Frame ();
		Assert.Equal (0.2f, Offset (follow), 4);
		player.transform.localScale = new Vector3 (-1, 1, 1);
		cam.transform.position = new Vector3 (3, 0, 0);
		Engine.Frame ();
		Assert.Equal (0.1f, Offset (follow), 4);
	}

	[Fact]
	public void CameraBackground () {
		var cam = Make<CameraController> ();
		// The background is expected to take the camera's x and keep its own y of 3.
		var bg = Make<CameraBackground> (b => b.transform.position = new Vector3 (0, 3, 0));
		cam.transform.position = new Vector3 (5, 1, 0);
		Engine.Frame ();
		Assert.Equal (new Vector3 (5, 3, 0), bg.transform.position);
	}

	[Fact]
	public void HomeCloudController () {
		var cloud = Make<HomeCloudController> (c => { c.targetX = 300; c.TimeMove = 1; }).transform;
		var between = Make<HomeCloudController> (c => { c.targetX = 300; c.TimeMove = 1; c._isCloudBetweenScreen = true; }).transform;
		// Worked positions toward 300 over 1 s: both clouds near 150 at 0.52 s; at 1.52 s the
		// plain cloud is still at 150 while the between-screen one is at 0, and it reaches 120 at
		// 2.32 s.
		Engine.Run (0.52f);
		Assert.Equal (150, cloud.localPosition.x, 0);
		Assert.Equal (150, between.localPosition.x, 0);
		Engine.Run (1);
		Assert.Equal (150, cloud.localPosition.x, 0);
		Assert.Equal (0, between.localPosition.x, 0);
		Engine.Run (0.8f);
		Assert.Equal (120, between.localPosition.x, 0);
	}

	[Fact]
	public void MapSelector () {
		// Each map button gets a DOTweenAnimation so that selecting a map can start its tween;
		// index 2 of each array stands for map 3.
		var s = Make<MapSelector> (m => { foreach (var b in new[] { m.Map1Button, m.Map2Button, m.Map3Button, m.Map4Button }) b.AddComponent<DOTweenAnimation> (); });
		Engine.Frame ();
		s.OnSelectMap (3);
		var maps = new[] { s.Map1, s.Map2, s.Map3, s.Map4 };
		var marks = new[] { s.IndicatorMap1, s.IndicatorMap2, s.IndicatorMap3, s.IndicatorMap4 };
		var buttons = new[] { s.Map1Button, s.Map2Button, s.Map3Button, s.Map4Button };
		for (int i = 0; i < 4; i++) {
			Assert.Equal (i == 2, maps[i].activeSelf);
			Assert.Equal (i == 2, marks[i].activeSelf);
			Assert.Equal (i == 2, buttons[i].GetComponent<DOTweenAnimation> ().tween.IsPlaying ());
		}
	}

	// Map 1 with levels 1 to 3 at x 100, 200, 300, level 2 unlocked, and its marker.
	static LevelView[] Levels () {
		// Level 2 is the highest unlocked, so level 3 shows as locked.
		PlayerPrefs.SetInt ("Map1UnlockedLevel", 2);
		var content = new GameObject ("Content").transform;
		var marker = Make<PlayerIndicator> (p => {
			p.MapIndex = 1;
			p.Player.AddComponent<Animator> ();
			p.transform.SetParent (content);
			((RectTransform)p.MyScrollRect.transform).sizeDelta = new Vector2 (100, 100);
			((RectTransform)p.BackgroundImage.transform).sizeDelta = new Vector2 (400, 100);
		});
		var levels = new LevelView[3];
		for (int i = 0; i < 3; i++) {
			levels[i] = Make<LevelView> (v => {
				v.MapIndex = 1;
				v.LevelIndex = i + 1;
				v.Player = marker;
				v.gameObject.AddComponent<Image> ();
				v.transform.SetParent (content);
				v.transform.localPosition = new Vector3 (100 * (i + 1), 0, 0);
			});
		}
		Engine.Frame ();
		return levels;
	}

	[Fact]
	public void LevelView () {
		var levels = Levels ();
		var p = levels[0].Player;
		Assert.Equal ("3", levels[2].Label.text);
		Assert.Same (levels[1].UnlockSprite, levels[1].GetComponent<Image> ().sprite);
		Assert.Same (levels[2].LockedSprite, levels[2].GetComponent<Image> ().sprite);
		// The marker starts over level 1 at (100, 50). Clicking level 3 walks it past level 2 at
		// 0.5 s to level 3 at 1.02 s; at that locked level it shows the lock icon and the scroll
		// rect is near its right end.
		Assert.Equal (new Vector3 (100, 50, 0), p.transform.localPosition);
		levels[2].OnClickedLevel ();
		Engine.Run (0.5f);
		Assert.Equal (new Vector3 (200, 50, 0), p.transform.localPosition);
		Assert.True (p.isMoving);
		Engine.Run (0.52f);
		Assert.Equal (new Vector3 (300, 50, 0), p.transform.localPosition);
		Assert.False (p.isMoving);
		Assert.Same (p.LockIconSprite, p.PlayIconImage.sprite);
		Assert.InRange (p.MyScrollRect.normalizedPosition.x, 0.8f, 0.84f);
	}

	// With no life a click shows the get-lives popup; with one it takes it and loads the scene through the curtain.
	static void Play (Action click, string scene) {
		// A curtain is needed because the scene loads through it after 2.6 s.
		Make<LoadingPopup> ();
		var popup = Make<GetLifesPopup> (g => g.PopUpGetLife.SetActive (false));
		GameData.Instance.Lifes = 0;
		click ();
		Assert.True (popup.PopUpGetLife.activeSelf);
		GameData.Instance.Lifes = 1;
		click ();
		Engine.Run (2.6f);
		Assert.Equal (0, GameData.Instance.Lifes);
		Assert.Equal (scene, Application.loadedLevelName);
	}

	[Fact]
	public void PlayerIndicatorPlay () {
		// The current level is the locked level 3, so Play is expected to leave the 5 lives
		// untouched; after level 2 is selected the play icon shows and Play starts Map1Level2.
		PlayerPrefs.SetInt ("Map1CurrentLevel", 3);
		var levels = Levels ();
		var p = levels[0].Player;
		p.OnClickedPlay ();
		Assert.Equal (5, GameData.Instance.Lifes);
		levels[1].OnClickedLevel ();
		Engine.Run (0.52f);
		Assert.Same (p.PlayIconSprite, p.PlayIconImage.sprite);
		Play (p.OnClickedPlay, "Map1Level2");
	}

	[Fact]
	public void KeyShower () {
		PlayerPrefs.SetInt ("Map2UnlockedLevel", 10);
		// Only the key for map 2, whose unlocked level was set to 10, is expected to show.
		var shown = Make<KeyShower> (k => { k.ShowWhenUnlock = true; k.MapIndex = 2; });
		var hidden = Make<KeyShower> (k => { k.ShowWhenUnlock = true; k.MapIndex = 1; });
		Engine.Frame ();
		Assert.True (shown.gameObject.activeSelf);
		Assert.False (hidden.gameObject.activeSelf);
	}

	[Fact]
	public void GateLevelFinal () {
		// With every map unlocked to level 10 the final gate shows and leads to FinalLevel.
		for (int m = 1; m <= 4; m++) PlayerPrefs.SetInt ("Map" + m + "UnlockedLevel", 10);
		var gate = Make<GateLevelFinal> (g => g.GateFinal.SetActive (false));
		Engine.Frame ();
		Assert.True (gate.GateFinal.activeSelf);
		Play (gate.ClickFinalLevelMap, "FinalLevel");
	}

	[Fact]
	public void ExitGame () {
		var exit = Make<ExitGame> ();
		// Exit is expected to quit only when the platform is Android.
		exit.OnClickExitGame ();
		Assert.False (Application.HasQuit);
		Application.platform = RuntimePlatform.Android;
		exit.OnClickExitGame ();
		Assert.True (Application.HasQuit);
	}

	[Fact]
	public void GotoFanPage () {
		Make<GotoFanPage> ().ClickToFanPage ();
		Assert.StartsWith ("https://www.facebook.com/", Application.OpenedURL);
	}

	[Fact]
	public void PlayerPrefs2 () {
		// Bools are stored as the ints 1 and 0, and a missing key reads as false.
		global::PlayerPrefs2.SetBool ("on", true);
		global::PlayerPrefs2.SetBool ("off", false);
		Assert.Equal (1, PlayerPrefs.GetInt ("on"));
		Assert.Equal (0, PlayerPrefs.GetInt ("off"));
		Assert.True (global::PlayerPrefs2.GetBool ("on"));
		Assert.False (global::PlayerPrefs2.GetBool ("off"));
		Assert.False (global::PlayerPrefs2.GetBool ("missing"));
	}

	[Fact]
	public void JSONParse () {
		// Numbers keep their text form, so 2.5 reads back as "2.5".
		var n = JSON.Parse ("{\"name\": \"cat\", \"lives\": [1, 2.5, true]}");
		Assert.Equal ("cat", n["name"].Value);
		Assert.Equal (3, n["lives"].Count);
		Assert.Equal ("2.5", n["lives"][1].Value);
	}

	[Fact]
	public void JSONParseMalformed () {
		Assert.Throws<FormatException> (() => JSON.Parse ("{\"name\": }"));
	}

	[Theory]
	[InlineData (1, 2, 1)]
	[InlineData (4, 4, 10)]
	public void MapGotoNextLevelAtLastLevel (int map, int nextMap, int nextLevel) {
		// From level 10, map 1 goes on to map 2 level 1, while map 4 is expected to stay at map 4
		// level 10.
		Map.GotoMap (map);
		Map.CurrentMap.GoToLevel (10);
		Map.CurrentMap.GotoNextLevel ();
		Assert.Equal (nextMap, Map.CurrentMapIndex);
		Assert.Equal (nextLevel, Map.CurrentMap.CurrentLevelIndex);
	}
}
