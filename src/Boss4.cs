/*
 * Drives a boss fight: Start launches three looping coroutines by name, which tween the boss
 * between point lists, fire pooled bullets, keep it facing the player and spawn beams under a
 * level-wide cap. Move and MoveDown count down numberTop and numberDown, and each stops one named
 * coroutine and starts another when its counter reaches zero. Hits from the player's fighting box
 * or bullets go through Hurt, which updates the BossHP bar and calls Death once HP is zero or
 * below. Death clears boss bullets and calls EndGame, which kills all tweens and coroutines, then
 * shows the finish popup two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Torronor;
using Spine.Unity;
using UnityEngine;

public class Boss4 : EnemyBase
{
    [SpineAnimation]
    [Header("Danh sách animation")]
    public string fireAnimation;

    [SpineAnimation] public string walkAnimation;
    [SpineAnimation] public string jumpAnimation;
    [SpineAnimation] public string idleAnimation;
    [SpineAnimation] public string deathAnimation;
    [SpineAnimation] public string hitAnimation;
    [SpineAnimation] public string defiantAnimation;

    [Header("Cấu hình boss")]
    public List<Transform> points;

    public List<Transform> pointDowns;
    public List<Transform> pointGrass;
    public List<Transform> pointBeam;
    public Transform gunTip;

    public float fireRate;
    public float timeSpawnBeam;
    public int numberStar;
    /// <summary>
    /// Starting HP captured in Start, used as the denominator for the health bar.
    /// </summary>
    private float maxHP;
    /// <summary>
    /// While true, further hits are ignored; a 0.5 s tween in Hurt clears it.
    /// </summary>
    private bool isHurt;
    /// <summary>
    /// Arrivals left before handing over; starts at 6 but is reset to 5 by MoveDown.
    /// </summary>
    private int numberTop = 6;
    private int numberDown = 2;
    public int numberShoot = 4;

    private void Start()
    {
        // Must run before any damage so the bar's maximum is the full HP.
        maxHP = HP;
        DeactiveMotorPlatform();
        // StartCoroutine with a string only finds coroutines on this component, and only
        // coroutines started this way can be stopped by name later.
        StartCoroutine(EncryptManager.decode("LgAbSw=="));
        StartCoroutine(EncryptManager.decode("IAcITQExBAIMDRNHDQEpQhYWFx4="));
        StartCoroutine(EncryptManager.decode("MB8MWQc3CBEE"));
    }

    private IEnumerator SpawmBeam()
    {
        while (true)
        {
            // Waiting first means the first beam appears only after timeSpawnBeam seconds.
            yield return new WaitForSeconds(timeSpawnBeam);
            // LimitBeam lives on LevelManager and is shared; this method only increments it, so
            // beams stop once the count reaches 3.
            if (SingletonGame<LevelManager>.Instance.LimitBeam < 3)
            {
                // Random x between the two beam points; y is lifted by half this boss's collider
                // height.
                var point = Random.Range(pointBeam[0].position.x, pointBeam[1].position.x);
                PoolUtils.Spawn(EncryptManager.decode("OC0ITwco"),
                    new Vector3(point, pointBeam[0].position.y + collider2D.size.y / 2f),
                    Quaternion.identity);
                SingletonGame<LevelManager>.Instance.LimitBeam++;
            }
        }
    }

    private IEnumerator Move()
    {
        while (true)
        {
            // Integer Random.Range excludes the maximum, so the wait is 3, 4 or 5 seconds, always
            // longer than the 2 s tween, so moves never overlap.
            yield return new WaitForSeconds(Random.Range(3, 6));
            var p = points[Random.Range(0, points.Count)];
            enemyTrans.DOMove(p.position, 2f).OnComplete(() =>
            {
                Shoot();
                numberTop--;
                // With numberTop at 6, the sixth arrival stops this loop and starts the other
                // phase.
                if (numberTop == 0)
                {
                    StopCoroutine(EncryptManager.decode("LgAbSw=="));
                    StartCoroutine(EncryptManager.decode("LgAbSy4aGh4="));
                    numberDown = 2;
                }
            });
        }
    }

    private IEnumerator MoveDown()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(3, 6));
            var p = pointDowns[Random.Range(0, pointDowns.Count)];
            enemyTrans.DOMove(p.position, 2f).OnComplete(() =>
            {
                Shoot1();
                numberDown--;
                if (numberDown == 0)
                {
                    StopCoroutine(EncryptManager.decode("LgAbSy4aGh4="));
                    StartCoroutine(EncryptManager.decode("LgAbSw=="));
                    // Later top phases last five arrivals instead of six.
                    numberTop = 5;
                }
            });
        }
    }

    private IEnumerator CheckDirectionPlayer()
    {
        while (true)
        {
            yield return new WaitForFixedUpdate();
            // Facing is frozen while the player is dead.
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

    private void Shoot()
    {
        // Two shots, fired 0.5 s and 1.0 s after the call.
        for (var i = 0; i < 2; i++)
        {
            DOTween.Sequence().AppendInterval(i * 0.5f + 0.5f).AppendCallback(() =>
            {
                SetAnimationState(1, fireAnimation);
                var bullet = PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OC0YQgYQGS0rARRdVw=="),
                    gunTip.position, Quaternion.identity);
                var target = ControllerManager.GetSongoku().transform.position;
                // Duration grows with bulletSpeed: bulletSpeed 10 with fixedDeltaTime 0.02 gives
                // 10*5*0.02 = 1 s. The target is captured at fire time, 0.2 above the player.
                bullet.transform
                    .DOMove(new Vector3(target.x, target.y + 0.2f), bulletSpeed * 5f * Time.fixedDeltaTime)
                    .OnComplete(() =>
                    {
                        // On arrival an effect spawns where the bullet stopped, then the bullet is
                        // removed.
                        PoolUtils.Spawn(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="), bullet.transform.position,
                            Quaternion.identity);
                        bullet.DestroyBullet();
                    });
            });
        }
    }

    private void Shoot1()
    {
        SetAnimationState(1, fireAnimation);
        // Needs at least two pointGrass entries; the two bullets get opposite flags for Move.
        var bullet1 = PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OC0YQgYQGS0rARRdUQ=="), pointGrass[0].position, Quaternion.identity);
        bullet1.Move(true, bulletSpeed);
        var bullet2 = PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OC0YQgYQGS0rARRdUQ=="), pointGrass[1].position, Quaternion.identity);
        bullet2.Move(false, bulletSpeed);
    }

    private void FlipLeft()
    {
        FlipFaceAsisX(false);
        // Mirrors the gun tip to x = -1.03 locally, keeping its height.
        gunTip.localPosition = new Vector3(-1.03f, gunTip.localPosition.y);
    }

    private void FlipRight()
    {
        FlipFaceAsisX(true);
        gunTip.localPosition = new Vector3(1.03f, gunTip.localPosition.y);
    }
    

    private void Hurt()
    {
        if (isHurt == false)
        {
            SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyRh8HGQ=="));
            isHurt = true;
            SetAnimationState(1, hitAnimation);
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(() => { isHurt = false; });
            // Damage per hit equals the player's attack value.
            HP -= ControllerManager.GetSongoku().attack;

            if (HP <= 0)
            {
                SingletonGame<BossHP>.Instance.Show(HP, maxHP);
                Death();
            }
            else
                SingletonGame<BossHP>.Instance.Show(HP, maxHP);
        }
    }

    private bool isDie;

    private void Death()
    {
        if (isDie == false)
        {
            // Every active BulletBoss in the scene goes back to the pool, not only this boss's.
            BulletBoss[] bullets = FindObjectsOfType<BulletBoss>();
            if (bullets.Length > 0)
            {
                for (int i = 0; i < bullets.Length; i++)
                {
                    PoolUtils.Despawn(bullets[i].transform);
                }
            }
            
            // Guards against a second hit running the death sequence again.
            isDie = true;
            SetAnimationState(0, deathAnimation);
            ActiveMotorPlatform();
            EndGame();
            // The 2 s delay leaves time for the death animation before the popup and destroy.
            DOTween.Sequence().AppendInterval(2f).AppendCallback(() =>
            {
                SingletonGame<UIMainManager>.Instance.ShowPopupFinishBoss(numberStar);
                Destroy(gameObject);
            });
        }
    }

    public override void OnTriggerEnter2D(Collider2D col)
    {
        // Both hit types spawn an effect at half the collider height; only player bullets are
        // despawned.
        if (col.CompareTag(Tags.BOX_FIGHTING) )
        {
            PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="),
                new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2f),
                Quaternion.identity);
            Hurt();
        }
        else if (col.CompareTag(Tags.BULLET_PLAYER))
        {
            PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="),
                new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2f),
                Quaternion.identity);
            PoolUtils.Despawn(col.transform);
            Hurt();
        }
    }

    public void EndGame()
    {
        // The running tweens are dropped, not completed, so no OnComplete shoots after death.
        DOTween.KillAll();
        // Stops the movement, facing and beam loops so nothing acts after the level ends.
        StopAllCoroutines();
        SingletonGame<ControllerManager>.Instance.EndLevel();
    }
}
