/*
 * Periodically fires a projectile toward the player, but only when a ray toward the player hits
 * the "DragonFire" layer within ShootDistance.
 */
using UnityEngine;

public class DragonFire : MonoBehaviour
{
    public Projectile Projectile;
    public Transform BulletFireLocation;
    public float FireRate = 1f;
    public float ShootDistance = 10f;

    /// <summary>
    /// Seconds left until the next shot; it starts at zero, so the first check may fire at once.
    /// </summary>
    protected float _canFireIn;
    protected CorgiController _controller;
    protected Transform _target;

    protected virtual void Start()
    {
        // 玩家的transform
        _target = GameManager.Instance.Player.transform;
        // 自身的控制组件
        _controller = GetComponent<CorgiController>();
    }

    protected virtual void FixedUpdate()
    {
        // Counts down each physics step and skips the ray cast and shot until the cooldown is used
        // up.
        if ((_canFireIn -= Time.deltaTime) > 0)
            return;

        // 自身的位置
        Vector3 mainPos = transform.position;
        // 与玩家的距离
        float dis = Vector3.Distance(_target.position, mainPos);
        // 射线的方向
        Vector2 dir = (_target.position - mainPos).normalized;
        // 射线的起点
        Vector2 rayPos = new Vector2(mainPos.x, mainPos.y - (transform.localScale.y/2));
        
        // 朝玩家方向发射射线检测
        RaycastHit2D hit2D = Physics2D.Raycast(rayPos, dir, ShootDistance, 1 << LayerMask.NameToLayer("DragonFire"));
        // With no hit the cooldown is not reset, so the check runs again next step.
        if (!hit2D) return;
        
        var obj = Instantiate(Projectile, BulletFireLocation.position, BulletFireLocation.rotation);
        obj.Initialize(gameObject, dir, _controller.Speed);
        // For example, FireRate 1 allows at most one shot per second.
        _canFireIn = FireRate;
    }
}
