// Stand-in for Corgi Engine: the character controller, which here only holds the speed set on it.
using UnityEngine;

public class CorgiController : MonoBehaviour {

	public Vector2 Speed;

	public void SetForce (Vector2 force) {
		Speed = force;
	}
}
