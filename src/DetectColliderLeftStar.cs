/*
 * A child trigger of a star that makes the parent's horizontal speed positive when it touches
 * layer 8 or 11.
 */
using UnityEngine;

public class DetectColliderLeftStar : MonoBehaviour 
{
	#region Private
	private StarMoveControl _StarMoveControl;
	#endregion

	#region UnityCallbacks
	void Start () 
	{
		_StarMoveControl = GetComponentInParent<StarMoveControl>();
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.layer == 8 || other.gameObject.layer == 11)
		{
			// Abs keeps repeated hits stable: MoveX of -2 becomes 2 and stays 2.
			_StarMoveControl.MoveX = Mathf.Abs(_StarMoveControl.MoveX);
		}
	}
	#endregion
}
