// Stand-in for the Unity engine: plain 2D physics with axis-aligned boxes, contacts, bodies without gravity and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Once per fixed step from Engine.Frame, moves bodies and tests each pair of enabled colliders for
/// overlap, keeping the previous step's contacts so it can choose between Enter, Stay and Exit
/// messages.
/// </summary>
public enum ForceMode2D { Force }

public class Collider2D : Behaviour {

	public bool isTrigger;

	internal virtual Vector2 Size => Vector2.zero;
}

public class BoxCollider2D : Collider2D {

	public Vector2 size = Vector2.one;

	internal override Vector2 Size => size;
}

public class Rigidbody2D : Component {

	public Vector2 velocity;

	public void AddForce (Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
		// Mass is not used: force times the fixed step goes straight into velocity, which matches
		// Unity only at its default mass of 1.
		velocity += force * Time.fixedDeltaTime;
	}
}

public class Collision2D {

	public Collider2D collider;

	public GameObject gameObject => collider.gameObject;
}

public struct RaycastHit2D {

	public Collider2D collider;
	public float distance;

	public static implicit operator bool (RaycastHit2D hit) => hit.collider;
}

public struct LayerMask {

	/// <summary>
	/// Only one layer name is known here, while Unity looks names up in the project's layer
	/// settings.
	/// </summary>
	public static int NameToLayer (string layerName) => layerName == "DragonFire" ? 14 : -1;
}

public static class Physics2D {

	static readonly bool[,] ignored = new bool[32, 32];
	static Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)> contacts = new();

	public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore = true) {
		ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
	}

	public static bool GetIgnoreLayerCollision (int layer1, int layer2) => ignored[layer1, layer2];

	public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance, int layerMask) {
		var hit = new RaycastHit2D();
		var d = direction.normalized;
		foreach (var c in Colliders()) {
			if ((layerMask & 1 << c.go.layer) == 0) continue;
			Box(c, out var lo, out var hi);
			float t0 = 0, t1 = hit.collider is null ? distance : hit.distance;
			if (Slab(origin.x, d.x, lo.x, hi.x, ref t0, ref t1) && Slab(origin.y, d.y, lo.y, hi.y, ref t0, ref t1))
				hit = new RaycastHit2D { collider = c, distance = t0 };
		}
		return hit;
	}

	static bool Slab (float o, float d, float lo, float hi, ref float t0, ref float t1) {
		if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
		float a = (lo - o) / d, b = (hi - o) / d;
		t0 = Math.Max(t0, Math.Min(a, b));
		t1 = Math.Min(t1, Math.Max(a, b));
		return t0 <= t1;
	}

	internal static void Reset () {
		Array.Clear(ignored);
		contacts.Clear();
	}

	static List<Collider2D> Colliders () {
		var list = new List<Collider2D>();
		foreach (var g in Engine.all.ToArray())
			if (g.activeInHierarchy) foreach (var c in g.comps) if (c is Collider2D k && k.on) list.Add(k);
		return list;
	}

	static void Box (Collider2D c, out Vector2 min, out Vector2 max) {
		var s = c.transform.localScale;
		var half = new Vector2(c.Size.x * Math.Abs(s.x), c.Size.y * Math.Abs(s.y)) / 2;
		var center = (Vector2)c.transform.position;
		min = center - half;
		max = center + half;
	}

	static bool Related (Transform a, Transform b) {
		for (var t = a; t is not null; t = t.up) if (ReferenceEquals(t, b)) return true;
		for (var t = b; t is not null; t = t.up) if (ReferenceEquals(t, a)) return true;
		return false;
	}

	// One fixed step: bodies move, then contacts are found and their messages sent.
	internal static void Step () {
		foreach (var g in Engine.all.ToArray())
			if (g.activeInHierarchy) foreach (var c in g.comps) if (c is Rigidbody2D r) g.tr.position += (Vector3)(r.velocity * Time.fixedDeltaTime);
		var cs = Colliders();
		var now = new Dictionary<(int, int), (Collider2D a, Collider2D b, bool trigger)>();
		for (int i = 0; i < cs.Count; i++)
			for (int j = i + 1; j < cs.Count; j++) {
				Collider2D a = cs[i], b = cs[j];
				// A parent's and a child's colliders stay apart unless they hang under different bodies.
				if (Related(a.transform, b.transform) && ReferenceEquals(a.go.GetComponentInParent<Rigidbody2D>(), b.go.GetComponentInParent<Rigidbody2D>()) || ignored[a.go.layer, b.go.layer]) continue;
				Box(a, out var a0, out var a1);
				Box(b, out var b0, out var b1);
				// Any two overlapping boxes make a contact even when neither has a Rigidbody2D,
				// whereas Unity needs a body on at least one side.
				if (!(a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y)) continue;
				var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
				now[key] = contacts.TryGetValue(key, out var p) ? p : (a, b, a.isTrigger || b.isTrigger);
			}
		var old = contacts;
		contacts = now;
		foreach (var kv in now) Send(kv.Value, old.ContainsKey(kv.Key) ? "Stay" : "Enter");
		foreach (var kv in old) if (!now.ContainsKey(kv.Key)) Send(kv.Value, "Exit");
	}

	static void Send ((Collider2D a, Collider2D b, bool trigger) p, string phase) {
		Tell(p.a, p.b, p.trigger, phase);
		Tell(p.b, p.a, p.trigger, phase);
	}

	// Every behaviour of the collider's object, enabled or not, hears of the other collider.
	static void Tell (Collider2D self, Collider2D other, bool trigger, string phase) {
		if (!self.go.activeInHierarchy) return;
		object arg = trigger ? other : new Collision2D { collider = other };
		string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
		foreach (var c in self.go.comps.ToArray()) if (c is MonoBehaviour m && !m.dead) Engine.Send(m, message, arg);
	}
}
