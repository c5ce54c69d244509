/*
 * Drives a boss that loops through four attack phases and takes damage from the player. The phases
 * are chained by DOTween callbacks. Each phase schedules numberShoot timed shots, and the shared
 * indexCheck counter starts the next phase on the last shot, then resets to 0. The last phase
 * hands back to the first after 2 seconds, so the loop runs until EndGame kills every tween and
 * coroutine. Hits lower HP by the player's attack, with a 0.5 second window in which further hits
 * are ignored.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;
using DG.Tweening;
using Torronor;

public class BossTenshinhan : EnemyBase
{
    [Header("Danh sách animation")]
    [SpineAnimation]
    public string fireAnimation;
    [SpineAnimation]
    public string walkAnimation;
    [SpineAnimation]
    public string jumpAnimation;
    [SpineAnimation]
    public string idleAnimation;
    [SpineAnimation]
    public string deathAnimation;
    [SpineAnimation]
    public string hitAnimation;
    [SpineAnimation]
    public string defiantAnimation;

    [Header("Cấu hình boss")]
    public Transform pointStand1;
    public Transform pointStand2;
    public Transform pointFly;
    public GameObject FireBoss;
    public Transform pointBullet1;
    public Transform pointBullet2;
    public Transform gunTip;
    public float fireRate;
    public float timeSpawnBeam;
    public int numberStar;
    public int numberShoot = 4;
    /// <summary>
    /// Counts shots fired in the current phase and is shared by all phases; it only reaches
    /// numberShoot on the final scheduled callback.
    /// </summary>
    private int indexCheck;
    /// <summary>
    /// Stand point used by skill 1; it is toggled by GetTempStand before skill 3.
    /// </summary>
    private Transform tempStand;
    private float maxHP;
    private bool isHurt;
    private bool isDie;

    string skill1 = EncryptManager.decode("OC0YQgYQGS0rARRdUA==");
    string skill2 = EncryptManager.decode("OC0YQgYQGS0rARRdVg==");
    string skill3 = EncryptManager.decode("OC0YQgYQGS0rARRdUQ==");
    string skill4 = EncryptManager.decode("OC0YQgYQGS0rARRdVw==");

    /// <summary>
    /// Seeding tempStand with pointStand1 means the first GetTempStand call returns pointStand2.
    /// </summary>
    void Start()
    {
        tempStand = pointStand1;
        maxHP = HP;
        DeactiveMotorPlatform();
        // Starts coroutines by their decoded names, so the names must match methods on this class.
        StartCoroutine(EncryptManager.decode("IAcITQExBAIMDRNHDQEpQhYWFx4="));
        StartCoroutine(EncryptManager.decode("MB8MWQc3CBEE"));
        ActionShootSkill1(); //skill bắn 1
    }

    IEnumerator SpawmBeam()
    {
        while (true)
        {
            yield return new WaitForSeconds(timeSpawnBeam);
            // At most 3 beams are kept alive through the level-wide LimitBeam counter, which is
            // increased here and not decreased in this class.
            if (LevelManager.Instance.LimitBeam < 3)
            {
                // X is random between the two stand points; Y sits half the collider height above
                // pointStand1.
                var point = new Vector3(Random.Range(pointStand1.position.x, pointStand2.position.x), pointStand1.position.y + collider2D.size.y / 2);
                PoolUtils.Spawn(EncryptManager.decode("OC0ITwco"), point, Quaternion.identity);
                LevelManager.Instance.LimitBeam++;
            }
        }
    }

    IEnumerator CheckDirectionPlayer()
    {
        while (true)
        {
            yield return new WaitForFixedUpdate();
            if (!ControllerManager.GetSongoku().isDie)
            {
                if (enemyTrans.position.x < ControllerManager.GetSongoku().transform.position.x)
                {
                    FlipRight();
                }
                else
                {
                    FlipLeft();
                }
            }
        }
    }

    /// <summary>
    /// Snaps the boss to tempStand, then schedules numberShoot single shots. With fireRate 0.5 and
    /// numberShoot 4, they fire at 0.5, 1.0, 1.5 and 2.0 seconds. If numberShoot is 0 or less,
    /// nothing fires and the phase chain stops.
    /// </summary>
    void ActionShootSkill1()
    {
        enemyTrans.position = tempStand.position;
        for (var i = 1; i <= numberShoot; i++)
        {
            DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(() =>
            {
                SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
                SetAnimationState(1, fireAnimation, false);
                var bullet = PoolUtils.Spawn<BulletBoss>(skill1, gunTip.position, Quaternion.identity);
                bullet.Move(FlipFace, bulletSpeed);
                indexCheck++;
                // Only the final callback matches here. Resetting after the call is fine because
                // the next phase only schedules tweens and does not count shots yet.
                if (indexCheck == numberShoot)
                {
                    ActionShootSkill2();
                    indexCheck = 0;
                }
            });
        }
    }

    /// <summary>
    /// Moves to pointFly over 1 second after a 1 second delay, shows FireBoss, and then fires the
    /// 8-way bursts.
    /// </summary>
    void ActionShootSkill2()
    {
        var path = new[] { enemyTrans.position, pointFly.position };
        enemyTrans.DOPath(path, 1, color: Color.green).SetDelay(1).SetEase(Ease.Linear).OnComplete(() =>
        {
            FireBoss.SetActive(true);
            for (var i = 1; i <= numberShoot; i++)
            {
                DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(() =>
                {
                    SetAnimationState(1, fireAnimation, false);
                    SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXA=="));
                    // Eight bullets rotated in 45 degree steps cover 0 to 315 degrees, a full
                    // ring.
                    for (var k = 0; k < 8; k++)
                    {
                        var bullet = PoolUtils.Spawn<BulletBoss>(skill2, gunTip.position, Quaternion.Euler(0, 0, 45 * k));
                        bullet.Move(FlipFace, bulletSpeed);
                    }
                    indexCheck++;
                    if (indexCheck == numberShoot)
                    {
                        ActionShootSkill2Expand();
                        indexCheck = 0;
                    }
                });
            }
        });
    }

    /// <summary>
    /// Each burst picks pointBullet1 or pointBullet2 at random as the ring's origin, instead of the
    /// gun tip.
    /// </summary>
    void ActionShootSkill2Expand()
    {
        var PTrans = new Transform[] { pointBullet1, pointBullet2 };
        for (var i = 1; i <= numberShoot; i++)
        {
            DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(() =>
            {
                SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
                SetAnimationState(1, fireAnimation, false);
                var temp = PTrans[Random.Range(0, PTrans.Length)].position;
                for (var k = 0; k < 8; k++)
                {
                    var bullet = PoolUtils.Spawn<BulletBoss>(skill4, temp, Quaternion.Euler(0, 0, 45 * k));
                    bullet.Move(FlipFace, bulletSpeed);
                }
                indexCheck++;
                if (indexCheck == numberShoot)
                {
                    ActionShootSkill3();
                    indexCheck = 0;
                }
            });
        }
    }

    void ActionShootSkill3()
    {
        // GetTempStand flips the stand, so each cycle ends on the other stand, and skill 1 then
        // snaps to that same stand.
        var path = new[] { enemyTrans.position, GetTempStand().position };
        enemyTrans.DOPath(path, 0.5f, color: Color.green).SetDelay(1).SetEase(Ease.Linear).OnComplete(() =>
        {
            SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXQ=="));
            FireBoss.SetActive(false);
            SetAnimationState(1, fireAnimation, false);
            var bullet1 = PoolUtils.Spawn<BulletBoss>(skill3, enemyTrans.position, Quaternion.identity);
            // The two bullets get opposite flags in the slot that other shots fill with FlipFace,
            // so they leave in opposite directions.
            bullet1.Move(true, bulletSpeed);
            var bullet2 = PoolUtils.Spawn<BulletBoss>(skill3, enemyTrans.position, Quaternion.identity);
            bullet2.Move(false, bulletSpeed);
            DOTween.Sequence().AppendInterval(2).AppendCallback(() =>
            {
                ActionShootSkill1();
            });
        });
    }

    /// <summary>
    /// Alternates between the two stand points. Null or any value other than pointStand1 gives
    /// pointStand1, and pointStand1 gives pointStand2.
    /// </summary>
    Transform GetTempStand()
    {
        if (tempStand == null)
        {
            tempStand = pointStand1;
        }
        else if (tempStand == pointStand1)
            tempStand = pointStand2;
        else
        {
            tempStand = pointStand1;
        }
        return tempStand;
    }

    void FlipLeft()
    {
        FlipFaceAsisX(false);
        // Mirrors the gun tip's local X to -0.51 while keeping its Y, so shots come from the
        // facing side.
        gunTip.localPosition = new Vector3(-0.51f, gunTip.localPosition.y);
    }

    void FlipRight()
    {
        FlipFaceAsisX(true);
        gunTip.localPosition = new Vector3(0.51f, gunTip.localPosition.y);
    }

    void Hurt()
    {
        // isHurt blocks repeat damage for 0.5 seconds after a hit, even if several triggers arrive
        // in that time.
        if (!isHurt)
        {
            SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcQIcGQ=="));
            isHurt = true;
            SetAnimationState(1, hitAnimation, false);
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() =>
            {
                isHurt = false;
            });
            // The HP bar is updated in both branches. Death is only called once HP reaches 0 or
            // below, and HP can go negative.
            HP -= ControllerManager.GetSongoku().attack;
            if (HP <= 0)
            {
                BossHP.Instance.Show(HP, maxHP);
                Death();
            }
            else
            {
                BossHP.Instance.Show(HP, maxHP);
            }
        }
    }

    void Death()
    {
        // isDie keeps a second death from despawning bullets and ending the level again.
        if (!isDie)
        {
            // Clears every BulletBoss in the scene back to the pool so no boss shot stays live
            // after death.
            var bulletBoss = FindObjectsOfType<BulletBoss>();
            if (bulletBoss.Length > 0)
            {
                for (var i = 0; i < bulletBoss.Length; i++)
                {
                    PoolUtils.Despawn(bulletBoss[i].transform);
                }
            }
            isDie = true;
            SetAnimationState(0, deathAnimation, false);
            ActiveMotorPlatform();
            // EndGame kills all tweens, so the popup sequence below must be created after it or it
            // would be killed too.
            EndGame();
            DOTween.Sequence().AppendInterval(2).AppendCallback(() =>
            {
                UIMainManager.Instance.ShowPopupFinishBoss(numberStar);
                Destroy(gameObject);
            });
        }
    }

    public override void OnTriggerEnter2D(Collider2D col)
    {
        // Both hit types spawn the same effect half the collider height above the boss. Only
        // player bullets are despawned, because the fighting box belongs to the player.
        if (col.CompareTag(Tags.BOX_FIGHTING))
        {
            PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="), new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2), Quaternion.identity);
            Hurt();
        }
        else if (col.CompareTag(Tags.BULLET_PLAYER))
        {
            PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="), new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2), Quaternion.identity);
            PoolUtils.Despawn(col.transform);
            Hurt();
        }
    }

    public void EndGame()
    {
        // Kills every tween globally, including pending attack sequences and the hurt reset, and
        // stops this object's coroutines before the level ends.
        DOTween.KillAll();
        StopAllCoroutines();
        ControllerManager.Instance.EndLevel();
    }
}
