/*
 * Draws a LineRenderer from one unit above this object to the sprider object each frame. It
 * deactivates itself once sprider is inactive, and a player respawn event reactivates it.
 */
using UnityEngine;

public class SilkSpriderControl : MonoBehaviour,IPlayerRespawnListener
{
    #region Publics
    public GameObject sprider;
    #endregion

    #region Private
    LineRenderer MyLine;
    #endregion

    #region UnityCallbacks
    void Start () 
	{
        MyLine = GetComponent<LineRenderer>();
        // Point 0 is fixed at start; only point 1 follows sprider.
        MyLine.SetPosition(0, new Vector2(transform.position.x, transform.position.y + 1f));
    }

    void Update()
    {
        if (!sprider.activeSelf)
        {
            // The anchor is reset before deactivating, and point 1 is refreshed on the next active
            // frame with sprider present.
            MyLine.SetPosition(0, new Vector2(transform.position.x, transform.position.y + 1f));
            gameObject.SetActive(false);
        }
        else
        {
            MyLine.SetPosition(1, sprider.transform.position);
        }
    }
    #endregion

    #region Overrides
    public virtual void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player)
    {
        gameObject.SetActive(true);
    }
    #endregion
}
