// Stand-in for the Unity engine: the host loop (Engine), lifecycle messages, coroutines, Invoke, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Runs the engine from a host, which has no Unity counterpart. Each Frame advances time and then,
/// in order, runs queued Start calls, fixed steps with physics, Update, coroutines, Invoke calls
/// and pending destruction. Reset clears all static state between runs.
/// </summary>
public static class Engine {

	internal static readonly List<GameObject> all = new();
	internal static double time;
	static List<MonoBehaviour> starts = new();
	static readonly List<Coroutine> routines = new();
	static readonly List<Call> calls = new();
	static readonly List<(Object obj, double at)> timed = new();
	static readonly List<Object> doomed = new();
	static readonly Dictionary<(Type, string), MethodInfo> methods = new();
	static readonly HashSet<Type> engineTypes = new() { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
	static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	const double Eps = 1e-5;
	static float acc;

	class Call {
		public MonoBehaviour target;
		public string method;
		public double at;
		public float rate;
	}

	public static void Frame (float dt = 0.02f) {
		float scaled = dt * Time.timeScale;
		Time.frameCount++;
		Time.unscaledDeltaTime = dt;
		Time.deltaTime = scaled;
		time += scaled;
		Input.down = Input.next;
		Input.next = new();
		var due = starts;
		starts = new();
		foreach (var m in due) {
			m.queued = false;
			if (!m.live || m.started) continue;
			m.started = true;
			if (Send(m, "Start") is IEnumerator e) m.StartCoroutine(e);
		}
		acc += scaled;
		while (Time.timeScale > 0 && acc >= Time.fixedDeltaTime - Eps) {
			acc -= Time.fixedDeltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			Each("FixedUpdate");
			Physics2D.Step();
		}
		Time.deltaTime = scaled;
		Each("Update");
		foreach (var r in routines.ToArray())
			if (r.done) continue;
			else if (r.owner.dead || !r.owner.go.activeInHierarchy) r.done = true;
			else if (Time.frameCount > r.frame && time >= r.at - Eps) Step(r);
		routines.RemoveAll(r => r.done);
		foreach (var c in calls.ToArray()) {
			while (!c.target.dead && time >= c.at - Eps && calls.Contains(c)) {
				if (c.rate > 0) c.at += c.rate;
				else calls.Remove(c);
				Send(c.target, c.method);
			}
			if (c.target.dead) calls.Remove(c);
		}
		foreach (var d in timed) if (time >= d.at - Eps) doomed.Add(d.obj);
		timed.RemoveAll(d => time >= d.at - Eps);
		while (doomed.Count > 0) {
			var o = doomed[0];
			doomed.RemoveAt(0);
			Kill(o);
		}
		Input.down = new();
	}

	public static void Run (float seconds, float dt = 0.02f) {
		for (int n = (int)Math.Round(seconds / dt); n > 0; n--) Frame(dt);
	}

	public static void PressKey (KeyCode key) => Input.next.Add(key);

	public static void MakePrefab (GameObject go) {
		go.prefab = true;
		Refresh(go);
	}

	public static void Reset () {
		// OnDestroy may make new objects (lazy singletons); those go too.
		for (int round = 0; round < 10 && all.Count > 0; round++)
			foreach (var g in all.ToArray()) if (g.tr.up is null) Kill(g);
		all.Clear();
		starts.Clear();
		routines.Clear();
		calls.Clear();
		timed.Clear();
		doomed.Clear();
		acc = 0;
		Time.timeScale = 1;
		Input.down.Clear();
		Input.next.Clear();
		PlayerPrefs.DeleteAll();
		Physics2D.Reset();
		Application.Reset();
	}

	internal static void Unload () {
		foreach (var g in all.ToArray()) if (g.tr.up is null && !g.keep && !g.prefab) Kill(g);
	}

	static void Each (string message) {
		var list = new List<MonoBehaviour>();
		foreach (var g in all.ToArray())
			if (g.activeInHierarchy) foreach (var c in g.comps) if (c is MonoBehaviour m && m.live && m.started) list.Add(m);
		foreach (var m in list) if (m.live) Send(m, message);
	}

	// Calls a message method found by name (any access, base classes too); exceptions are logged as Unity does.
	internal static object Send (MonoBehaviour m, string name, object arg = null) {
		var key = (m.GetType(), name);
		if (!methods.TryGetValue(key, out var mi)) {
			for (var t = key.Item1; mi is null && t is not null; t = t.BaseType)
				foreach (var x in t.GetMethods(Fields))
					if (x.Name == name && !x.IsGenericMethod && x.GetParameters().Length <= 1) {
						mi = x;
						break;
					}
			methods[key] = mi;
		}
		if (mi is null) return null;
		try {
			return mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg });
		} catch (Exception e) {
			Debug.LogError(e.InnerException ?? e);
			return null;
		}
	}

	internal static void Refresh (GameObject g) {
		foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m) Sync(m);
		foreach (var t in g.tr.kids.ToArray()) Refresh(t.go);
	}

	// Brings one behaviour's Awake/OnEnable/OnDisable up to date with its object and enabled flag.
	internal static void Sync (MonoBehaviour m) {
		if (m.dead) return;
		if (!m.go.activeInHierarchy) {
			StopCoroutines(m);
			if (m.live) {
				m.live = false;
				Send(m, "OnDisable");
			}
			return;
		}
		if (!m.awoke) {
			m.awoke = true;
			Send(m, "Awake");
		}
		bool want = m.on && !m.dead && m.go.activeInHierarchy;
		if (want && !m.live) {
			m.live = true;
			Send(m, "OnEnable");
			if (!m.started && !m.queued) {
				m.queued = true;
				starts.Add(m);
			}
		} else if (!want && m.live) {
			m.live = false;
			Send(m, "OnDisable");
		}
	}

	internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
		var r = new Coroutine { owner = owner, routine = routine };
		routines.Add(r);
		Step(r);
		return r;
	}

	internal static void StopCoroutines (MonoBehaviour owner) {
		foreach (var r in routines) if (ReferenceEquals(r.owner, owner)) r.done = true;
	}

	static void Step (Coroutine r) {
		try {
			if (!r.routine.MoveNext()) {
				r.done = true;
				return;
			}
		} catch (Exception e) {
			Debug.LogError(e);
			r.done = true;
			return;
		}
		r.frame = Time.frameCount;
		// Any yield other than WaitForSeconds, a yielded Coroutine included, resumes on the next
		// frame, whereas Unity waits for a yielded coroutine to finish.
		r.at = r.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
	}

	internal static void Schedule (MonoBehaviour target, string method, float t, float rate) {
		calls.Add(new Call { target = target, method = method, at = time + t, rate = rate });
	}

	internal static void Destroy (Object obj, float t) {
		if (!obj) return;
		if (t > 0) timed.Add((obj, time + t));
		else doomed.Add(obj);
	}

	internal static void Kill (Object o) {
		if (!o) return;
		if (o is GameObject g) {
			if (g.gone) return;
			g.gone = true;
			foreach (var c in g.comps.ToArray())
				if (c is MonoBehaviour m && m.live) {
					m.live = false;
					Send(m, "OnDisable");
				}
			foreach (var t in g.tr.kids.ToArray()) Kill(t.go);
			foreach (var c in g.comps.ToArray()) Kill(c);
			g.tr.up?.kids.Remove(g.tr);
			all.Remove(g);
			g.dead = true;
		} else if (o is Component c) {
			// Destroying a Transform whose object lives on is silently ignored here, where Unity
			// logs an error.
			if (c is Transform && !c.go.gone) return;
			if (c is MonoBehaviour m) {
				StopCoroutines(m);
				if (m.live) {
					m.live = false;
					Send(m, "OnDisable");
				}
				if (m.awoke) Send(m, "OnDestroy");
			}
			c.dead = true;
			c.go.comps.Remove(c);
		} else o.dead = true;
	}

	internal static T[] Find<T> (bool includeInactive) {
		var list = new List<T>();
		foreach (var g in all.ToArray())
			if (!g.gone && !g.InPrefab && (includeInactive || g.activeInHierarchy))
				foreach (var c in g.comps) if (c is T t) list.Add(t);
		return list.ToArray();
	}

	internal static T Clone<T> (T original, Vector3? position, Quaternion rotation) where T : Object {
		var src = original as GameObject ?? (original as Component).go;
		var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		var root = Copy(src, map);
		root.name = src.name + "(Clone)";
		root.tr.localPosition = position ?? src.tr.position;
		root.tr.localRotation = position is null ? src.tr.rotation : rotation;
		foreach (var (a, b) in new List<KeyValuePair<object, object>>(map))
			if (a is Component from) {
				var to = (Component)b;
				for (var t = from.GetType(); !engineTypes.Contains(t); t = t.BaseType)
					foreach (var f in t.GetFields(Fields)) f.SetValue(to, Remap(f.GetValue(from), map));
				if (from is Behaviour x) ((Behaviour)to).on = x.on;
				if (to is Renderer r && r.mat is not null) r.mat = r.mat.Copy();
			}
		Refresh(root);
		return (T)map[original];
	}

	static GameObject Copy (GameObject s, Dictionary<object, object> map) {
		var g = new GameObject(s.name, s.tr is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = s.tag, layer = s.layer, self = s.self };
		map[s] = g;
		map[s.tr] = g.tr;
		g.tr.localPosition = s.tr.localPosition;
		g.tr.localRotation = s.tr.localRotation;
		g.tr.localScale = s.tr.localScale;
		foreach (var c in s.comps)
			if (c is not Transform) {
				var d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.go = g;
				g.comps.Add(d);
				map[c] = d;
			}
		foreach (var k in s.tr.kids) {
			var kid = Copy(k.go, map);
			kid.tr.up = g.tr;
			g.tr.kids.Add(kid.tr);
		}
		return g;
	}

	// Copies a field value: references into the copied hierarchy point to the copies; arrays, lists,
	// dictionaries and plain objects of the game's own classes are copied; the rest is shared.
	static object Remap (object v, Dictionary<object, object> map) {
		if (v is null || v is string || v is Delegate || v.GetType().IsValueType) return v;
		if (map.TryGetValue(v, out var done)) return done;
		if (v is Object) return v;
		var type = v.GetType();
		if (v is Array a) {
			var n = (Array)a.Clone();
			map[v] = n;
			if (a.Rank == 1) for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
			return n;
		}
		if (type.Namespace is not null && type.Namespace.StartsWith("System")) {
			if (!type.IsGenericType || type.Namespace != "System.Collections.Generic") return v;
			if (v is IList l) {
				var n = (IList)Activator.CreateInstance(type);
				map[v] = n;
				foreach (var e in l) n.Add(Remap(e, map));
				return n;
			}
			if (v is IDictionary d) {
				var n = (IDictionary)Activator.CreateInstance(type);
				map[v] = n;
				foreach (DictionaryEntry e in d) n[e.Key] = Remap(e.Value, map);
				return n;
			}
			return v;
		}
		var copy = memberwiseClone.Invoke(v, null);
		map[v] = copy;
		for (var t = type; t is not null && t != typeof(object); t = t.BaseType)
			foreach (var f in t.GetFields(Fields)) f.SetValue(copy, Remap(f.GetValue(copy), map));
		return copy;
	}
}
