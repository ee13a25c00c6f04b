/*
 * A Player-tagged object entering the trigger freezes time and raises the static event, but only
 * if it has a subscriber.
 */
using UnityEngine;

public class PrincessDetect : MonoBehaviour {

	public delegate void OnColliderPrincess();
	public static event OnColliderPrincess EventCollider;

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.tag == "Player")
		{
			if(EventCollider != null)
			{
				Time.timeScale = 0;
				EventCollider();
			}
		}
	}
}
