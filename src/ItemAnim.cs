/*
 * Raises an item at speedMove units per second with its CorgiController off. Once it leaves a
 * collider whose object name contains "Box", it turns the controller on and stops the manual rise.
 */
using UnityEngine;

public class ItemAnim : MonoBehaviour
{
    #region Private
    private CorgiController _CorgiController;
    private bool _isControlMove;
    #endregion

    #region Public

    public float speedMove = 1f;
    #endregion


    #region UnityCallbacks
    void Awake ()
    {
        _CorgiController = GetComponent<CorgiController>();
        if (_CorgiController) { _CorgiController.enabled = false; }
    }

	void Update () 
	{
        if (!_isControlMove)
        {
            transform.Translate(Vector3.up*Time.deltaTime* speedMove);
        }
    }

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject.name.Contains("Box"))
		{
            if (_CorgiController) { _CorgiController.enabled = true; }
            _isControlMove = true;
		}
	}
    #endregion
}
