/*
 * Calls DestroyObject on a MyHealth on this object or a parent when a "Player"-tagged collider
 * enters.
 */
using UnityEngine;

public class PlayerDetection : MonoBehaviour
{
    
    private void OnTriggerEnter2D(Collider2D col)
    {
        MyHealth health = GetComponentInParent<MyHealth>();
        if (col.gameObject.tag == "Player" && health != null)
        {
            health.DestroyObject();
        }
    }
}
