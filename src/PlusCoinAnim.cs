/*
 * Bobs the object up by DistanceMove and back over 0.6 seconds, adds CoinValue points once at
 * start, and destroys the object after one second.
 */
using UnityEngine;
using DG.Tweening;

public class PlusCoinAnim : MonoBehaviour 
{
    #region Publics
    public int CoinValue = 1;
    public float DistanceMove = 1.5f;
    #endregion

   void Start () 
	{
        transform.DOLocalMoveY(DistanceMove, 0.3f).SetLoops(2, LoopType.Yoyo).SetAutoKill().SetEase(Ease.Linear).Play();
        PersistentSingleton<GameManager>.Instance.AddPoints(CoinValue);
        
        Destroy(this.gameObject, 1f);
    }
}
