// Stand-in for the Unity engine: Transform and RectTransform (parent rotation and scale do not affect children).
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// World position is only the sum of local positions up the parent chain, and rect is always
/// centred with no anchors or pivot, unlike Unity's transforms.
/// </summary>
public class Transform : Component {

	internal Transform up;
	internal readonly List<Transform> kids = new();
	public Vector3 localPosition;
	public Quaternion localRotation;
	public Vector3 localScale = Vector3.one;

	public Vector3 position {
		get => up is null ? localPosition : up.position + localPosition;
		set => localPosition = up is null ? value : value - up.position;
	}

	public Quaternion rotation { get => localRotation; set => localRotation = value; }

	public Transform parent { get => up; set => SetParent(value, true); }

	public int childCount => kids.Count;

	public Transform GetChild (int index) => kids[index];

	public void SetParent (Transform parent, bool worldPositionStays = true) {
		var world = position;
		up?.kids.Remove(this);
		up = parent;
		parent?.kids.Add(this);
		if (worldPositionStays) position = world;
		Engine.Refresh(go);
	}

	public void Translate (Vector3 translation) {
		position += translation;
	}
}

public class RectTransform : Transform {

	public Vector2 sizeDelta;

	public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

	public Vector2 anchoredPosition {
		get => localPosition;
		set => localPosition = new Vector3(value.x, value.y, localPosition.z);
	}
}
