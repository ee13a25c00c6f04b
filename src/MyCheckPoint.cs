/*
 * When the player hits this checkpoint, the Flag's local Y is tweened to 0.46 over two seconds.
 */
using UnityEngine;
using DG.Tweening;

public class MyCheckPoint : CheckPoint
{
	#region Publics
	public GameObject Flag;
	#endregion

	#region Override_CheckPoint
	public override void PlayerHitCheckPoint()
	{
		Flag.transform.DOLocalMoveY(0.46f, 2f).SetAutoKill().Play();
	}
	#endregion
}
