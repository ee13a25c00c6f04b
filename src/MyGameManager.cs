/*
 * Scene-level holder of the Pines count, exposed through a static Instance that Awake sets. It
 * raises PinesChangedEvent on every assignment.
 */
using UnityEngine;

public class MyGameManager : MonoBehaviour 
{
    #region Publics
     public delegate void OnPinesChanged(int value);
    public event OnPinesChanged PinesChangedEvent;


    public static MyGameManager Instance
    {
        get{ return _Instance; }
    }

    // data values
    public int Pines
    {
        get{ return _Pines; }
        set{
            // The event fires even when the new value equals the old one, and listeners receive
            // the stored value.
            _Pines = value;

            if (PinesChangedEvent != null) PinesChangedEvent(_Pines);
        }
    }
    #endregion

    #region Privates
    private static MyGameManager _Instance;

    private int _Pines = 5;
    #endregion

    #region UnityCallbacks
    void Awake()
    {
        // If several instances exist, the last Awake wins; Instance is null until one has run.
        _Instance = this;
    }
    void OnDestroy()
    {
        
    }
    #endregion
}
