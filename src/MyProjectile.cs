/*
 * A projectile that moves itself each frame and is destroyed on any hit. Hitting a damageable
 * target deals Damage, unless the target is an immortal Player, in which case the projectile keeps
 * flying. Hitting anything else leaves an optional BulletFall effect for one second. When the
 * projectile itself takes damage, it awards PointsToGiveToPlayer if the hitting projectile's owner
 * is a character.
 */
using UnityEngine;

public class MyProjectile : Projectile, CanTakeDamage
{
    #region Publics
    public int Damage;
    public GameObject BulletFall;
    public int PointsToGiveToPlayer;
    #endregion

    #region UnityCallbacks
    protected virtual void Update()
    {
        // Only the size of InitialVelocity.x counts: a launch x of -4 with Speed 6 gives 10 units
        // per second along Direction.
        transform.Translate(Direction * ((Mathf.Abs(InitialVelocity.x) + Speed) * Time.deltaTime));
    }
    #endregion

    #region Private
    /// <summary>
    /// When a projectile that has points hits something that's not the player, we destroy it
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="instigator"></param>
    public virtual void TakeDamage(int damage, GameObject instigator)
    {
        // Zero points skips the owner lookup, but the projectile is destroyed either way.
        if (PointsToGiveToPlayer != 0)
        {
            Projectile projectile = instigator.GetComponent<Projectile>();

            if (projectile != null)
            {
                if (projectile.Owner.GetComponent<CharacterBehavior>() != null)
                {
                    PersistentSingleton<GameManager>.Instance.AddPoints(PointsToGiveToPlayer);
                }
            }
        }

        DestroyProjectile();
    }

    protected override void OnCollideOther(Collider2D collider)
    {
        DestroyProjectile();
    }
    protected override void OnCollideTakeDamage(Collider2D collider, CanTakeDamage takeDamage)
    {
        
        CharacterBehavior characterBehavior = collider.GetComponent<CharacterBehavior>();

        bool isImmortal = characterBehavior != null && characterBehavior.BehaviorState.IsImmortal;
        
        // Only the combination of immortal and Player-tagged is spared; an immortal character with
        // another tag still takes Damage.
        if (!isImmortal || collider.gameObject.tag != "Player")
        {
            takeDamage.TakeDamage(Damage, gameObject);
            Destroy(gameObject);
        }
    }

    protected virtual void DestroyProjectile()
    {
        if (BulletFall != null)
        {
            GameObject fall = Instantiate(BulletFall, transform.position, transform.rotation);
            // The effect object is removed after one second, independently of this projectile.
            Destroy(fall, 1f);
        }
        Destroy(gameObject);
    }
    #endregion
}
