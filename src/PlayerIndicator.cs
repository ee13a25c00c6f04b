/*
 * Places a player marker on a level map and walks it, one level at a time, to the map's current
 * level while the scroll view follows it. Level indices are 1-based into the parent's LevelView
 * children. isMoving blocks a second walk and the play button until the last step's tween
 * finishes. The play button then opens the selected level for one life.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PlayerIndicator : MonoBehaviour 
{
	public int MapIndex;
	public Image BGPlayButton;
	public Sprite BgPlayableButton;
	public Sprite BgNonPlayableButton;
	public Image PlayIconImage;
	public Sprite PlayIconSprite;
	public Sprite LockIconSprite;
	public GameObject Player;
	public ScrollRect MyScrollRect;
	public Image BackgroundImage;
	
	Animator playerAnimator;
	LevelView[] Levels;
	[HideInInspector]
	public bool isMoving = false;
	Map map;
	int playerCurrentLevel;

	void Start ()
	{		
		playerAnimator = Player.GetComponent<Animator>();
		playerAnimator.SetBool("isMoving",isMoving);

		map = Map.GetMap (MapIndex);
		playerCurrentLevel = map.CurrentLevelIndex;

		Levels = transform.parent.GetComponentsInChildren<LevelView> ();
		transform.localPosition = Levels [playerCurrentLevel - 1].transform.localPosition + new Vector3(0,50f,0);

		updateIconButton ();

		updateScrollView (false);
	}

	void updateIconButton ()
	{
		BGPlayButton.sprite = map.IsPlayableLevel () ? BgPlayableButton : BgNonPlayableButton;
		BGPlayButton.SetNativeSize ();

		PlayIconImage.sprite = map.IsPlayableLevel () ? PlayIconSprite : LockIconSprite;
		PlayIconImage.SetNativeSize ();
	}

	public void GotoCurrentLevel()
	{
		if(!isMoving && !map.IsCurrentLevel(playerCurrentLevel))
		{
			int i = 0;
			isMoving = true;

			BGPlayButton.gameObject.transform.DOScaleY(0f, 0.2f).SetAutoKill(true);

			playerAnimator.SetBool("isMoving",isMoving);

			Tweener t = null;
			// Queues one 0.5s tween per level step, each delayed i*0.5s so they run back to back.
			// For example, going from level 2 to level 5 starts tweens at 0, 0.5 and 1.0s and
			// finishes at 1.5s.
			while (playerCurrentLevel != map.CurrentLevelIndex)
			{
				Vector3 rotation = Player.transform.rotation.eulerAngles;
				if(playerCurrentLevel > map.CurrentLevelIndex)
				{
					playerCurrentLevel --;

					// A yaw of 180 turns the player toward lower levels, and 0 turns it toward
					// higher ones.
					rotation.y = 180f;
				} 
				else if(playerCurrentLevel < map.CurrentLevelIndex)
				{
					playerCurrentLevel ++;
					rotation.y = 0;			
				}
				Player.transform.rotation = Quaternion.Euler(rotation);
				t = transform.DOLocalMove(	Levels [playerCurrentLevel - 1].transform.localPosition + new Vector3(0,50f,0), 
				                          	0.5f, true).
									SetDelay(i*0.5f).
									SetEase(Ease.Linear);
				i++;				
			}
			// Only the last tween carries OnComplete, so clearing isMoving, restoring the button
			// and refreshing its icon all wait for the whole walk.
			if(t != null)
			t.OnComplete(() =>{

				isMoving = false;
				
				BGPlayButton.gameObject.transform.DOScaleY(1f, 0.2f).SetAutoKill(true);
				playerAnimator.SetBool("isMoving",isMoving);

				updateIconButton ();					
			});
		}
		
	}

	public void OnClickedPlay ()
	{
		if(isMoving || map.UnlockedLevel < playerCurrentLevel) return;
		
		if (GameData.Instance.TakeOneLife ()) {

			LoadingPopup.Show (() => {
				Application.LoadLevel (Map.GetSelectedSceneLevelName ());
			});
		} else {
			GetLifesPopup.Show();
		}
	}

	void Update ()
	{
		if (isMoving) {
			
			updateScrollView(true);
		}
	}

	void updateScrollView (bool isLerp)
	{
		float cWidth = ((RectTransform)BackgroundImage.transform).rect.width;
		float sWidth = ((RectTransform)MyScrollRect.transform).rect.width;
		// Clamps the marker's x so the viewport never scrolls past the background, then maps it to
		// 0..1. For example, with a background of 2000, a viewport of 800 and the marker at 1000,
		// the result is (1000-400)/1200 = 0.5.
		float res = Mathf.Clamp (((RectTransform)transform).anchoredPosition.x, sWidth / 2, cWidth - sWidth / 2) - sWidth / 2;
		Vector2 target = new Vector2 (res / (cWidth - sWidth), 0);
		MyScrollRect.normalizedPosition = isLerp ? Vector2.Lerp (MyScrollRect.normalizedPosition, target, 0.5f) : target;
	}
}
