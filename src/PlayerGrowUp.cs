/*
 * Drives the player's growth stages through CharacterBehaviorState.EventStateCharacterChanged. The
 * stage is kept as 1 to 3 in the static NumberState, so it outlives the scene. Awake resets to
 * stage one unless CompleteLevelPopup.IsClickedNext is set, and then reapplies a carried-over
 * stage. Each transition stores a PowerUp code whose tens digit is the old stage and whose units
 * digit is the new one. It then freezes time for a while and flickers the sprite, keeping the
 * player on layer 31 with collisions against layers 12 and 13 ignored until the flicker ends.
 */
using UnityEngine;
using System;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UniRx;

public class PlayerGrowUp : MonoBehaviour
{
    /// <summary>
    /// Static, so the value survives scene loads; the handler writes it as the enum's integer value
    /// plus one.
    /// </summary>
    public static int NumberState = 1;

    #region Private
    private int PlayerLayer;
    private CharacterBehavior _playerState;
    private Animator _playerAnimator;
    #endregion

    #region UnityCallbacks
    void Awake ()
    {
        PlayerLayer =gameObject.layer;
        // The event is static, so OnDestroy has to unsubscribe, or a destroyed instance would
        // still be called.
        CharacterBehaviorState.EventStateCharacterChanged += OnstateChanged; // souscription changement d'état

        _playerState = GetComponent<CharacterBehavior>();
        _playerAnimator = GetComponent<Animator>();

        // The flag is cleared here, so only the first Awake after it was set keeps the stored
        // stage.
        if (!CompleteLevelPopup.IsClickedNext)
        {
            _playerState.BehaviorState.State = StateCharacter.StateFirst;
            NumberState = 1;
            _playerState.BehaviorState.PowerUp = 1;
        }
        else
        {
            CompleteLevelPopup.IsClickedNext = false;
        }

        // A carried-over stage is reapplied with codes 22 or 33 and no pause or flicker.
        if (NumberState == 2)
        {
            PlayerChangeAnim(22);

            _playerState.BehaviorState.State = StateCharacter.StateSecond;
        }
        else if (NumberState == 3)
        {
            PlayerChangeAnim(33);

            _playerState.BehaviorState.State = StateCharacter.StateThird;
        }
    }

	void OnDestroy()
     {
		CharacterBehaviorState.EventStateCharacterChanged -= OnstateChanged;
     }

    private void OnstateChanged(StateCharacter NewState, StateCharacter OldState)
    {
        // This is updated for every change before any branch runs.
        NumberState = (int)NewState + 1;
        switch (NewState)
        {
            case StateCharacter.StateFirst:

                // During SaveMe, the drop to stage one is applied silently, with no pause or
                // flicker.
                if (GameController.Instance.State == GameState.SaveMe )
                {
                    NumberState = 1;
                    _playerState.BehaviorState.PowerUp = 1;
                }
                else
                {
                    if (OldState == StateCharacter.StateSecond)
                    {
                        StateChangedSecondToOne();
                    }
                    else if (OldState == StateCharacter.StateThird)
                    {
                        StateChangedThirdToOne();
                    }
                }
                break;

            case StateCharacter.StateSecond:
                // Skipped only when PowerUp already holds 22, as Awake sets it for a carried-over
                // stage two.
                if (_playerState.BehaviorState.PowerUp != 22)
                {
                    StateChangedOneToSecond();
                }
                break;

            case StateCharacter.StateThird:
                // Any other old state, such as StateThird itself, plays nothing.
                if (OldState == StateCharacter.StateFirst)
                {
                    if (_playerState.BehaviorState.PowerUp != 33)
                    {
                        StateChangedOneToThird();
                    }
                }
                else if (OldState == StateCharacter.StateSecond)
                {
                    StateChangedSecondToThird();
                }
                break;
        }
    }
    #endregion
    #region Private

    private void StateChangedOneToSecond()
    {
        PlayerChangedState(12, 1.5f, 1.5f);
    }

    private void StateChangedOneToThird()
    {
        PlayerChangedState(13, 1.5f, 1.5f);
    }
    private void StateChangedSecondToOne()
    {
        PlayerChangedState(21, 1.5f, 3f);
    }
    private void StateChangedSecondToThird()
    {
        PlayerChangedState(23, 1.5f, 1.5f);
    }
    private void StateChangedThirdToOne()
    {
        PlayerChangedState(31, 1.5f, 3f);
    }

    /// <summary>
    /// Time.timeScale 0 freezes scaled updates. The animator is therefore moved to unscaled time,
    /// and both the resume timer and the flicker tween run unscaled, or the transition could not
    /// finish while paused.
    /// </summary>
    private void PlayerChangedState(int numberStateAnim,float durationPauseGame,float durationFlicker)
    {
        if (_playerAnimator != null)
        {
            _playerAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
        }

        PlayerChangeAnim(numberStateAnim);
        
        gameObject.layer = 31;
        Physics2D.IgnoreLayerCollision(31, 12, true);
        Physics2D.IgnoreLayerCollision(31, 13, true);
        Time.timeScale = 0f;

        Observable.Timer(TimeSpan.FromSeconds(durationPauseGame), Scheduler.MainThreadIgnoreTimeScale)
         .Subscribe(time => {
             Time.timeScale = 1f;
             if (_playerAnimator != null)
             {
                 _playerAnimator.updateMode = AnimatorUpdateMode.Normal;
             }
         });

        // Whole 0.25 s loops: 1.5 gives 6 loops and 3 gives 12.
        int countFlicker = (int)(durationFlicker / 0.25f);

        // From() starts each loop at gray and tweens back to the material's current color.
        gameObject.GetComponent<Renderer>().material.DOColor(Color.gray, 0.25f)
            .SetEase(Ease.Linear)
            .SetLoops(countFlicker, LoopType.Restart)
            .From()
            .SetUpdate(true)
            .OnComplete(() =>
            {
                // The layer and collisions come back only after every flicker loop ends, which
                // outlasts the pause when durationFlicker is larger.
                Physics2D.IgnoreLayerCollision(31, 13, false);
                Physics2D.IgnoreLayerCollision(31, 12, false);

                gameObject.layer = PlayerLayer;
            });
    }
    private void PlayerChangeAnim(int NumberStateAnim)
    {
        // The animator trigger fires even when PowerUp already holds this code.
        if (_playerState.BehaviorState.PowerUp != NumberStateAnim)
        {
            _playerState.BehaviorState.PowerUp = NumberStateAnim;
        }
        _playerAnimator.SetTrigger("PlayerTriggerState");
    }
    #endregion
}
