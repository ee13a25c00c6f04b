using UnityEngine;

// Makes the background follow the camera along the X axis.
[ExecuteInEditMode]
public class CameraBackground : MonoBehaviour
{
	protected CameraController _cameraController;
	public bool FollowCamera = true;
	public bool FollowCameraEditMode = true;

	// On enable, find the camera controller
	protected virtual void OnEnable()
	{
	    // Picks whichever CameraController is found first; with none, Update does nothing.
	    _cameraController = GameObject.FindObjectOfType<CameraController>();
	}

	// Every frame, make the background follow the camera X position
	protected virtual void Update()
	{
		if (_cameraController == null)
		{
			return;
		}

		// we move the background along
		if (FollowCamera)
		{
			// Outside Play mode, in the editor, this stops following when edit-mode following is off.
			if (!FollowCameraEditMode && !Application.isPlaying) { return; }
			transform.position = new Vector3 (_cameraController.transform.position.x, transform.position.y, transform.position.z);	
		}        
	} // update
}
