// Stand-in for Corgi Engine: the game manager, holding the player and the level's points.
public class GameManager : PersistentSingleton<GameManager> {

	public CharacterBehavior Player;

	public int Points;

	public void AddPoints (int points) {
		Points += points;
	}
}
