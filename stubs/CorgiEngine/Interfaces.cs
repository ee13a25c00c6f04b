// Stand-in for Corgi Engine: what takes damage, and what hears of a respawn.
using UnityEngine;

public interface CanTakeDamage {
	void TakeDamage (int damage, GameObject instigator);
}

public interface IPlayerRespawnListener {
	void onPlayerRespawnInThisCheckpoint (CheckPoint checkpoint, CharacterBehavior player);
}
