using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Add this script to an object and it'll go from point to point, defined by a PathDefinition
/// </summary>
public class PathFollowFlip : MonoBehaviour
{
    public enum FollowType
    {
        MoveTowards,
        Lerp
    };
    public FollowType Type = FollowType.MoveTowards;
    public PathDefinitionFlip Path;
    public float Speed = 1;
    public float MaxDistanceToGoal = .1f;
    public BoxCollider2D _boxCollider { get; private set; }
    public Vector3 CurrentSpeed;
    /// <summary>
    /// Cursor into the path; Current is the point being approached.
    /// </summary>
    protected IEnumerator<Transform> _currentPoint;

    protected virtual void Start()
    {
        if (Path == null)
        {
            Debug.LogError("Path Cannot be null", gameObject);
            return;
        }

        if (transform.GetComponent<BoxCollider2D>() != null)
        {
            _boxCollider = transform.GetComponent<BoxCollider2D>();
        }
        InitState();
    }

    /// <summary>
    /// Moves the object towards the current destination point on the path.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        // An empty path or a null waypoint leaves nothing to follow.
        if ((_currentPoint == null) || (_currentPoint.Current == null))
        {
            return;
        }
        var _beginPos = transform.position;
        switch (Type)
        {
            case FollowType.MoveTowards:
                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so Speed is in units
                // per second.
                transform.position = Vector3.MoveTowards(transform.position, _currentPoint.Current.position, Time.deltaTime * Speed);
                break;
            case FollowType.Lerp:
                // Lerp covers a fraction of the remaining gap each step (Speed 1, step 0.02 gives
                // 2%), slowing near the point, so arrival depends on MaxDistanceToGoal.
                transform.position = Vector3.Lerp(transform.position, _currentPoint.Current.position, Time.deltaTime * Speed);
                break;
        }

        // Comparing squared values avoids a square root; a threshold of 0.1 becomes 0.01.
        var _distanceSquared = (transform.position - _currentPoint.Current.position).sqrMagnitude;

        // if the distance is less than the specified granularity, we make it target the next point
        if (_distanceSquared < MaxDistanceToGoal * MaxDistanceToGoal)
        {
            _currentPoint.MoveNext();
        }
    }


    /// <summary>
    /// Runs before Start and on every re-enable, restarting the path from the first point.
    /// </summary>
    void OnEnable()
    {
        // With no Path, Start reports it.
        if (Path == null)
        {
            return;
        }
        InitState();
    }

    private void InitState()
    {
        // we grab the points enumerator
        _currentPoint = Path.GetPathEnumerator();
        // The first MoveNext yields point 0; an empty path leaves Current null.
        _currentPoint.MoveNext();

        // if there's no points, we do nothing and exit
        if (_currentPoint.Current == null)
        {
            return;
        }

        // we set our target's position to the current point's
        transform.position = _currentPoint.Current.position;
    }
}
