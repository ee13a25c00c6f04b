/*
 * Repeats the inherited enter handling every step a collider stays inside.
 */
using UnityEngine;

public class DragonHit : GiveDamageToPlayer
{
    
    private void OnTriggerStay2D(Collider2D col)
    {
        OnTriggerEnter2D(col);
    }
}
