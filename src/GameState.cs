/// <summary>
/// Level states that GameController moves between, starting at Playing.
/// </summary>
public enum GameState {
	Playing,
	Paused,
	SaveMe,
	GameOver,
	Completed
}
