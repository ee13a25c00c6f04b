/*
 * Plays enemy and hazard behaviours in the shared scene and checks their effect on a player built
 * by Player: thorns that hurt and push back, detectors that wake or kill enemies, a dragon that
 * shoots, paths that flip their follower, and checkpoints and boxes that reset on RespawnPlayer.
 * Most tests place trigger objects with Obj, then move one with Touch so the boxes meet after a
 * first frame, and assert on health, speed, position or active state. PassCheckPoint runs before
 * the tests that call RespawnPlayer.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests : Scene {

	/// <summary>
	/// Builds a player with a solid box, a CorgiController and 10 health, so each damage step is
	/// visible; immortal and tag let tests check that immortal or untagged characters are passed
	/// over.
	/// </summary>
	static CharacterBehavior Player (bool immortal = false, string tag = "Player") => Obj<CharacterBehavior> (0, 0, p => {
		p.tag = tag;
		p.GetComponent<BoxCollider2D> ().isTrigger = false;
		p.gameObject.AddComponent<CorgiController> ();
		p.BehaviorState.IsImmortal = immortal;
		p.Health = 10;
	});

	// After a first frame, moves the object to (x, y) and plays on.
	static void Touch (Component c, float x, float y = 0, float seconds = 0.02f) {
		Engine.Frame ();
		c.transform.position = new Vector3 (x, y);
		Engine.Run (seconds);
	}

	static void PassCheckPoint () {
		// A CheckPoint at x 50 and a fresh player moved onto it; that player stays in the scene.
		Obj<CheckPoint> (50, 0);
		Touch (Player (), 50);
	}

	[Fact]
	public void HealthThorn () {
		// Worked numbers: the player starts at 10 and the thorn deals 2, so 8 after the first
		// touch. While the player still overlaps, the next hit is expected only after the 0.02 s
		// of Touch plus 0.38 s plus one frame, giving 6. The incoming speed (3, -0.5) from the
		// left is expected to become the push-back (-15, 2).
		var thorn = Obj<HealthThorn> (5, 0, t => t.DamageToGive = 2);
		var p = Player ();
		var controller = p.GetComponent<CorgiController> ();
		controller.Speed = new Vector2 (3, -0.5f);
		Touch (p, 4.5f);
		Assert.Equal (8, p.Health);
		Assert.Equal (new Vector2 (-15, 2), controller.Speed);
		Engine.Run (0.38f);
		Assert.Equal (8, p.Health);
		Engine.Frame ();
		Assert.Equal (6, p.Health);
		// With the player immortal and the thorn given a MyHealth, 0.4 s more of contact costs the
		// player nothing and the thorn is expected to end inactive.
		p.BehaviorState.IsImmortal = true;
		thorn.gameObject.AddComponent<MyHealth> ();
		Engine.Run (0.4f);
		Assert.Equal (6, p.Health);
		Assert.False (thorn.gameObject.activeSelf);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void HealthThornIgnoresOthers (bool character) {
		Obj<HealthThorn> (5);
		// Two cases that must not be hit: a CharacterBehavior without the Player tag, or a
		// Player-tagged object with no CharacterBehavior. Either way the speed stays zero after a
		// second of contact.
		Component other = character ? Player (tag: "Untagged") : Obj<CorgiController> (0, 0, c => c.tag = "Player");
		Touch (other, 5, 0, 1);
		Assert.Equal (Vector2.zero, other.GetComponent<CorgiController> ().Speed);
	}

	[Fact]
	public void PlayerDetection () {
		var enemy = Obj<MyHealth> (5, 0);
		// The detector is a child 1.5 above the enemy; at (5, 2) the player overlaps the
		// detector's box but not the enemy's, and the enemy is still expected to be deactivated.
		Obj<PlayerDetection> (5, 1.5f).transform.SetParent (enemy.transform);
		Touch (Player (), 5, 2);
		Assert.False (enemy.gameObject.activeSelf);
	}

	[Fact]
	public void DetectActiveObject () {
		// Layer 9 is set before waking; the asserts expect the component to move the object to
		// layer 31 with its controller off until an object named ColliderDetectActive reaches it,
		// then to restore layer 9 and enable both controller and animator.
		var enemy = Obj<DetectActiveObject> (5, 0, d => {
			d.gameObject.layer = 9;
			d.gameObject.AddComponent<CorgiController> ();
			d.gameObject.AddComponent<Animator> ();
		});
		var controller = enemy.GetComponent<CorgiController> ();
		Assert.Equal (31, enemy.gameObject.layer);
		Assert.False (controller.enabled);
		Touch (Obj<SpriteRenderer> (0, 0, null, "ColliderDetectActive"), 5);
		Assert.Equal (9, enemy.gameObject.layer);
		Assert.True (controller.enabled && enemy.GetComponent<Animator> ().enabled);
	}

	[Fact]
	public void DragonFire () {
		var p = Player ();
		// The player is put on the DragonFire layer for the shot-and-collision checks further
		// down.
		p.gameObject.layer = LayerMask.NameToLayer ("DragonFire");
		var fall = new GameObject ("Fall", typeof(Animator));
		Engine.MakePrefab (fall);
		var shot = Obj<MyProjectile> (0, 9, m => { m.BulletFall = fall; m.PointsToGiveToPlayer = 5; });
		Engine.MakePrefab (shot.gameObject);
		Obj<DragonFire> (8, 0, d => {
			d.Projectile = shot;
			d.BulletFireLocation.position = new Vector3 (7, 0);
			d.gameObject.AddComponent<CorgiController> ().Speed = new Vector2 (-4, 0);
			d.gameObject.AddComponent<DragonHit> ().DamageToGive = 1;
		});
		var wall = Obj<SpriteRenderer> (3);
		Engine.Run (0.04f);
		// The fire location is at x 7, so 6.72 after 0.04 s means the shot is moving left, toward
		// the wall at 3.
		Assert.Equal (6.72, Object.FindObjectOfType<MyProjectile> ().transform.position.x, 3);
		Engine.Run (0.3f);
		// By 0.34 s the shot is expected to be gone after reaching the wall, with an Animator left
		// in the scene.
		Assert.Null (Object.FindObjectOfType<MyProjectile> ());
		var landed = Object.FindObjectOfType<Animator> ();
		Assert.NotNull (landed);
		wall.gameObject.SetActive (false);
		// With the wall off, a player-owned shot runs for a second; the Animator found earlier is
		// then expected to be destroyed, points are 5 and the player keeps all 10 health.
		Obj<MyProjectile> (3, 0, m => m.Owner = p.gameObject);
		Engine.Run (1);
		Assert.True (landed == null);
		Assert.Equal (5, GameManager.Instance.Points);
		Assert.Equal (10, p.Health);
		// Moving the player onto the dragon at x 8 for 0.1 s is expected to take 5 health.
		Touch (p, 8, 0, 0.1f);
		Assert.Equal (5, p.Health);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void MyProjectileHitsPlayer (bool immortal) {
		// The bool cast of a Unity object is false once it is destroyed: a mortal player loses 2
		// and the shot is gone, an immortal one loses nothing and the shot remains.
		var shot = Obj<MyProjectile> (5, 0, m => m.Damage = 2);
		var p = Player (immortal);
		Touch (p, 5);
		Assert.Equal (immortal ? 10 : 8, p.Health);
		Assert.Equal (immortal, (bool)shot);
	}

	[Fact]
	public void PathDefinitionFlip () {
		// RespawnPlayer later in this test needs a passed checkpoint.
		PassCheckPoint ();
		Transform At (float x) => Obj<SpriteRenderer> (x).transform;
		var path = Make<PathDefinitionFlip> (d => {
			d.CanFlip = true;
			d.DefinitionPoints = new[] { At (0), At (1), At (2) };
		});
		var follower = Make<PathFollowFlip> (f => { f.Path = path; f.Speed = 5; }).transform;
		path.ObjectFlip = follower.gameObject;
		// With points at 0, 1, 2 and speed 5, the follower is expected between 1 and 2 and flipped
		// at 0.5 s, back between 0 and 1 and unflipped at 0.9 s, flipped again at 1.3 s; respawn
		// puts it at the origin, unflipped.
		Engine.Run (0.5f);
		Assert.InRange (follower.position.x, 1, 2);
		Assert.Equal (-1, follower.localScale.x);
		Engine.Run (0.4f);
		Assert.InRange (follower.position.x, 0, 1);
		Assert.Equal (1, follower.localScale.x);
		Engine.Run (0.4f);
		Assert.Equal (-1, follower.localScale.x);
		LevelManager.Instance.RespawnPlayer ();
		Assert.Equal (Vector3.zero, follower.position);
		Assert.Equal (1, follower.localScale.x);
	}

	[Fact]
	public void MyCheckPoint () {
		var point = Obj<MyCheckPoint> (5, 0);
		var p = Player ();
		Touch (p, 5);
		p.transform.position = Vector3.zero;
		Engine.Run (1);
		// The flag rises from touching: about 0.23 after a second and exactly 0.46 after 2.1 s.
		// The exact value shows it is expected to stop there.
		Assert.Equal (0.23, point.Flag.transform.localPosition.y, 3);
		Engine.Run (1.1f);
		Assert.Equal (0.46f, point.Flag.transform.localPosition.y);
		LevelManager.Instance.RespawnPlayer ();
		// Respawn is expected to bring the player from the origin back to the touched checkpoint.
		Assert.Equal (new Vector3 (5, 0), p.transform.position);
	}

	[Fact]
	public void MyRespawsBox () {
		PassCheckPoint ();
		var box = Obj<MyRespawsBox> (3);
		var spider = Obj<MyRespawsBox> (10, -2);
		// The silk's line is tied to the second box as its sprider; its second point is expected
		// to follow that box to (10, -3).
		var silk = Make<SilkSpriderControl> (s => { s.sprider = spider.gameObject; s.gameObject.AddComponent<LineRenderer> (); });
		Touch (spider, 10, -3);
		Assert.Equal (new Vector3 (10, -3), silk.GetComponent<LineRenderer> ().GetPosition (1));
		box.transform.position = new Vector3 (7, 1);
		// The first box is moved and both boxes are turned off. The silk is expected to turn off
		// with its spider, and RespawnPlayer to bring back both and return the box to its start
		// (3, 0).
		box.gameObject.SetActive (false);
		spider.gameObject.SetActive (false);
		Engine.Frame ();
		Assert.False (silk.gameObject.activeSelf);
		LevelManager.Instance.RespawnPlayer ();
		Engine.Frame ();
		Assert.True (box.gameObject.activeSelf && silk.gameObject.activeSelf);
		Assert.Equal (new Vector3 (3, 0), box.transform.position);
	}

	[Fact]
	public void AnimCondition () {
		var anim = Obj<AnimCondition> (5);
		// An object tagged Fish reaching the component at 5 is expected to set the "collision"
		// trigger on its FishAnimator.
		Touch (Obj<SpriteRenderer> (0, 0, f => f.tag = "Fish"), 5);
		Assert.Equal ("collision", anim.FishAnimator.LastTrigger);
	}
}
