using UnityEngine;
using System;
using DG.Tweening;
using UniRx;

/// <summary>
/// Makes the player immortal for a set time while its material tweens toward EndColor. Entering
/// SaveMe ends the effect early.
/// </summary>
public class FlickerPlayer : MonoBehaviour
{
	public Color32 EndColor;
	// Private variables
	private Color32 _StartColor;
	private CharacterBehavior _CharacterBehavior;
	private SpriteRenderer _SpriteRenderer;
	private DG.Tweening.Tweener FlickTweener;
	private IDisposable FlickingTimer;

	void Awake () 
	{
		_CharacterBehavior = GetComponent<CharacterBehavior>();
		_SpriteRenderer = GetComponent<SpriteRenderer>(); 

		// On garde en memoire la couleur de base du personnage
        _StartColor = _SpriteRenderer.color;

		GameController.Instance.GameStateChangedEvent += OnStateChanged;
	}

	void OnStateChanged (GameState newState, GameState oldState)
	{
		if (newState == GameState.SaveMe)
		{
        	FinishImmortal();
		}
	}

	void OnDestroy()
	{
		GameController.Instance.GameStateChangedEvent -= OnStateChanged;
	}

	public void BecomeImmortal(float duration)
	{
		_CharacterBehavior.BehaviorState.IsImmortal = true;

		// A running flicker is kept rather than restarted. SetUpdate(true) keeps it going while
		// timeScale is 0.
		if(FlickTweener == null || !FlickTweener.IsPlaying()) //ne lance pas la tween si elle est deja en cours
        {
			this.FlickTweener = _SpriteRenderer.material.DOColor(EndColor, 0.1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).Play<DG.Tweening.Tweener>();
        }
		// Si on reprend un bonus "flickering" pendant un effet déja en cours
        if (FlickingTimer != null) FlickingTimer.Dispose();

		// A second pickup restarts the full duration: 15 s counts from the new pickup, not what
		// was left.
		FlickingTimer = Observable.Timer( TimeSpan.FromSeconds(duration) )
            .Subscribe(time => {
              	FinishImmortal();
          	});
	}
	private void FinishImmortal()
	{
		// When the player is not immortal nothing happens, so the timer and SaveMe can both end
		// the effect without doubling up.
		if(_CharacterBehavior.BehaviorState.IsImmortal)
		{
			if(FlickTweener != null)
	        {
	            this.FlickTweener.Kill();
				this.FlickTweener = null;
	        }
	        if(FlickingTimer != null)
	        {
				FlickingTimer.Dispose();
				FlickingTimer = null;
	        }
			// On remet la couleur de base au personnage
        	_SpriteRenderer.material.color = _StartColor;

			_CharacterBehavior.BehaviorState.IsImmortal = false;
		}
	}
}
