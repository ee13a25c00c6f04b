using UnityEngine;
using Xunit;

public class LevelTests : Scene {

	[Fact]
	public void GameView () {
		GameController.Instance.Pause ();
		Make<GameView> ();
		Engine.Frame ();
		Assert.Equal (GameState.Playing, GameController.Instance.State);
	}
}
