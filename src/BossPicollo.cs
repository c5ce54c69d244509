/*
 * A boss whose fight is a loop of phases chained by DOTween callbacks. Phase 1 fires from a stand
 * point, then it moves to the next stand for volleys, flies to pointFly to drop two minions, and
 * rests at pointIdle until no EnemyAI remains. Phase 3 fires from the next stand, and 1.5 s later
 * phase 1 starts again. indexCheck counts shot callbacks within a phase and hands off to the next
 * phase when it reaches numberShoot. Coroutines started by name in Start run alongside the loop.
 * Hits go through Hurt to BossHP, and Death clears bullets, ends the level and shows the finish
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Torronor;
using UnityEngine;

public class BossPicollo : EnemyBase
{
	/// <summary>
	/// Shots per phase, and also the indexCheck value that triggers the next phase.
	/// </summary>
	public int numberShoot = 4;

	[Header("Cấu hình boss")]
	public Transform pointStand1;

	public Transform pointStand2;

	public Transform pointStand3;

	public Transform pointFly;

	public Transform pointIdle;

	public Transform pointBullet1;

	public Transform pointBullet2;

	/// <summary>
	/// Pool names passed to PoolUtils.Spawn; skill1 is fired in phases 1 and 3, skill2 in the
	/// volley phase.
	/// </summary>
	private string skill1 = EncryptManager.decode("OC0YQgYQGS0rARRdUA==");

	private string skill2 = EncryptManager.decode("OC0YQgYQGS0rARRdVg==");

	private string skill3 = EncryptManager.decode("OC0YQgYQGS0rARRdUQ==");

	private string skill4 = EncryptManager.decode("OC0YQgYQGS0rARRdVw==");

	public GameObject FireBoss;

	[SpineAnimation("", "")]
	[Header("Danh sách animation")]
	public string fireAnimation;

	[SpineAnimation("", "")]
	public string walkAnimation;

	[SpineAnimation("", "")]
	public string jumpAnimation;

	[SpineAnimation("", "")]
	public string idleAnimation;

	[SpineAnimation("", "")]
	public string deathAnimation;

	[SpineAnimation("", "")]
	public string hitAnimation;

	[SpineAnimation("", "")]
	public string defiantAnimation;

	public Transform gunTip;

	public float fireRate;

	public float timeSpawnBeam;

	public float timeSpawnEnemy;

	public List<EnemyAI> enemies;

	public int numberStar;

	/// <summary>
	/// Reset to 0 as soon as it equals numberShoot, so each phase counts from zero.
	/// </summary>
	private int indexCheck;

	/// <summary>
	/// The current stand point; GetTempStand advances it each time it is called.
	/// </summary>
	private Transform tempStand;

	private float maxHP;

	private bool isHurt;

	private bool isDie;

	/// <summary>
	/// tempStand must be set before ActionShootSkill1 snaps the boss to it. The motor platform
	/// stays deactivated until Death reactivates it.
	/// </summary>
	private void Start()
	{
		tempStand = pointStand1;
		maxHP = HP;
		DeactiveMotorPlatform();
		StartCoroutine(EncryptManager.decode("IAcITQExBAIMDRNHDQEpQhYWFx4="));
		StartCoroutine(EncryptManager.decode("MB8MWQc3CBEE"));
		ActionShootSkill1();
	}

	/// <summary>
	/// Spawns at a random x between stand 1 and stand 2 only while LevelManager's LimitBeam is
	/// below 3, and increments it on each spawn.
	/// </summary>
	private IEnumerator SpawmBeam()
	{
		while (true)
		{
			yield return new WaitForSeconds(timeSpawnBeam);
			if (SingletonGame<LevelManager>.Instance.LimitBeam < 3)
			{
				float point = UnityEngine.Random.Range(pointStand1.position.x, pointStand2.position.x);
				PoolUtils.Spawn(EncryptManager.decode("OC0ITwco"), new Vector3(point, pointStand1.position.y + collider2D.size.y / 2f), Quaternion.identity);
				SingletonGame<LevelManager>.Instance.LimitBeam++;
			}
		}
	}

	private IEnumerator CheckDirectionPlayer()
	{
		while (true)
		{
			// The boss faces the player each physics step and stops turning once the player is
			// dead.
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
	/// The boss snaps to tempStand and schedules shots at fireRate·i with i starting at 1, so with
	/// 4 shots and fireRate 0.5 they land at 0.5, 1.0, 1.5 and 2.0 s. Each shot sends one skill1
	/// bullet each way.
	/// </summary>
	private void ActionShootSkill1()
	{
		enemyTrans.position = tempStand.position;
		for (int i = 1; i <= numberShoot; i++)
		{
			DOTween.Sequence().AppendInterval(fireRate * (float)i).AppendCallback(delegate
			{
				SoundManager.Instance.PlaySound(EncryptManager.decode("EwYOcRkeBBwFXw=="));
				SetAnimationState(1, fireAnimation, false);
				BulletBoss bulletBoss = PoolUtils.Spawn<BulletBoss>(skill1, gunTip.position, Quaternion.identity);
				bulletBoss.Move(true, bulletSpeed);
				BulletBoss bulletBoss2 = PoolUtils.Spawn<BulletBoss>(skill1, gunTip.position, Quaternion.identity);
				bulletBoss2.Move(false, bulletSpeed);
				indexCheck++;
				if (indexCheck == numberShoot)
				{
					ActionShootSkill2();
					indexCheck = 0;
				}
			});
		}
	}

	private void ActionShootSkill2()
	{
		// After a 1 s delay the boss slides for 0.5 s to the next stand.
		enemyTrans.DOPath(new Vector3[2]
		{
			enemyTrans.position,
			GetTempStand().position
		}, 0.5f, PathType.Linear, PathMode.Ignore, 10, Color.green).SetDelay(1f).SetEase(Ease.Linear)
			.OnComplete(delegate
			{
				for (int j = 1; j <= numberShoot; j++)
				{
					DOTween.Sequence().AppendInterval(fireRate * (float)j).AppendCallback(delegate
					{
						Transform[] array = new Transform[2] { pointBullet1, pointBullet2 };
						// Each volley picks one of the two bullet points; eight bullets follow 0.1
						// s apart, stepping 2.2 units left of pointBullet1 or right of
						// pointBullet2, so offsets run from 0 to 15.4.
						int num = UnityEngine.Random.Range(0, array.Length);
						Transform transform = array[num];
						SoundManager.Instance.PlaySound(EncryptManager.decode("EwYOcRkeBBwFXA=="));
						SetAnimationState(1, fireAnimation, false);
						// Declared inside each volley's callback, so every volley has its own step
						// counter.
						int num2 = 0;
						for (int i = 0; i < 8; i++)
						{
							DOTween.Sequence().AppendInterval((float)i * 0.1f).AppendCallback(delegate
							{
								if (num == 0)
								{
									BulletBoss bulletBoss2 = PoolUtils.Spawn<BulletBoss>(skill2, new Vector3(transform.position.x - 2.2f * (float)num2, transform.position.y), Quaternion.identity);
									bulletBoss2.Move(true, bulletSpeed, EncryptManager.decode("BwAaQA=="));
								}
								else
								{
									BulletBoss bulletBoss3 = PoolUtils.Spawn<BulletBoss>(skill2, new Vector3(transform.position.x + 2.2f * (float)num2, transform.position.y), Quaternion.identity);
									bulletBoss3.Move(true, bulletSpeed, EncryptManager.decode("BwAaQA=="));
								}
								num2++;
							});
						}
						indexCheck++;
						if (indexCheck == numberShoot)
						{
							ActionSpawn();
							indexCheck = 0;
						}
					});
				}
			});
	}

	private void ActionSpawn()
	{
		enemyTrans.DOPath(new Vector3[2]
		{
			enemyTrans.position,
			pointFly.position
		}, 0.5f, PathType.Linear, PathMode.Ignore, 10, Color.green).SetDelay(1f).SetEase(Ease.Linear)
			.OnComplete(delegate
			{
				// The whole position vector is scaled, so the first minion's offset depends on
				// world origin: (10, 5) becomes (12, 6).
				PoolUtils.Spawn(enemies[UnityEngine.Random.Range(0, enemies.Count)].transform, enemyTrans.position * 1.2f, Quaternion.identity);
				PoolUtils.Spawn(enemies[UnityEngine.Random.Range(0, enemies.Count)].transform, enemyTrans.position, Quaternion.identity);
				DOTween.Sequence().AppendInterval(1f).AppendCallback(delegate
				{
					ActionIdle();
				});
			});
	}

	private void ActionIdle()
	{
		enemyTrans.DOPath(new Vector3[2]
		{
			enemyTrans.position,
			pointIdle.position
		}, 1f, PathType.Linear, PathMode.Ignore, 10, Color.green).SetDelay(1f).SetEase(Ease.Linear)
			.OnComplete(delegate
			{
				// Starts a coroutine by name once the boss reaches pointIdle.
				StartCoroutine(EncryptManager.decode("IAcITQEwAxUEFyNLAxsR"));
			});
	}

	private IEnumerator CheckEnemyDeath()
	{
		while (true)
		{
			yield return new WaitForFixedUpdate();
			// FindObjectsOfType returns only active objects, so despawned minions count as gone.
			EnemyAI[] array = UnityEngine.Object.FindObjectsOfType<EnemyAI>();
			if (array.Length == 0)
			{
				ActionShootSkill3();
				// StopCoroutine with a string stops coroutines started on this behaviour with that
				// same string.
				StopCoroutine(EncryptManager.decode("IAcITQEwAxUEFyNLAxsR"));
			}
		}
	}

	private void ActionShootSkill3()
	{
		enemyTrans.DOPath(new Vector3[2]
		{
			enemyTrans.position,
			GetTempStand().position
		}, 1f, PathType.Linear, PathMode.Ignore, 10, Color.green).SetDelay(1f).SetEase(Ease.Linear)
			.OnComplete(delegate
			{
				for (int j = 1; j <= numberShoot; j++)
				{
					DOTween.Sequence().AppendInterval(fireRate * (float)j).AppendCallback(delegate
					{
						SoundManager.Instance.PlaySound(EncryptManager.decode("EwYOcRkeBBwFXw=="));
						SetAnimationState(1, fireAnimation, false);
						BulletBoss bulletBoss = PoolUtils.Spawn<BulletBoss>(skill1, gunTip.position, Quaternion.identity);
						bulletBoss.Move(FlipFace, bulletSpeed);
						indexCheck++;
						if (indexCheck == numberShoot)
						{
							DOTween.Sequence().AppendInterval(1.5f).AppendCallback(delegate
							{
								tempStand = GetTempStand();
								ActionShootSkill1();
							});
							indexCheck = 0;
						}
					});
				}
			});
	}

	/// <summary>
	/// Cycles stand 1 to 2 to 3 to 1, with null becoming stand 1; it changes the field and returns
	/// it. Any other transform is returned unchanged.
	/// </summary>
	private Transform GetTempStand()
	{
		if (tempStand == null)
		{
			tempStand = pointStand1;
		}
		else if (tempStand == pointStand1)
		{
			tempStand = pointStand2;
		}
		else if (tempStand == pointStand2)
		{
			tempStand = pointStand3;
		}
		else if (tempStand == pointStand3)
		{
			tempStand = pointStand1;
		}
		return tempStand;
	}

	private void FlipLeft()
	{
		FlipFaceAsisX(false);
		gunTip.localPosition = new Vector3(-1.03f, gunTip.localPosition.y);
	}

	private void FlipRight()
	{
		FlipFaceAsisX(true);
		gunTip.localPosition = new Vector3(1.03f, gunTip.localPosition.y);
	}

	private void Hurt()
	{
		if (!isHurt)
		{
			SoundManager.Instance.PlaySound(EncryptManager.decode("EwYOcQIcGQ=="));
			isHurt = true;
			SetAnimationState(1, hitAnimation, false);
			DOTween.Sequence().AppendInterval(0.5f).AppendCallback(delegate
			{
				isHurt = false;
			});
			HP -= ControllerManager.GetSongoku().attack;
			if (HP <= 0f)
			{
				SingletonGame<BossHP>.Instance.Show(HP, maxHP);
				Death();
			}
			else
			{
				SingletonGame<BossHP>.Instance.Show(HP, maxHP);
			}
		}
	}

	private void Death()
	{
		if (!isDie)
		{
			// Every BulletBoss object found is returned to the pool so none are left flying.
			BulletBoss[] array = UnityEngine.Object.FindObjectsOfType<BulletBoss>();
			if (array.Length > 0)
			{
				for (int i = 0; i < array.Length; i++)
				{
					PoolUtils.Despawn(array[i].transform);
				}
			}
			isDie = true;
			SetAnimationState(0, deathAnimation, false);
			ActiveMotorPlatform();
			// EndGame kills all tweens, including pending phase callbacks, before the 2 s popup
			// sequence below is created, so that sequence still runs.
			EndGame();
			DOTween.Sequence().AppendInterval(2f).AppendCallback(delegate
			{
				SingletonGame<UIMainManager>.Instance.ShowPopupFinishBoss(numberStar);
				UnityEngine.Object.Destroy(gameObject);
			});
		}
	}

	public override void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag(Tags.BOX_FIGHTING))
		{
			// Both hit kinds spawn a pooled effect at body centre; only player bullets are
			// despawned.
			PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="), new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2f), Quaternion.identity);
			Hurt();
		}
		else if (col.CompareTag(Tags.BULLET_PLAYER))
		{
			PoolUtils.Spawn<BulletBoss>(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="), new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2f), Quaternion.identity);
			PoolUtils.Despawn(col.transform);
			Hurt();
		}
	}

	public void EndGame()
	{
		// KillAll stops every DOTween tween in the scene, not just this boss's.
		DOTween.KillAll();
		StopAllCoroutines();
		SingletonGame<ControllerManager>.Instance.EndLevel();
	}
}
