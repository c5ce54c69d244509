/*
 * Runs a boss fight as an endless chain of attack phases, while two coroutines started from Start
 * spawn beams and turn the boss toward the player. Each phase moves the boss to the next point
 * from GetTempStand, fires numberShoot shots through DOTween sequences spaced by fireRate, and
 * calls the next phase when the shared counter indexCheck reaches numberShoot. The order is
 * Stand1, Stand3, Fly1, Fly2, Fly3, Stand2, then back to Stand1. Hits from the player lower HP
 * through Hurt. Death clears boss bullets, ends the level through EndGame, and shows the finish
 * popup two seconds later.
 */
using DG.Tweening;
using Torronor;
using System.Collections;
using UnityEngine;

public class BossVegeta : EnemyBase
{
	public int numberShoot = 4;
	public int timeShootFollow = 4;
	[Header("Danh sách animation")]
	[SpineAnimation("", "")]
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

	[Header("Cấu hình boss")]
	public Transform stand1;
	public Transform stand2;
	public Transform stand3;
	public Transform fly1;
	public Transform fly2;
	public Transform fly3;
	public Transform bullet_point;
    public GameObject FireBoss;
	public Transform gunTip;
	public float fireRate;
	public float timeSpawnBeam;
	public int numberStar;

	/// <summary>
	/// Pool names for the four bullet kinds used by the phases. Skill3 and skill4 bullets fly
	/// curved paths toward the player, and skill1 and skill2 bullets travel in a straight line
	/// through Move.
	/// </summary>
	string skill1=EncryptManager.decode("OC0YQgYQGTIGHRRzNAoeSwMO");
	string skill2=EncryptManager.decode("OC0YQgYQGS0rARRdUA==");
	string skill3=EncryptManager.decode("OC0YQgYQGS0rARRdVw==");
	string skill4=EncryptManager.decode("OC0YQgYQGS0rARRdVA==");
	/// <summary>
	/// Counts the shots fired in the current phase. Every phase resets it to 0 when it reaches
	/// numberShoot, so each phase starts counting from zero.
	/// </summary>
	private int indexCheck;
	private Transform tempStand;
	private float maxHP;
	private bool isHurt;
	private bool isDie;
	private void Start()
	{
		tempStand = stand1;
		// Takes HP as the full-health value before any damage, so the health bar can be shown as a
		// ratio.
		maxHP = HP;
		DeactiveMotorPlatform();
		// StartCoroutine with a string finds a method of that name on this component, so each
		// decoded name must match an IEnumerator method in this class.
		StartCoroutine(EncryptManager.decode("IAcITQExBAIMDRNHDQEpQhYWFx4="));
		StartCoroutine(EncryptManager.decode("MB8MWQc3CBEE"));
		ActionStand1();
		SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyRgsdDA=="));
	}
	/// <summary>
	/// Every timeSpawnBeam seconds, spawns a beam at a random x between stand1 and stand3. It does
	/// this only while the level's LimitBeam count is under 3.
	/// </summary>
	private IEnumerator SpawmBeam()
	{
		while (true)
		{
			yield return new WaitForSeconds(timeSpawnBeam);
			if (SingletonGame<LevelManager>.Instance.LimitBeam < 3)
			{
				float point = Random.Range(stand1.position.x, stand3.position.x);
				// The y is the stand1 height plus half the boss collider height, which puts the
				// beam at the boss's middle.
				PoolUtils.Spawn(EncryptManager.decode("OC0ITwco"), new Vector3(point, stand1.position.y + collider2D.size.y / 2), Quaternion.identity);
				SingletonGame<LevelManager>.Instance.LimitBeam++;
			}
		}
	}
	private IEnumerator CheckDirectionPlayer()
	{
		while (true)
		{
			// Runs once per physics step. It skips turning while the player is dead.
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
	/// Moves tempStand one step along the cycle stand1, stand3, fly1, fly2, fly3, stand2, stand1
	/// and returns the new point. A null value, or a point outside the cycle, returns stand1 or
	/// leaves the point as it is.
	/// </summary>
	private Transform GetTempStand()
	{
		if (tempStand == null)
		{
			tempStand = stand1;
		}
		else if (tempStand == stand1)
		{
			tempStand = stand3;
		}
		else if (tempStand == stand3)
		{
			tempStand = fly1;
		}
		else if (tempStand == fly1)
		{
			tempStand = fly2;
		}
		else if (tempStand == fly2)
		{
			tempStand = fly3;
		}
		else if (tempStand == fly3)
		{
			tempStand = stand2;
		}
		else if (tempStand == stand2)
		{
			tempStand = stand1;
		}
		return tempStand;
	}

	public void ActionStand1()
	{
		// Uses tempStand without advancing it. On the first run it is stand1 from Start, and later
		// ActionStand2 advances it back to stand1 before calling here.
		enemyTrans.position = tempStand.position;
		// Schedules all shots at once with growing delays. For example, numberShoot 4 and fireRate
		// 0.5 give shots at 0.5, 1.0, 1.5 and 2.0 seconds. If numberShoot is 0 or less, nothing is
		// scheduled and the phase chain stops.
		for (int i = 1; i <= numberShoot; i++)
		{
			DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(delegate
			{
				SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyTx4BDBMC"));
				SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
				SetAnimationState(1, fireAnimation, false);
				BulletBoss b = PoolUtils.Spawn<BulletBoss>(skill1, gunTip.position, Quaternion.identity);
				// Fires in the direction the boss faces, which CheckDirectionPlayer keeps pointed
				// at the player.
				b.Move(FlipFace, bulletSpeed);
				indexCheck++;
				if (indexCheck == numberShoot)
				{
					indexCheck = 0;
					ActionStand3();
				}
			});
		}
	}

	public void ActionStand3()
	{
		DOTween.Sequence().AppendInterval(1f).AppendCallback(delegate
		{
			enemyTrans.position = GetTempStand().position;
			for (int i = 1; i <= numberShoot; i++)
			{
				DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(delegate
				{
					SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyTx4BDBMC"));
					SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
					SetAnimationState(1, fireAnimation, false);
					BulletBoss b = PoolUtils.Spawn<BulletBoss>(skill1, gunTip.position, Quaternion.identity);
					b.Move(FlipFace, bulletSpeed);
					indexCheck++;
					if (indexCheck == numberShoot)
					{
						indexCheck = 0;
						ActionFly1();
					}
				});
			}
		});
	}

	public void ActionFly1()
	{
		Vector3[] pos = new Vector3[2]
		{
			enemyTrans.position,
			GetTempStand().position
		};
		// Waits 1 second, then moves the boss to the next point in a straight line over 0.5
		// seconds. The shots start only when the move finishes.
		enemyTrans.DOPath(pos, 0.5f, PathType.Linear, PathMode.Ignore, 10, Color.green).SetDelay(1f).SetEase(Ease.Linear)
			.OnComplete(delegate
			{
				// Two streams fire at the same times: one from above stand1 moving one way, and
				// one from above stand3 moving the other way. Only the second stream advances
				// indexCheck, so the phase ends after numberShoot pairs.
				for (int i = 1; i <= numberShoot; i++)
				{
					DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(delegate
					{
						SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyTx4BDBMC"));
						SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
						SetAnimationState(1, fireAnimation, false);
						BulletBoss bulletBoss = PoolUtils.Spawn<BulletBoss>(skill2, new Vector3(stand1.position.x, stand1.position.y + 1.5f), Quaternion.identity);
						bulletBoss.Move(false, bulletSpeed);
					});
				}
				for (int i = 1; i <= numberShoot; i++)
				{
					DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(delegate
					{
						SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
						SetAnimationState(1, fireAnimation, false);
						BulletBoss b = PoolUtils.Spawn<BulletBoss>(skill2, new Vector3(stand3.position.x, stand3.position.y + 1.5f), Quaternion.identity);
						b.Move(true, bulletSpeed);
						indexCheck++;
						if (indexCheck == numberShoot)
						{
							indexCheck = 0;
							ActionFly2();
						}
					});
				}
			});
	}

	public void ActionFly2()
	{
		Vector3[] pos = new Vector3[2]
		{
			enemyTrans.position,
			GetTempStand().position
		};
		FireBoss.SetActive(true);
		enemyTrans.DOPath(pos, 1f, PathType.Linear, PathMode.Ignore, 10, Color.green).SetDelay(1f).SetEase(Ease.Linear)
			.OnComplete(delegate
			{
				for (int i = 1; i <= numberShoot; i++)
				{
					DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(delegate
					{
						SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyTx4BDBMC"));
						SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
						SetAnimationState(1, fireAnimation, false);
						BulletBoss b = PoolUtils.Spawn<BulletBoss>(skill3, gunTip.position, Quaternion.identity);
						b.transform.localScale = Vector3.one * 2f;
						Vector3[] pos2 = new Vector3[3]
						{
							b.transform.position,
							bullet_point.position,
							ControllerManager.GetSongoku().transform.position,
						};
						// The curve runs from the gun tip, through bullet_point, to where the
						// player was when the shot fired. The player's position is read once and
						// is not tracked after that. Its duration is bulletSpeed × timeShootFollow
						// × fixedDeltaTime, so 10 × 4 × 0.02 gives 0.8 seconds.
						b.transform.DOPath(pos2, bulletSpeed * timeShootFollow * Time.fixedDeltaTime, PathType.CatmullRom, PathMode.TopDown2D, 10).SetLookAt(-1f, null, null).SetEase(Ease.Linear)
							.OnComplete(delegate
							{
								// On arrival, spawns an effect where the bullet stopped and
								// removes the bullet.
								PoolUtils.Spawn(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="), b.transform.position, Quaternion.identity);
								b.DestroyBullet();
							});
						indexCheck++;
						if (indexCheck == numberShoot)
						{
							indexCheck = 0;
							ActionFly3();
						}
					});
				}
			});
	}

	public void ActionFly3()
	{
		Vector3[] pos = new Vector3[2]
		{
			enemyTrans.position,
			GetTempStand().position
		};
		FireBoss.SetActive(true);
		enemyTrans.DOPath(pos, 1f, PathType.Linear, PathMode.Ignore, 10, Color.green).SetDelay(1f).SetEase(Ease.Linear)
			.OnComplete(delegate
			{
				for (int i = 1; i <= numberShoot; i++)
				{
					DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(delegate
					{
						SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyTx4BDBMC"));
						SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
						SetAnimationState(1, fireAnimation, false);
						BulletBoss b = PoolUtils.Spawn<BulletBoss>(skill4, gunTip.position, Quaternion.identity);
						b.transform.localScale = Vector3.one * 2f;
						Vector3[] pos2 = new Vector3[3]
						{
							b.transform.position,
							bullet_point.position,
							ControllerManager.GetSongoku().transform.position,
						};
						b.transform.DOPath(pos2, bulletSpeed * timeShootFollow * Time.fixedDeltaTime, PathType.CatmullRom, PathMode.TopDown2D, 10).SetLookAt(-1f, null, null).SetEase(Ease.Linear)
							.OnComplete(delegate
							{
								PoolUtils.Spawn(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="), b.transform.position, Quaternion.identity);
								b.DestroyBullet();
							});
						indexCheck++;
						if (indexCheck == numberShoot)
						{
							indexCheck = 0;
							ActionStand2();
						}
					});
				}
			});
	}

	public void ActionStand2()
	{
		Vector3[] pos = new Vector3[2]
		{
			enemyTrans.position,
			GetTempStand().position
		};
		FireBoss.SetActive(true);
		enemyTrans.DOPath(pos, 0.5f, PathType.Linear, PathMode.Ignore, 10, Color.green).SetDelay(1f).SetEase(Ease.Linear)
			.OnComplete(delegate
			{
				// On arrival, shakes the camera and fires two skill2 bullets in opposite
				// directions from the gun tip, then drops homing shots from fly1 or fly3.
				SingletonGame<SmoothFollow>.Instance.ShakeCamera(0.5f);
				SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyTx4BDBMC"));
				SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
				SetAnimationState(1, fireAnimation, false);
				BulletBoss bulletBoss = PoolUtils.Spawn<BulletBoss>(skill2, gunTip.position, Quaternion.identity);
				bulletBoss.Move(true, bulletSpeed);
				BulletBoss bulletBoss2 = PoolUtils.Spawn<BulletBoss>(skill2, gunTip.position, Quaternion.identity);
				bulletBoss2.Move(false, bulletSpeed);
				Vector3[] pos2 = new Vector3[2]
				{
					fly1.position,
					fly3.position
				};
				for (int i = 1; i <= numberShoot; i++)
				{
					// Picks the start point when the shot is scheduled. Because temp is declared
					// inside the loop, each callback keeps its own pick.
					var temp = pos2[Random.Range(0, pos2.Length)];
					DOTween.Sequence().AppendInterval(fireRate * i).AppendCallback(delegate
					{
						SoundManager.Instance.PlaySound(EncryptManager.decode("FwoDcRkeBBwFXw=="));
						SetAnimationState(1, fireAnimation, false);
						BulletBoss b = PoolUtils.Spawn<BulletBoss>(skill4, temp, Quaternion.identity);
						Vector3[] pos5 = new Vector3[3]
						{
							b.transform.position,
							bullet_point.position,
							ControllerManager.GetSongoku().transform.position,
						};
						b.transform.DOPath(pos5, bulletSpeed * timeShootFollow * Time.fixedDeltaTime, PathType.CatmullRom, PathMode.TopDown2D, 10).SetLookAt(-1f, null, null).SetEase(Ease.Linear)
							.OnComplete(delegate
							{
								PoolUtils.Spawn(EncryptManager.decode("OCoLSA8WGS0vBxVLUA=="), b.transform.position, Quaternion.identity);
								b.DestroyBullet();
							});
						indexCheck++;
						if (indexCheck == numberShoot)
						{
							indexCheck = 0;
							// Advances tempStand from stand2 to stand1, because ActionStand1 uses
							// tempStand as it is.
							GetTempStand();
							ActionStand1();
						}
					});
				}
			});
	}

	private void FlipLeft()
	{
		FlipFaceAsisX(false);
		// Moves the gun tip to the side the boss faces, so shots leave from the front.
		gunTip.localPosition = new Vector3(-0.51f, gunTip.localPosition.y);
	}

	private void FlipRight()
	{
		FlipFaceAsisX(true);
		gunTip.localPosition = new Vector3(0.51f, gunTip.localPosition.y);
	}

	private void Hurt()
	{
		// After a hit, further hits are ignored for 0.5 seconds. The hit animation plays on track
		// 1, so it can overlay the base animation.
		if (!isHurt)
		{
			SoundManager.Instance.PlaySound(EncryptManager.decode("FQoyRh8HGQ=="));
			isHurt = true;
			SetAnimationState(1, hitAnimation, false);
			DOTween.Sequence().AppendInterval(0.5f).AppendCallback(delegate
			{
				isHurt = false;
			});
			// Damage equals the player's attack value. The health bar is updated in both branches,
			// and Death runs once HP is 0 or below.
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
		// isDie makes sure the death sequence runs only once, even if more hits arrive.
		if (!isDie)
		{
			// Returns every BulletBoss in the scene to the pool, so no boss shots remain after
			// death.
			BulletBoss[] objects = FindObjectsOfType<BulletBoss>();
			if (objects.Length > 0)
			{
				for (int i = 0; i < objects.Length; i++)
				{
					PoolUtils.Despawn(objects[i].transform);
				}
			}
			isDie = true;
			SetAnimationState(0, deathAnimation, false);
			ActiveMotorPlatform();
			// EndGame kills all tweens, which also stops the attack chain. The delayed popup
			// sequence is created after this call; if it were created first, KillAll would cancel
			// it and the popup would never show.
			EndGame();
			DOTween.Sequence().AppendInterval(2f).AppendCallback(delegate
			{
				SingletonGame<UIMainManager>.Instance.ShowPopupFinishBoss(numberStar);
				Destroy(gameObject);
			});
		}
	}

	public override void OnTriggerEnter2D(Collider2D col)
	{
		// Both melee hitboxes and player bullets hurt the boss. Both spawn a hit effect at the
		// boss's middle height, and only player bullets are returned to the pool.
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
		DOTween.KillAll();
		StopAllCoroutines();
		SingletonGame<ControllerManager>.Instance.EndLevel();
	}
}
