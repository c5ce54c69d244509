/*
 * Runs a boss fight as a timed loop of attack phases built on DOTween sequences and paths instead
 * of Update. Each phase moves the boss to the next waypoint from GetTempStand and schedules
 * numberShoot shots fireRate seconds apart. The shot that brings the shared indexCheck counter up
 * to numberShoot resets it and starts the next phase, so the loop goes ActionStand1, ActionStand3,
 * ActionFly1, ActionFly2, ActionFly3, ActionStand2 and back. Two coroutine loops defined here turn
 * the boss toward the player and drop beams under a level-wide cap. Trigger hits lower HP through
 * Hurt, and at zero Death clears bullets and calls EndGame, whose DOTween.KillAll halts the phase
 * loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Boss5 : EnemyBase {
    /// <summary>
    /// Spine animation names set in the inspector; among them this class plays only fireAnimation,
    /// hitAnimation and deathAnimation.
    /// </summary>
    [UnityEngine.Header("Danh sách animation")]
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

    [UnityEngine.Header("Cấu hình boss")]
    public Transform stand1;
    public Transform stand2;
    public Transform stand3;
    public Transform fly1;
    public Transform fly2;
    public Transform fly3;
    /// <summary>
    /// Middle control point of the curved shots' paths, between where each shot starts and the
    /// player.
    /// </summary>
    public Transform bullet_point;
    public GameObject FireBoss;
    /// <summary>
    /// Spawn point of straight and curved shots from the boss; FlipLeft and FlipRight mirror its
    /// local x.
    /// </summary>
    public Transform gunTip;
    public float fireRate;
    /// <summary>
    /// Seconds SpawmBeam waits before each beam check.
    /// </summary>
    public float timeSpawnBeam;
    public int numberStar;
    /// <summary>
    /// Prefabs for helpers; ActionFly1 spawns one at random at standSpawn.
    /// </summary>
    public List<EnemyAI> enemies;
    public Transform standSpawn;

    //  Khai báo biến
    private int indexCheck;
    /// <summary>
    /// Current waypoint. ActionStand1 reads it directly, while every other phase advances it
    /// through GetTempStand first.
    /// </summary>
    private Transform tempStand;
    /// <summary>
    /// Set from HP in Start so the health bar can show current against starting HP.
    /// </summary>
    private float maxHP;
    /// <summary>
    /// True for 0.5 s after a hit; Hurt ignores hits while it is set.
    /// </summary>
    private bool isHurt;
    private bool isDie;
    /// <summary>
    /// Shots per phase, and the count indexCheck must reach before the next phase starts.
    /// </summary>
    public int numberShoot = 4;
    /// <summary>
    /// Factor in the flight time of curved shots; see ActionFly2.
    /// </summary>
    public int timeShootFollow = 4;
    /// <summary>
    /// Pool keys for each phase's bullets: skill1 in ActionStand1 and ActionStand3, skill2 for
    /// sideways shots, skill3 and skill4 for curved shots.
    /// </summary>
    private string skill1 = EncryptManager.decode("OC0YQgYQGTIGHRRzNAoeSwMO");
    private string skill2 = EncryptManager.decode("OC0YQgYQGS0rARRdUA==");
    private string skill3 = EncryptManager.decode("OC0YQgYQGS0rARRdVw==");
    private string skill4 = EncryptManager.decode("OC0YQgYQGS0rARRdVA==");

    //  Biểu đồ pha khởi tạo và các hàm init
    //-----------------------------------------------------------------
    void Start() {
        // ActionStand1 uses tempStand without advancing it, so it must already hold stand1 for the
        // first phase.
        tempStand = stand1;
        maxHP = HP;
        DeactiveMotorPlatform();

        // Coroutines are started by name, so renaming one of the IEnumerators breaks this call
        // without a compile error.
        StartCoroutine(EncryptManager.decode("IAcITQExBAIMDRNHDQEpQhYWFx4="));
        StartCoroutine(EncryptManager.decode("MB8MWQc3CBEE"));

        //  Khởi tạo state
        ActionStand1();
        Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyRgsdDA=="));
    }

    /// <summary>
    /// Every timeSpawnBeam seconds, spawns a beam at a random x between stand1 and stand3, raised
    /// by half the boss collider height. LevelManager.LimitBeam counts beams across the level, and
    /// no beam spawns while it is 3 or more. Runs until StopAllCoroutines in EndGame.
    /// </summary>
    IEnumerator SpawmBeam() {
        while (true) {
            yield return new WaitForSeconds(timeSpawnBeam);
            if (Torronor.SingletonGame<LevelManager>.Instance.LimitBeam < 3) {
                float point = Random.Range(stand1.position.x,stand3.position.x);
                Torronor.PoolUtils.Spawn(EncryptManager.decode("OC0ITwco"),new Vector3(point, stand1.position.y + collider2D.size.y/2f), Quaternion.identity);
                Torronor.SingletonGame<LevelManager>.Instance.LimitBeam++;
            }
        }
    }

    /// <summary>
    /// Once per physics step, faces the boss toward the player's x. While the player is dead the
    /// last facing is kept.
    /// </summary>
    IEnumerator CheckDirectionPlayer() {
        while (true) {
            yield return new WaitForFixedUpdate();
            if (!ControllerManager.GetSongoku().isDie) {
                if (enemyTrans.position.x < ControllerManager.GetSongoku().transform.position.x) {
                    FlipRight();
                } else {
                    FlipLeft();
                }
            }
        }
    }

    //  Lấy vị trí boss đang đứng
    //-------------------------------------------------------------
    Transform GetTempStand() {
        // Advances tempStand one waypoint and returns it; a null tempStand gives stand1. stand2
        // comes last in the loop, not between stand1 and stand3.
        if (tempStand == null) {
            tempStand = stand1;
        } else if (tempStand == stand1) {
            tempStand = stand3; 
        } else if (tempStand == stand3) {
            tempStand = fly1;
        } else if (tempStand == fly1) {
            tempStand = fly2;
        } else if (tempStand == fly2) {
            tempStand = fly3;
        } else if (tempStand == fly3) {
            tempStand = stand2;
        } else if (tempStand == stand2) {
            tempStand = stand1;
        }
        return tempStand;
    }

    //  Biểu đồ pha tấn công
    //---------------------------------------------------------------
    public void ActionStand1() {
        // Teleports with no tween. This is why ActionStand2 advances tempStand from stand2 to
        // stand1 before calling here.
        enemyTrans.position = tempStand.position;
        // Every shot is scheduled at once as its own sequence. With numberShoot 4 and fireRate 0.5
        // they fire at 0.5, 1.0, 1.5 and 2.0 s, and the 2.0 s shot starts the next phase. With
        // numberShoot 0 nothing is scheduled and the loop stops here.
        for (int i = 1; i <= numberShoot; i++) {
            DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(() => {
                Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyTx4BDBMC"));
                Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
                SetAnimationState(1, fireAnimation, false);
                var b = Torronor.PoolUtils.Spawn<BulletBoss>(skill1, gunTip.position, Quaternion.identity);
                b.Move(FlipFace, bulletSpeed);
                // indexCheck counts shots since the last phase change, across all phases. Only the
                // shot that makes it equal numberShoot resets it to 0 and moves on.
                indexCheck++;
                if (indexCheck == numberShoot) {
                    indexCheck = 0;
                    ActionStand3();
                }
            });
        }
    }
    public void ActionStand3() {
        // After a 1 s pause, teleports to the next waypoint, stand3 when coming from stand1, fires
        // the same straight volley, then hands over to ActionFly1.
        DOTween.Sequence().AppendInterval(1f).AppendCallback(() => {
            enemyTrans.position = GetTempStand().position;
            for (int i = 1; i <= numberShoot; i++) {
                DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(() => {
                    Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyTx4BDBMC"));
                    Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
                    SetAnimationState(1, fireAnimation, false);
                    var b = Torronor.PoolUtils.Spawn<BulletBoss>(skill1, gunTip.position, Quaternion.identity);
                    b.Move(FlipFace, bulletSpeed);
                    indexCheck++;
                    if (indexCheck == numberShoot) {
                        indexCheck = 0;
                        ActionFly1();
                    }
                });
            }
        });
    }
    public void ActionFly1() {
        // Two-point path from where the boss is to the next waypoint, fly1 in the usual order. It
        // runs 0.5 s after a 1 s delay.
        var stage = new Vector3[] { enemyTrans.position, GetTempStand().position };

        enemyTrans.DOPath(stage, 0.5f, PathType.Linear, PathMode.Ignore, 10, Color.green)
            .SetDelay(1f).SetEase(Ease.Linear)
            .OnComplete(() => { 
                // Two volleys fire at the same times, one from 1.5 units above stand1 with flag
                // false and one from above stand3 with flag true. Only the second volley counts
                // toward indexCheck, so each pair of shots moves the counter once.
                for (int i = 1; i <= numberShoot; i++) {
                    DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(() => {
                        Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyTx4BDBMC"));
                        Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
                        SetAnimationState(1, fireAnimation, false);
                        var b = Torronor.PoolUtils.Spawn<BulletBoss>(skill2, new Vector3(stand1.position.x, stand1.position.y + 1.5f), Quaternion.identity);
                        b.Move(false, bulletSpeed);
                    });
                }
                for (int i = 1; i <= numberShoot; i++) {
                    DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(() => {
                        Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
                        SetAnimationState(1, fireAnimation, false);
                        var b = Torronor.PoolUtils.Spawn<BulletBoss>(skill2, new Vector3(stand3.position.x, stand3.position.y + 1.5f), Quaternion.identity);
                        b.Move(true, bulletSpeed);
                        indexCheck++;
                        if (indexCheck == numberShoot) {
                            indexCheck = 0;
                            ActionFly2();
                        }
                    });
                }

                // Adds a helper only when no EnemyAI is in the scene. enemies must hold at least
                // one entry, since Random.Range(0, Count) is used as an index.
                if(FindObjectOfType<EnemyAI>() == false) {
                    Torronor.PoolUtils.Spawn(enemies[UnityEngine.Random.Range(0, enemies.Count)].transform, standSpawn.position, Quaternion.identity);
                }
            });
    }
    public void ActionFly2() {
        var stage = new Vector3[] { enemyTrans.position, GetTempStand().position };
        FireBoss.SetActive(true);
        // Same two-point path as ActionFly1, to fly2 in the usual order, but taking 1 s.
        enemyTrans.DOPath(stage, 1f, PathType.Linear, PathMode.Ignore, 10, Color.green)
           .SetDelay(1f).SetEase(Ease.Linear)
           .OnComplete(() => {
               for (int i = 1; i <= numberShoot; i++) {
                   DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(() => {
                       Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyTx4BDBMC"));
                       Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
                       SetAnimationState(1, fireAnimation, false);
                       var b = Torronor.PoolUtils.Spawn<BulletBoss>(skill3, gunTip.position, Quaternion.identity);
                       // Curved shots from the gun are drawn at twice unit scale.
                       b.transform.localScale = Vector3.one * 2;
                       // The path ends where the player is when the shot fires, so the shot lands
                       // there rather than tracking the player. bullet_point bends the Catmull-Rom
                       // curve between.
                       var stage2 = new Vector3[] { b.transform.position, bullet_point.position, ControllerManager.GetSongoku().transform.position };
                       // Flight time is bulletSpeed * timeShootFollow * fixedDeltaTime seconds.
                       // For example 10 * 4 * 0.02 gives 0.8 s, so a larger bulletSpeed makes the
                       // flight longer.
                       b.transform.DOPath(stage2, bulletSpeed * timeShootFollow * Time.fixedDeltaTime, PathType.CatmullRom, PathMode.TopDown2D, 10).SetLookAt(-1, null, null).SetEase(Ease.Linear)
                       .OnComplete(() => {
                           // On arrival, spawns at the bullet the same pooled object the boss
                           // spawns when hit, then removes the bullet. A tween killed by EndGame
                           // never reaches this.
                           Torronor.PoolUtils.Spawn(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="),b.transform.position,Quaternion.identity);
                           b.DestroyBullet();
                       });
                       indexCheck++;
                       if (indexCheck == numberShoot) {
                           indexCheck = 0;
                           ActionFly3();
                       }
                   });
               }
           });
    }
    /// <summary>
    /// Same as ActionFly2 but with skill4 bullets. It reaches fly3 in the usual order and then
    /// hands over to ActionStand2.
    /// </summary>
    public void ActionFly3() {
        var stage = new Vector3[] { enemyTrans.position, GetTempStand().position };
        FireBoss.SetActive(true);
        enemyTrans.DOPath(stage, 1f, PathType.Linear, PathMode.Ignore, 10, Color.green)
          .SetDelay(1f).SetEase(Ease.Linear)
          .OnComplete(() => {
              for (int i = 1; i <= numberShoot; i++) {
                  DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(() => {
                      Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyTx4BDBMC"));
                      Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
                      SetAnimationState(1, fireAnimation, false);
                      var b = Torronor.PoolUtils.Spawn<BulletBoss>(skill4, gunTip.position, Quaternion.identity);
                      b.transform.localScale = Vector3.one * 2;
                      var stage2 = new Vector3[] { b.transform.position, bullet_point.position, ControllerManager.GetSongoku().transform.position };
                      b.transform.DOPath(stage2, bulletSpeed * timeShootFollow * Time.fixedDeltaTime, PathType.CatmullRom, PathMode.TopDown2D, 10).SetLookAt(-1, null, null).SetEase(Ease.Linear)
                      .OnComplete(() => {
                          Torronor.PoolUtils.Spawn(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="), b.transform.position, Quaternion.identity);                          
                          b.DestroyBullet();
                      });
                      indexCheck++;
                      if (indexCheck == numberShoot) {
                          indexCheck = 0;
                          ActionStand2();
                      }
                  });
              }
          });
    }
    public void ActionStand2() {
        var stage = new Vector3[] { enemyTrans.position, GetTempStand().position };
        FireBoss.SetActive(true);
        // Moves to stand2 in the usual order in 0.5 s after a 1 s delay.
        enemyTrans.DOPath(stage, 0.5f, PathType.Linear, PathMode.Ignore, 10, Color.green)
          .SetDelay(1f).SetEase(Ease.Linear)
          .OnComplete(() => {
              // One-off opening: a camera shake and two skill2 shots from the gun with opposite
              // flags. Neither counts toward indexCheck.
              Torronor.SingletonGame<SmoothFollow>.Instance.ShakeCamera(.5f);
              Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyTx4BDBMC"));
              Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
              SetAnimationState(1, fireAnimation, false);
              var b = Torronor.PoolUtils.Spawn<BulletBoss>(skill2, gunTip.position, Quaternion.identity);
              b.Move(true, bulletSpeed);
              var c = Torronor.PoolUtils.Spawn<BulletBoss>(skill2, gunTip.position, Quaternion.identity);
              c.Move(false, bulletSpeed);

              var bulletTmp = new Vector3[] {fly1.position, fly3.position};
              for (int i = 1; i <= numberShoot; i++) {
                  // Each shot's start point is chosen now, at scheduling time, from fly1 or fly3.
                  // These shots keep their default scale.
                  var po = bulletTmp[Random.Range(0, bulletTmp.Length)];
                  DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(() => {
                      Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
                      SetAnimationState(1, fireAnimation, false);
                      var bl = Torronor.PoolUtils.Spawn<BulletBoss>(skill4, po, Quaternion.identity);
                      var stage2 = new Vector3[] { bl.transform.position, bullet_point.position, ControllerManager.GetSongoku().transform.position };
                      bl.transform.DOPath(stage2, bulletSpeed * timeShootFollow * Time.fixedDeltaTime, PathType.CatmullRom, PathMode.TopDown2D, 10).SetLookAt(-1, null, null).SetEase(Ease.Linear)
                      .OnComplete(() => {
                          Torronor.PoolUtils.Spawn(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="), bl.transform.position, Quaternion.identity);                          
                          bl.DestroyBullet();
                      });
                      indexCheck++;
                      if (indexCheck == numberShoot) {
                          indexCheck = 0;
                          // Advances tempStand from stand2 to stand1 before ActionStand1 reads it.
                          // Without this call the loop would restart at stand2.
                          GetTempStand();
                          ActionStand1();
                      }
                  });
              }
          });
    }
    //  Xử lý khi trúng đạn
    //---------------------------
    void FlipLeft() {
        FlipFaceAsisX(false);
        // Keeps the muzzle on the facing side, 0.51 units from the boss's center, with its y
        // unchanged.
        gunTip.localPosition = new Vector3(-0.51f, gunTip.localPosition.y);
    }
    void FlipRight() {
        FlipFaceAsisX(true);
        gunTip.localPosition = new Vector3(0.51f, gunTip.localPosition.y);
    }
    void Hurt() {
        if (!isHurt) {
            // Each accepted hit locks out further hits for 0.5 s.
            Torronor.SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyRh8HGQ=="));
            isHurt = true;
            SetAnimationState(1, hitAnimation, false);
            DOTween.Sequence().AppendInterval(.5f).AppendCallback(() => {
                isHurt = false;
            });
            // Damage equals the player's attack. HP 100 and attack 30 leave 70, and the bar shows
            // 70 of 100. HP may go below zero, and the bar gets that value before Death.
            HP -= ControllerManager.GetSongoku().attack;
            if (HP <= 0) {
                Torronor.SingletonGame<BossHP>.Instance.Show(HP, maxHP);
                Death();
            } else {
                Torronor.SingletonGame<BossHP>.Instance.Show(HP, maxHP);
            }
        }
    }
    void Death() {
        if (!isDie) {
            // Returns every BulletBoss in the scene to the pool so no shot outlives the boss.
            var guys = FindObjectsOfType<BulletBoss>();
            if (guys.Length > 0) {
                for (int i = 0; i < guys.Length; i++) {
                    Torronor.PoolUtils.Despawn(guys[i].transform);
                }
            }
            // Set after the sweep; guards against a second Death from later hits.
            isDie = true;
            SetAnimationState(0, deathAnimation, false);
            ActiveMotorPlatform();
            // EndGame's KillAll runs before the 2 s sequence below is created, so that sequence
            // survives to show the finish popup with numberStar and destroy the boss.
            EndGame();
            DOTween.Sequence().AppendInterval(2f).AppendCallback(() => {
                Torronor.SingletonGame<UIMainManager>.Instance.ShowPopupFinishBoss(numberStar);
                Destroy(gameObject);
            });
        }
    }
    //  Xử lý va chạm
    //----------------------------------
    public override void OnTriggerEnter2D(Collider2D col) {
        // Player melee boxes and player bullets both count as hits. Both spawn the same object at
        // the boss center raised by half its collider height. Player bullets are also returned to
        // the pool.
        if (col.CompareTag(Tags.BOX_FIGHTING)) {
            Torronor.PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="),
                new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2f), Quaternion.identity);
            Hurt();
        } else if (col.CompareTag(Tags.BULLET_PLAYER)) {
            Torronor.PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="),
                new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2f), Quaternion.identity);
            Torronor.PoolUtils.Despawn(col.transform);
            Hurt();
        }
    }
    public void EndGame() {
        // The tweens are killed without completing, so no OnComplete fires. This stops the phase
        // chain, which runs entirely on tweens.
        DOTween.KillAll();
        // Stops every coroutine on this component, which ends the facing and beam loops.
        StopAllCoroutines();
        // Hands the end of the level to ControllerManager after this boss's own tweens and loops
        // are stopped.
        Torronor.SingletonGame<ControllerManager>.Instance.EndLevel();
    }
}
