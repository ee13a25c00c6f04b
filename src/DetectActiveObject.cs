/*
 * Keeps an object dormant until a trigger whose object is named "ColliderDetectActive" enters it.
 * Awake saves the object's layer, moves the object to layer 31, caches up to ten optional
 * components from the same object and disables each one that exists. OnTriggerEnter2D puts the
 * saved layer back and re-enables the same set. Each cached reference is tested before use, so any
 * of these components may be absent. The cached fields are the only state the two callbacks share,
 * so Awake has to run before the trigger callback.
 */
using UnityEngine;

public class DetectActiveObject : MonoBehaviour
{
    #region Private
    private CorgiController _CorgiController;
    private Animator _Animator;
    private AISimpleWalk _AISimpleWalk;
    private Stompable _Stomable;
    private GiveDamageToPlayer _GiveDamageToPlayer;
    private MyHealth _MyHealth;
    private PathFollowFlip _PathFollowFlip;
    private PlayerBounds _PlayerBounds;
    private PathFollow _PathFollow;
    private EnemyScaleDetection _EnemyScaleDetection;
    /// <summary>
    /// Layer the object had before Awake moved it to layer 31; it is restored on activation.
    /// </summary>
    private int CurLayer;
    #endregion

    #region UnityCallbacks
    void Awake()
    {
        // This must be read before the reassignment below, or activation would restore layer 31
        // instead of the original layer.
        CurLayer = this.gameObject.layer;
        this.gameObject.layer = 31;

        _CorgiController = GetComponent<CorgiController>();
        _Animator = GetComponent<Animator>();
        _AISimpleWalk = GetComponent<AISimpleWalk>();
        _Stomable = GetComponent<Stompable>();
        _GiveDamageToPlayer = GetComponent<GiveDamageToPlayer>();
        _MyHealth = GetComponent<MyHealth>();
        _PathFollowFlip = GetComponent<PathFollowFlip>();
        _PlayerBounds = GetComponent<PlayerBounds>();
        _PathFollow = GetComponent<PathFollow>();
        _EnemyScaleDetection = GetComponent<EnemyScaleDetection>();
        // A missing Unity component compares as false, so an absent one is skipped rather than
        // causing an error.
        if (_CorgiController) { _CorgiController.enabled = false; }
        if (_Animator) { _Animator.enabled = false; }
        if (_AISimpleWalk) { _AISimpleWalk.enabled = false; }
        if (_Stomable) { _Stomable.enabled = false; }
        if (_GiveDamageToPlayer) { _GiveDamageToPlayer.enabled = false; }
        if (_MyHealth) { _MyHealth.enabled = false; }
        if (_PathFollowFlip) { _PathFollowFlip.enabled = false; }
        if (_PlayerBounds) { _PlayerBounds.enabled = false; }
        if (_PathFollow) { _PathFollow.enabled = false; }
        if (_EnemyScaleDetection) { _EnemyScaleDetection.enabled = false; }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // The match is on the exact object name, not tag or layer; any other trigger leaves the
        // object dormant.
        if (other.gameObject.name == "ColliderDetectActive")
        {
            this.gameObject.layer = CurLayer;
            if(_CorgiController) { _CorgiController.enabled = true; }
            if (_Animator) { _Animator.enabled = true; }
            if (_AISimpleWalk) { _AISimpleWalk.enabled = true; }
            if (_Stomable) { _Stomable.enabled = true; }
            if (_GiveDamageToPlayer) { _GiveDamageToPlayer.enabled = true; }
            if (_MyHealth) { _MyHealth.enabled = true; }
            if (_PathFollowFlip) { _PathFollowFlip.enabled = true; }
            if (_PlayerBounds) { _PlayerBounds.enabled = true; }
            if (_PathFollow) { _PathFollow.enabled = true; }
            if (_EnemyScaleDetection) { _EnemyScaleDetection.enabled = true; }
        }
    }
    #endregion
}
