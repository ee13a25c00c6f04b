/*
 * Records the object's position at start. On a player respawn event, it reactivates the object and
 * moves it back there.
 */
using UnityEngine;

public class MyRespawsBox : MonoBehaviour, IPlayerRespawnListener
{
    #region Private
    Vector3 PositionStart;
    #endregion

    #region UnityCallbacks
    private void Start()
    {
        PositionStart = transform.position;
    }
    #endregion

    #region Overrides
    public virtual void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player)
    {
        gameObject.SetActive(true);
        transform.position = PositionStart;
    }

    
    #endregion
}
