using Torronor;
using UnityEngine;

/// <summary>
/// A helper that a boss summons from the pool. The player's hits wear it down, and at no HP it
/// goes back to the pool.
/// </summary>
public class EnemyAI : EnemyBase
{
    private float maxHP;

    public override void Awake()
    {
        base.Awake();
        maxHP = HP;
    }

    // A helper spawned again from the pool starts with full HP.
    void OnEnable()
    {
        HP = maxHP;
    }

    public override void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag(Tags.BOX_FIGHTING))
        {
            Hurt();
        }
        else if (col.CompareTag(Tags.BULLET_PLAYER))
        {
            PoolUtils.Despawn(col.transform);
            Hurt();
        }
    }

    private void Hurt()
    {
        HP -= ControllerManager.GetSongoku().attack;
        if (HP <= 0f)
            PoolUtils.Despawn(transform);
    }
}
