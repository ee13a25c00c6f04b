using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Yields waypoints in ping-pong order (0,1,2,1,0,1…) and, when CanFlip is set, flips ObjectFlip
/// each time the direction reverses.
/// </summary>
public class PathDefinitionFlip : MonoBehaviour, IPlayerRespawnListener
{
    /// <summary>
    /// Enumerator state lives in these fields, so every enumerator from this instance and the
    /// respawn handler read and write the same values.
    /// </summary>
    protected int _direction;
    protected int index;
    public bool CanFlip;
    public Transform[] DefinitionPoints;
    public GameObject ObjectFlip;
    public enum FlipMode
    {
        xFlip,
        yFlip
    }
    public FlipMode flipMode;

    private Vector3 _startPostion;
    // Use this for initialization
    public void Start()
    {
        // Respawn moves ObjectFlip back to this position.
        _startPostion = ObjectFlip.transform.position;
    }

    /// <summary>
    /// The first visit to point 0 is the initial departure, not a return, so it must not flip.
    /// </summary>
    private bool _checkFirstTime = true;
    /// <summary>
    /// Searches for an enumerator on the definition path.
    /// </summary>
    /// <returns>The path enumerator.</returns>
    public virtual IEnumerator<Transform> GetPathEnumerator()
    {
        // if we don't have at least one point, we'll return
        if ((DefinitionPoints == null) || (DefinitionPoints.Length < 1))
        {
            yield break;
        }

        // this is the direction we'll go through the path
        _direction = 1;
        // the index we start from
        index = 0;

        // we do this until we're destroyed or disabled
        while (true)
        {
            // we return the current point
            yield return DefinitionPoints[index];

            // if our path has a single point, we don't move on
            if (DefinitionPoints.Length == 1)
            {
                // With one point the index never changes, so the same point is yielded forever.
                continue;
            }

            // we determine the next point's index
            if (index <= 0)
            {
                _direction = 1;

                if (CanFlip)
                {
                    if (_checkFirstTime)
                    {
                        _checkFirstTime = false;
                    }
                    else
                    {
                        FlipObject();
                    }
                }
            }
            else if (index >= DefinitionPoints.Length - 1)
            {
                // At the last point, reverse; with 3 points the indices run 0,1,2,1,0.
                _direction = -1;

                if (CanFlip)
                {
                    FlipObject();
                }
            }
            index = index + _direction;

        }
    }

    /// <summary>
    /// Draws lines between the points when selected
    /// </summary>
    public virtual void OnDrawGizmos()
    {
        if ((DefinitionPoints == null) || (DefinitionPoints.Length < 2))
        {
            return;
        }

        // we create a temporary array to store the non-null points, by looping through the whole array
        var _tmp = DefinitionPoints.Where(t => t != null).ToList();
        if (_tmp.Count < 2)
        {
            return;
        }
        for (var i = 1; i < _tmp.Count; i++)
        {
            Gizmos.DrawLine(_tmp[i - 1].position, _tmp[i].position);
        }
    }


    public virtual void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player)
    {
        // Deactivating and reactivating around the reset re-runs OnDisable and OnEnable on
        // ObjectFlip's components.
        ObjectFlip.SetActive(false);
        ObjectFlip.transform.position = _startPostion;
        _checkFirstTime = true;
        index = 0;
        _direction = 1;
        if (CanFlip)
        {
            // With _direction reset to 1, this restores the forward-facing scale.
            FlipObject();
        }
        ObjectFlip.SetActive(true);
    }

    /// <summary>
    /// Sets the chosen scale axis to exactly 1 or -1, so any other magnitude on that axis, such as
    /// 2, becomes 1.
    /// </summary>
    void FlipObject()
    {
        var _scale = ObjectFlip.transform.localScale;
        switch (flipMode)
        {
            case FlipMode.xFlip:
                _scale.x = _direction;
                break;
            case FlipMode.yFlip:
                _scale.y = _direction;
                break;
        }
        ObjectFlip.transform.localScale = _scale;
    }
}
