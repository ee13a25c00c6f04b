/*
 * Damages and knocks back a Player-tagged CharacterBehavior that touches this trigger. While the
 * player stays inside, it waits ColliderRate (0.4 s) between hits. If the player is immortal, this
 * object destroys itself through its own MyHealth, when it has one. FixedUpdate tracks this
 * object's own velocity, which is added to the knockback.
 */
using UnityEngine;

public class HealthThorn : MonoBehaviour 
{
    public int DamageToGive = 10;

    #region Private
    private float ColliderRate;
    private float CountTime;
    protected Vector2 _lastPosition;
    protected Vector2 _velocity;
    #endregion
    #region UnityCallbacks
    void Start () 
	{
		ColliderRate = 0.4f;
		CountTime = ColliderRate;
	}
	public virtual void FixedUpdate()
    {
        // Previous position minus current position, so the value points opposite to this object's
        // motion.
        _velocity = (_lastPosition - (Vector2)transform.position) / Time.deltaTime;
        _lastPosition = transform.position;
    }
    void OnTriggerEnter2D(Collider2D other)
	{
	    health(other);
	}
	void OnTriggerStay2D (Collider2D other) 
	{
		// The countdown runs on every stay callback and health resets it. Repeated contact
		// therefore hits about every ColliderRate seconds, while the entry hit does not wait.
		if ((CountTime -= Time.deltaTime) >0) { return; }
		health(other);
	}
   
	void health(Collider2D other)
	{
		CharacterBehavior characterBehavior = other.GetComponent<CharacterBehavior>();

		if (characterBehavior==null) 
		{
			return;
		}
		
		if (other.tag != "Player") { return; }

        if (!characterBehavior.BehaviorState.IsImmortal)
        {
            var _CorgiController = characterBehavior.GetComponent<CorgiController>();

            Vector2 bumpVelocity = _CorgiController.Speed + _velocity;

            // The push opposes the combined velocity: x is |vx|*5 clamped to 10..20 and y is
            // |vy|*2 clamped to 2..5. For example, vx 3 gives -15, and vx 0 gives -10 because
            // Mathf.Sign(0) is 1.
            _CorgiController.SetForce(new Vector2(-1f * Mathf.Sign(bumpVelocity.x) * Mathf.Clamp(Mathf.Abs(bumpVelocity.x) * 5f, 10f, 20f),
                                                            -1f * Mathf.Sign(bumpVelocity.y) * Mathf.Clamp(Mathf.Abs(bumpVelocity.y) * 2, 2f, 5f)));

            characterBehavior.TakeDamage(DamageToGive, gameObject);
        }
        else
        {
            var _MyHealth = GetComponent<MyHealth>();

            if (_MyHealth != null)
            {
                _MyHealth.DestroyObject();
            }
        }

        CountTime = ColliderRate;
	}
    #endregion
}
