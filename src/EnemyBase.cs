using UnityEngine;

/// <summary>
/// Base of the bosses and their helpers.
/// </summary>
public class EnemyBase : CharacterBase
{
    public float HP;
    public float bulletSpeed;

    [HideInInspector]
    public Transform enemyTrans;
    [HideInInspector]
    public EnemyController2D enm2D;

    public override void Awake()
    {
        base.Awake();
        enemyTrans = transform;
        enm2D = GetComponent<EnemyController2D>();
    }

    // The motor is off while tweens move the boss.
    public void DeactiveMotorPlatform()
    {
        _motor.enabled = false;
    }

    public void ActiveMotorPlatform()
    {
        _motor.enabled = true;
    }
}
