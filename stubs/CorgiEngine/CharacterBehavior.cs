// Stand-in for Corgi Engine: the player character, its health and its state.
using UnityEngine;

public class CharacterBehavior : MonoBehaviour, CanTakeDamage {

	public int Health = 3;

	public CharacterBehaviorState BehaviorState = new CharacterBehaviorState ();

	public int InitialHealth { get; private set; }

	void Awake () {
		GameManager.Instance.Player = this;
	}

	void Start () {
		InitialHealth = Health;
	}

	public void TakeDamage (int damage, GameObject instigator) {
		Health -= damage;
		if (Health <= 0) {
			LevelManager.Instance.KillPlayer ();
		}
	}
}
