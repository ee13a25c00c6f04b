// Stand-in for Corgi Engine: a projectile, which tells what it hits apart from its owner.
using UnityEngine;

public class Projectile : MonoBehaviour {

	public float Speed = 10;

	public Vector2 Direction;

	public Vector2 InitialVelocity;

	public GameObject Owner;

	public void Initialize (GameObject owner, Vector2 direction, Vector2 initialVelocity) {
		Owner = owner;
		Direction = direction;
		InitialVelocity = initialVelocity;
	}

	protected virtual void OnTriggerEnter2D (Collider2D collider) {
		if (collider.gameObject == Owner) {
			return;
		}
		var takeDamage = collider.GetComponent<CanTakeDamage> ();
		if (takeDamage != null) {
			OnCollideTakeDamage (collider, takeDamage);
		} else {
			OnCollideOther (collider);
		}
	}

	protected virtual void OnCollideTakeDamage (Collider2D collider, CanTakeDamage takeDamage) {
		Destroy (gameObject);
	}

	protected virtual void OnCollideOther (Collider2D collider) {
		Destroy (gameObject);
	}
}
