/*
 * Moves a cloud linearly toward a target local position. A cloud that crosses the screen makes one
 * pass to the target and then repeats a move to the mirrored X. Other clouds repeat the move from
 * their start to the target forever, restarting on each loop.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class HomeCloudController : MonoBehaviour {

	public float targetX;
	public float targetY;
	public float targetZ;
	public float TimeMove;
	public bool _isCloudBetweenScreen;

	void Start () {
		
		if (_isCloudBetweenScreen) {

			transform.DOLocalMove (new Vector3 (targetX, targetY, targetZ), TimeMove).Play ().SetEase(Ease.Linear).SetAutoKill(true);
			StartCoroutine (MoveCloudBetweenScreen ());

		} else {

			transform.DOLocalMove (new Vector3 (targetX, targetY, targetZ), TimeMove).SetLoops(-1).Play ().SetEase(Ease.Linear).SetAutoKill(true);

		}

	}

	IEnumerator MoveCloudBetweenScreen () {
		// Waits for the first pass to end, so the looping move starts at targetX and runs to
		// -targetX on every loop.
		yield return new WaitForSeconds (TimeMove);
		transform.DOLocalMove (new Vector3 (-targetX, targetY, targetZ), TimeMove).SetLoops(-1).Play ().SetEase(Ease.Linear).SetAutoKill(true);
	}

}
