/*
 * Checks what the player does to things it bumps or collects: item boxes that break or pop items,
 * items rising out of boxes, coin items, growth between states, the invincibility star and a
 * random push. Player builds the character at (0, -3) and Touch moves it and runs one frame. Box
 * builds a solid one-unit box at the origin with a PoppableBox trigger hanging just under it, so
 * moving the player to y -1 puts it against that trigger and back to y -3 takes it away. Prefab
 * and Block make the prefabs and collider boxes for these setups.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using static UnityEngine.Engine;
using Xunit;

public class PlayerTests : Scene {

	// Later states come without PlayerGrowUp, so no transition plays.
	static CharacterBehavior Player (int state = 0) => Make<CharacterBehavior> (p => {
		var g = p.gameObject;
		g.tag = "Player";
		g.transform.position = new Vector3 (0, -3, 0);
		g.AddComponent<BoxCollider2D> ();
		g.AddComponent<Animator> ();
		g.AddComponent<SpriteRenderer> ();
		g.AddComponent<FlickerPlayer> ();
		if (state == 0) {
			g.AddComponent<PlayerGrowUp> ();
		}
		p.BehaviorState.State = (StateCharacter)state;
	}, "Player");

	static void Touch (Component player, float x = 0, float y = -1) {
		player.transform.position = new Vector3 (x, y, 0);
		Frame ();
	}

	static GameObject Prefab (string name, params System.Type[] types) {
		var item = new GameObject (name);
		// Components are added while the object is inactive, before it is made a prefab.
		item.SetActive (false);
		foreach (var type in types) {
			item.AddComponent (type);
		}
		MakePrefab (item);
		item.SetActive (true);
		return item;
	}

	static GameObject Block (int layer, float x, float y, float width, float height, Transform parent = null, string name = "Block") {
		var block = new GameObject (name) { layer = layer };
		block.transform.SetParent (parent);
		block.transform.localPosition = new Vector3 (x, y, 0);
		var box = block.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (width, height);
		// Only child blocks are triggers; top-level blocks are solid walls and floors.
		box.isTrigger = parent != null;
		return block;
	}

	static PoppableBox Box (GameObject item, bool breakable = false) {
		var box = Block (0, 0, 0, 1, 1, null, "ItemBox");
		box.AddComponent<SpriteRenderer> ().sprite = new Sprite ();
		// The trigger's centre is 0.6 below the box centre and it is 0.4 high, so it spans y -0.8
		// to -0.4, under the box.
		var pop = Block (0, 0, -0.6f, 1, 0.4f, box.transform, "BoxTrigger").AddComponent<PoppableBox> ();
		pop.ItemContainer = box;
		pop.ItemPrefab = item;
		pop.Breakable = breakable;
		pop.DestroyedBlockSprite = new Sprite ();
		pop.PiecesBrickPrefab = Prefab ("Pieces");
		pop.ItemCake = Prefab ("Cake");
		pop.ItemBottle = Prefab ("Bottle");
		return pop;
	}

	/// <summary>
	/// The container's first child is the trigger, so the item count leaves it out.
	/// </summary>
	static int Items (PoppableBox box) => box.ItemContainer.transform.childCount - 1;

	[Fact]
	public void PoppableBox () {
		var player = Player ();
		// A breakable box with no item: one hit is expected to add one child and hide the box's
		// sprite and collider, play the break sound within 0.06 s, turn off the trigger and
		// destroy the container within 3 s.
		var brick = Box (null, true);
		var container = brick.ItemContainer;
		Touch (player);
		Assert.Equal (1, Items (brick));
		Assert.False (container.GetComponent<SpriteRenderer> ().enabled || container.GetComponent<BoxCollider2D> ().enabled);
		Run (0.06f);
		Assert.Equal (new[] { "BrickBroken" }, MasterAudio.PlayedSounds);
		Assert.False (brick.GetComponent<BoxCollider2D> ().enabled);
		Run (3);
		Assert.True (container == null);

		var box = Box (Prefab ("Item"));
		box.CounterItem = 2;
		// Each round hits twice, six hits in all, yet with CounterItem 2 only two items and two
		// coin sounds are expected, and the box ends on its destroyed sprite. BrickBroken is still
		// listed because the sound list is cleared only when the test starts.
		for (int hit = 0; hit < 3; hit++) {
			Touch (player, 0, -3);
			Touch (player);
			Touch (player, 0, -3);
			Touch (player);
			Run (0.3f);
		}
		Assert.Equal ("Item(Clone)", box.ItemContainer.transform.GetChild (2).name);
		Assert.Equal (2, Items (box));
		Assert.Equal (new[] { "BrickBroken", "CoinSound", "CoinSound" }, MasterAudio.PlayedSounds);
		Assert.Same (box.DestroyedBlockSprite, box.ItemContainer.GetComponent<SpriteRenderer> ().sprite);
	}

	[Theory]
	[InlineData (0, "Cake")]
	[InlineData (1, "Bottle")]
	[InlineData (2, "Bottle")]
	public void PoppableBoxItemByState (int state, string item) {
		// A box without an item gives Cake in state 0 and Bottle in states 1 and 2.
		var box = Box (null);
		Touch (Player (state));
		Assert.Equal (item + "(Clone)", box.ItemContainer.transform.GetChild (1).name);
	}

	[Fact]
	public void ItemAnim () {
		// With its own body the item touches its container, and leaves it once above its top (0.5).
		var mushroom = Prefab ("Item", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(CorgiController), typeof(ItemAnim));
		var shape = mushroom.GetComponent<BoxCollider2D> ();
		shape.size = new Vector2 (0.8f, 0.8f);
		shape.isTrigger = true;
		// One frame after the hit the item's controller is still off; by 1 s the item is expected
		// between 0.9 and 1 with the controller on, and then it stays put.
		var box = Box (mushroom);
		Touch (Player ());
		var item = box.ItemContainer.transform.GetChild (1);
		Frame ();
		Assert.False (item.GetComponent<CorgiController> ().enabled);
		Run (1);
		var y = item.position.y;
		Assert.InRange (y, 0.9f, 1);
		Assert.True (item.GetComponent<CorgiController> ().enabled);
		Run (1);
		Assert.Equal (y, item.position.y);
	}

	[Fact]
	public void PlusCoinAnim () {
		// A coin worth 10 adds 10 points one frame after the hit and removes itself between 0.98 s
		// and one frame later.
		var coin = Prefab ("Coin", typeof(PlusCoinAnim));
		coin.GetComponent<PlusCoinAnim> ().CoinValue = 10;
		var box = Box (coin);
		Touch (Player ());
		Frame ();
		Assert.Equal (10, GameManager.Instance.Points);
		Run (0.98f);
		Assert.Equal (1, Items (box));
		Frame ();
		Assert.Equal (0, Items (box));
	}

	[Fact]
	public void PlayerGrowUp () {
		// True when physics ignores collisions between layer 31 and the given layer.
		bool Ignored (int layer) => Physics2D.GetIgnoreLayerCollision (31, layer);
		var player = Player ();
		// Growing from the first state is expected to set PowerUp 12, fire the trigger and move
		// the player to layer 31 with layers 12 and 13 ignored; time is stopped at 1.4 s and runs
		// again by 1.6 s with layer 0 and the ignores lifted.
		player.BehaviorState.State = StateCharacter.StateSecond;
		Assert.Equal ((12, "PlayerTriggerState", 31), (player.BehaviorState.PowerUp, player.GetComponent<Animator> ().LastTrigger, player.gameObject.layer));
		Assert.True (Ignored (12) && Ignored (13));
		Run (1.4f);
		Assert.Equal (0, Time.timeScale);
		Run (0.2f);
		Assert.Equal ((1f, 0), (Time.timeScale, player.gameObject.layer));
		Assert.False (Ignored (12) || Ignored (13));
		// Next level keeps the second state on the new player, with PowerUp 22; Replay resets it
		// to the first.
		Make<CompleteLevelPopup> ().NextLevel ();
		var state = Player ().BehaviorState;
		Assert.Equal ((StateCharacter.StateSecond, 22), (state.State, state.PowerUp));
		GameController.Instance.Replay ();
		Assert.Equal (StateCharacter.StateFirst, Player ().BehaviorState.State);
	}

	[Theory]
	[InlineData (0, 2, false, 13)]
	[InlineData (1, 0, false, 21)]
	[InlineData (1, 2, false, 23)]
	[InlineData (2, 0, false, 31)]
	[InlineData (1, 0, true, 1)]
	public void PlayerGrowUpByStates (int from, int to, bool saveMe, int powerUp) {
		var state = Player ().BehaviorState;
		state.State = (StateCharacter)from;
		// The 3 s run lets the first change finish before the second one is checked. NumberState
		// is expected to be the target state plus one, and time stays stopped unless SaveMe ran
		// between the changes.
		Run (3);
		if (saveMe) {
			GameController.Instance.SaveMe ();
		}
		state.State = (StateCharacter)to;
		Assert.Equal (powerUp, state.PowerUp);
		Assert.Equal (to + 1, global::PlayerGrowUp.NumberState);
		Assert.Equal (saveMe ? 1 : 0, Time.timeScale);
	}

	/// <summary>
	/// A star with a solid and a trigger box, sensors 0.6 to its left and right, and a start move
	/// of (move, -move).
	/// </summary>
	static StarMoveControl Star (float move = 0) => Make<StarMoveControl> (s => {
		s.gameObject.AddComponent<Rigidbody2D> ();
		s.gameObject.AddComponent<BoxCollider2D> ();
		s.gameObject.AddComponent<BoxCollider2D> ().isTrigger = true;
		s.MoveX = move;
		s.MoveY = -move;
		Block (0, -0.6f, 0, 0.2f, 0.2f, s.transform).AddComponent<DetectColliderLeftStar> ();
		Block (0, 0.6f, 0, 0.2f, 0.2f, s.transform).AddComponent<DetectColliderRightStar> ();
	});

	[Fact]
	public void StarMoveControl () {
		// A floor on layer 8 and walls on layer 11 at x 2 and -2: starting with move (1, -1), the
		// star is expected to move at (-1, 1) after 1 s and to be back to MoveX 1 by 2.6 s.
		Block (8, 0, -1.5f, 10, 1);
		Block (11, 2, 0, 1, 10);
		Block (11, -2, 0, 1, 10);
		var star = Star (1);
		Run (1);
		Assert.Equal (new Vector2 (-1, 1), star.GetComponent<Rigidbody2D> ().velocity);
		Assert.Equal ((-1f, 1f), (star.MoveX, star.MoveY));
		Run (1.6f);
		Assert.Equal (1, star.MoveX);

		var player = Player ();
		var state = player.BehaviorState;
		var material = player.GetComponent<SpriteRenderer> ().material;
		// Catching the star is expected to make the player immortal, destroy the star and tint the
		// material. A second star's effect lasts between 14.9 and 15.1 s, then the tint clears;
		// SaveMe ends a third star's immortality at once.
		Touch (player, star.transform.position.x, star.transform.position.y);
		Assert.True (state.IsImmortal && star == null);
		Run (10);
		Assert.NotEqual (Color.white, material.color);
		Star ();
		Touch (player, 0, 0);
		Run (14.9f);
		Assert.True (state.IsImmortal);
		Run (0.2f);
		Assert.False (state.IsImmortal);
		Assert.Equal (Color.white, material.color);
		Star ();
		Frame ();
		Assert.True (state.IsImmortal);
		GameController.Instance.SaveMe ();
		Assert.False (state.IsImmortal);
	}

	[Fact]
	public void DirectForceControl () {
		var body = Make<DirectForceControl> (d => {
			d.gameObject.AddComponent<Rigidbody2D> ();
			d.MinX = 1;
			d.MaxX = 2;
			d.MinY = -2;
			d.MaxY = -1;
		}).GetComponent<Rigidbody2D> ();
		Run (0.1f);
		// Dividing the velocity by the fixed step gives the push; each part is expected inside the
		// ranges set above.
		var push = body.velocity / Time.fixedDeltaTime;
		Assert.InRange (push.x, 1, 2);
		Assert.InRange (push.y, -2, -1);
	}
}
