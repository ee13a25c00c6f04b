// Stand-in for the Unity engine: components that only hold what is set on them (renderers, Material, Sprite, Animator).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum AnimatorUpdateMode { Normal, UnscaledTime }

public class Renderer : Component {

	internal Material mat;
	public bool enabled = true;

	public Material material { get => mat ??= new Material(); set => mat = value; }
}

public class SpriteRenderer : Renderer {

	public Sprite sprite;
	public Color color = Color.white;
}

public class LineRenderer : Renderer {

	Vector3[] points = new Vector3[2];

	public void SetPosition (int index, Vector3 position) {
		if (index >= points.Length) Array.Resize(ref points, index + 1);
		points[index] = position;
	}

	public Vector3 GetPosition (int index) => points[index];
}

public class Material : Object {

	public Color color = Color.white;
	public Vector2 mainTextureOffset;

	internal Material Copy () => (Material)MemberwiseClone();
}

public class Sprite : Object {
}

public class Animator : Behaviour {

	readonly Dictionary<string, bool> bools = new();
	public AnimatorUpdateMode updateMode;

	// The last trigger name set, for a host to read.
	public string LastTrigger { get; private set; }

	public void SetTrigger (string name) => LastTrigger = name;

	public void SetBool (string name, bool value) => bools[name] = value;

	public bool GetBool (string name) => bools.TryGetValue(name, out var v) && v;
}
