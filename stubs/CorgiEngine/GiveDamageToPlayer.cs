// Stand-in for Corgi Engine: a hazard that damages a player that is not immortal.
using UnityEngine;

public class GiveDamageToPlayer : MonoBehaviour {

	public int DamageToGive = 10;

	protected virtual void OnTriggerEnter2D (Collider2D collider) {
		var player = collider.GetComponent<CharacterBehavior> ();
		if (player != null && !player.BehaviorState.IsImmortal) {
			player.TakeDamage (DamageToGive, gameObject);
		}
	}
}
