/*
 * Scrolls this object's material texture sideways to make a moving background, either by a fixed
 * step each frame or in step with camera movement. OnEnable caches the camera and its starting X,
 * Start caches the player and renderer, and Update picks a mover by moveType that changes pos and
 * hands it to RenderTextures.
 */
using UnityEngine;

public class BackgroundScroller : MonoBehaviour {
    public float scrollSpeed;
    // Offset
    private float pos;
    // direction
    private float direction;
    private Renderer rend;
    private Transform player;
    private bool oppositeDirection = true;
    private Vector3 _previousCameraPosition;
    private CameraController _camera;
    private Transform _cameraTransform;
    public MoveType moveType;
    void OnEnable()
    {
        if(GameObject.FindGameObjectWithTag("MainCamera") == null)
        {
            return;
        }
        _camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
        _cameraTransform = _camera.transform;
        _previousCameraPosition.x = _cameraTransform.position.x;
    }

    // Use this for initialization
    void Start () {
        player = GameManager.Instance.Player.transform;
        oppositeDirection = player.localScale.x > 0 ? true : false;
        rend = GetComponent<Renderer>();
        rend.enabled = true;
	}

    // Update is called once per frame
    void Update()
    {
        switch (moveType)
        {
            case MoveType.MoveAlone:
                MoveImmediately();
                break;
            case MoveType.MoveFollowPlayer:
                MoveByPlayer();
                break;
        }
    }

    void MoveImmediately()
    {
        pos -= scrollSpeed;
        RenderTextures(pos);
    }

    void MoveByPlayer()
    {
        // Player facing comes from the sign of localScale.x: positive gives dir 1, otherwise -1.
        oppositeDirection = player.localScale.x > 0 ? true : false;
        var dir = oppositeDirection ? 1 : -1;
        
        // Abs drops the camera's own direction, so the sign comes from facing only; a camera move
        // of 0.5 with scrollSpeed 0.2 facing right adds 0.1.
        var deltaX = Mathf.Abs(_cameraTransform.position.x - _previousCameraPosition.x);
        _previousCameraPosition.x = _cameraTransform.position.x;
        pos += (deltaX * scrollSpeed * dir);

        RenderTextures(pos);
    }

    void RenderTextures(float _pos)
    {
        // Only the copy passed in is wrapped, once, so pos 1.3 renders as offset 0.3 while pos
        // keeps 1.3.
        if (_pos > 1)
        {
            _pos -= 1f;
        }
        rend.material.mainTextureOffset = new Vector2(_pos, 0f);
    }
}
