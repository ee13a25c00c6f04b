// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and coroutine yields.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Object's bool conversion and == treat an object as null once its dead flag is set, as Unity's do
/// after destruction. GameObject keeps its active, prefab and kept state in fields that Engine
/// reads when it sends lifecycle messages.
/// </summary>
public class Object {

	static int count;
	internal readonly int id = ++count;
	// Set when the end-of-frame (or immediate) destruction has happened: from then on the object is == null.
	internal bool dead;
	string nm;

	public virtual string name { get => nm; set => nm = value; }

	public static implicit operator bool (Object o) => o is not null && !o.dead;

	public static bool operator == (Object a, Object b) {
		bool x = !a, y = !b;
		return x || y ? x && y : ReferenceEquals(a, b);
	}

	public static bool operator != (Object a, Object b) => !(a == b);

	public override bool Equals (object o) => (o is null || o is Object) && this == (Object)o;

	public override int GetHashCode () => id;

	public static void Destroy (Object obj, float t = 0) => Engine.Destroy(obj, t);

	public static T Instantiate<T> (T original) where T : Object => Engine.Clone(original, null, default);

	public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, position, rotation);

	public static T FindObjectOfType<T> () {
		var found = Engine.Find<T>(false);
		return found.Length > 0 ? found[0] : default;
	}

	public static T[] FindObjectsOfType<T> (bool includeInactive = false) => Engine.Find<T>(includeInactive);

	public static void DontDestroyOnLoad (Object target) {
		var t = (target as GameObject)?.tr ?? (target as Component)?.transform;
		while (t?.up is not null) t = t.up;
		if (t is not null) t.go.keep = true;
	}
}

public sealed class GameObject : Object {

	internal readonly List<Component> comps = new();
	internal Transform tr;
	internal bool self = true, prefab, keep, gone;
	public string tag = "Untagged";
	public int layer;

	public GameObject (string name = "New Game Object", params Type[] components) {
		this.name = name;
		tr = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
		tr.go = this;
		comps.Add(tr);
		Engine.all.Add(this);
		foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
	}

	public Transform transform => tr;

	public bool activeSelf => self;

	public bool activeInHierarchy => self && !gone && !prefab && (tr.up is null || tr.up.go.activeInHierarchy);

	// Active in its own hierarchy, whether or not it belongs to a prefab.
	internal bool Up => self && (tr.up is null || tr.up.go.Up);

	internal bool InPrefab => prefab || tr.up is not null && tr.up.go.InPrefab;

	public void SetActive (bool value) {
		if (self == value) return;
		self = value;
		Engine.Refresh(this);
	}

	public T AddComponent<T> () where T : Component => (T)AddComponent(typeof(T));

	public Component AddComponent (Type componentType) {
		var c = (Component)Activator.CreateInstance(componentType, true);
		c.go = this;
		comps.Add(c);
		if (c is MonoBehaviour m) Engine.Sync(m);
		return c;
	}

	public T GetComponent<T> () {
		foreach (var c in comps) if (c is T t) return t;
		return default;
	}

	public T GetComponentInParent<T> () {
		for (var t = tr; t is not null; t = t.up) {
			var c = t.go.GetComponent<T>();
			if (c is not null) return c;
		}
		return default;
	}

	public T[] GetComponentsInChildren<T> () {
		var list = new List<T>();
		Collect(list);
		return list.ToArray();
	}

	void Collect<T> (List<T> list) {
		if (!Up) return;
		foreach (var c in comps) if (c is T t) list.Add(t);
		foreach (var k in tr.kids) k.go.Collect(list);
	}

	public static GameObject FindGameObjectWithTag (string tag) {
		// A tag that is not defined just finds nothing and gives null here, unlike Unity, which
		// throws for it.
		foreach (var g in Engine.all.ToArray()) if (g.tag == tag && g.activeInHierarchy) return g;
		return null;
	}
}

public class Component : Object {

	internal GameObject go;

	public GameObject gameObject => go;

	public Transform transform => go.tr;

	public string tag { get => go.tag; set => go.tag = value; }

	public override string name { get => go.name; set => go.name = value; }

	public T GetComponent<T> () => go.GetComponent<T>();

	public T GetComponentInParent<T> () => go.GetComponentInParent<T>();

	public T[] GetComponentsInChildren<T> () => go.GetComponentsInChildren<T>();
}

public class Behaviour : Component {

	internal bool on = true;

	public bool enabled {
		get => on;
		set {
			if (on == value) return;
			on = value;
			if (this is MonoBehaviour m) Engine.Sync(m);
		}
	}
}

public class MonoBehaviour : Behaviour {

	// awoke: Awake ran; live: OnEnable ran and OnDisable not since; started: Start ran; queued: waiting for Start.
	internal bool awoke, live, started, queued;

	public Coroutine StartCoroutine (IEnumerator routine) => Engine.StartCoroutine(this, routine);

	public void StopAllCoroutines () => Engine.StopCoroutines(this);

	public void Invoke (string methodName, float time) => Engine.Schedule(this, methodName, time, 0);

	public void InvokeRepeating (string methodName, float time, float repeatRate) => Engine.Schedule(this, methodName, time, repeatRate);
}

public sealed class Coroutine {

	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal double at;
	internal int frame;
	internal bool done;
}

public class WaitForSeconds {

	internal readonly float seconds;

	public WaitForSeconds (float seconds) {
		this.seconds = seconds;
	}
}
