/*
 * A map level button that shows an unlocked or locked sprite and its level number. A click moves
 * the player indicator to that level and shakes the button, unless the indicator is already moving
 * or the level is the current one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LevelView : MonoBehaviour {

	public int MapIndex;

	public int LevelIndex;
	public Sprite UnlockSprite;

	public Sprite LockedSprite;

	public Text Label;
	public PlayerIndicator Player;

	private Image Background;
	private Map map;

	void Start() {

		map = Map.GetMap (MapIndex);

		Background = GetComponent<Image>();
		Background.sprite = map.IsLevelUnlocked(LevelIndex) ? UnlockSprite : LockedSprite;
		Label.text = LevelIndex.ToString();

	}

	public void OnClickedLevel() {

		if (!Player.isMoving && !map.IsCurrentLevel(LevelIndex)) {

			map.GoToLevel (LevelIndex);
			Player.GotoCurrentLevel ();
			transform.DOShakeScale (1f, .5f, 10, 90f).SetAutoKill (true);

		}

	}

}
