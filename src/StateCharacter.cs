/// <summary>
/// Player states; LevelManager.KillPlayer resets the player to StateFirst.
/// </summary>
public enum StateCharacter {
	StateFirst,
	StateSecond,
	StateThird
}
