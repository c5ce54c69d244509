/*
 * A boss enemy built on EnemyBase. Start launches repeating coroutines by name, Update picks Spine
 * animations on track 0 from the motor state, and the detection callbacks either dodge with a jump
 * or play an effect or a taunt. Hits flow from OnTriggerEnter2D through Hurt to the BossHP bar
 * and, at zero HP, to Death. The flags isDetectd, isHurt and isDie are shared between the
 * coroutines, the callbacks and Update: isDetectd pauses facing and shooting, and isDie gates
 * every reaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Torronor;
using UnityEngine;

public class BossAI : EnemyBase
{
	/// <summary>
	/// Minimum seconds between restarts of the fire animation in Update while isFire is set; at 0.2
	/// that is at most five per second.
	/// </summary>
	[Header("Thời gian đạn bắn")]
	public float fireRateDelay = 0.2f;

	/// <summary>
	/// Sign of the wall probe direction, either 1 or -1; it flips each time the probe hits
	/// something in collideLayerMask.
	/// </summary>
	private int revert = 1;

	[Header("Điều khiển nhân vật")]
	public Transform gunTip;

	public GameObject fightTip;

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

	public LayerMask collideLayerMask;

	/// <summary>
	/// A prefab is picked uniformly for each shot, so the list must not be empty: Random.Range(0,
	/// 0) returns 0 and indexing an empty list throws.
	/// </summary>
	public List<BulletBoss> bullets;

	[Header("Cấu hình độ khó")]
	public float timeShoot;

	[Header("Thời gian teleport")]
	public float timeTeleportMin;

	public float timeTeleportMax;

	[Header("Sinh quân địch")]
	public bool spawnChildEnemy;

	public float timeSpawn;

	public List<EnemyAI> enemies;

	[Header("đậu thần")]
	public float timeBeamMin;

	public float timeBeamMax;

	[Header("Tỉ lệ né đòn")]
	public float ratioExp;

	[HideInInspector]
	public bool isHurt;

	[HideInInspector]
	public bool isDie;

	private bool isFire;

	private float nextFire;

	private bool _isJumping;

	private float maxHP;

	private Songoku songoku;

	private bool isCollideWall;

	private bool isDetectd;

	[HideInInspector]
	public bool isTeleport;

	private int hitCombo;

	/// <summary>
	/// maxHP is captured before any damage so the bar ratio is relative to starting HP. Coroutines
	/// are started by name, so each decoded string must match an IEnumerator method here exactly;
	/// the last one starts only when spawnChildEnemy is set.
	/// </summary>
	private void Start()
	{
		maxHP = HP;
		StartCoroutine(EncryptManager.decode("IAcITQE2AhwFBwNLNQ4VQg=="));
		StartCoroutine(EncryptManager.decode("IAcITQEmBR8GGg=="));
		StartCoroutine(EncryptManager.decode("NwoBSxoaHwQ="));
		StartCoroutine(EncryptManager.decode("MB8MWQQ3CBEE"));
		if (spawnChildEnemy)
		{
			StartCoroutine(EncryptManager.decode("MB8MWQQ2BRkFCiJABwIA"));
		}
	}

	private IEnumerator CheckCollideWall()
	{
		while (true)
		{
			// The linecast runs from 0.2 units above the pivot to 1 unit toward -revert: with
			// revert 1 it probes x-1.
			yield return new WaitForSeconds(0.016f);
			if (songoku == null)
			{
				songoku = ControllerManager.GetSongoku();
			}
			isCollideWall = (bool)Physics2D.Linecast(new Vector2(enemyTrans.position.x, enemyTrans.position.y + 0.2f), new Vector2(enemyTrans.position.x - 1f * (float)revert, enemyTrans.position.y + 0.2f), collideLayerMask);
			// Facing follows the Songoku object's x only while no detection is active.
			if (!isDetectd)
			{
				if (enemyTrans.position.x < songoku.transform.position.x)
				{
					FlipRight();
				}
				else
				{
					FlipLeft();
				}
			}
			if (isCollideWall)
			{
				revert *= -1;
			}
		}
	}

	/// <summary>
	/// Ticks keep running while shooting is suppressed, so after the flags clear the next shot
	/// lands on the next timeShoot boundary.
	/// </summary>
	private IEnumerator CheckShoot()
	{
		while (true)
		{
			yield return new WaitForSeconds(timeShoot);
			if (!isDetectd && !isTeleport)
			{
				Shoot();
			}
		}
	}

	private IEnumerator Teleport()
	{
		while (true)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(timeTeleportMin, timeTeleportMax));
			_TelePort();
		}
	}

	private void _TelePort()
	{
	}

	private IEnumerator SpawnChildEnemy()
	{
		while (true)
		{
			yield return new WaitForSeconds(timeSpawn);
			// Children appear at the boss's x, half the collider height above its pivot.
			PoolUtils.Spawn(enemies[UnityEngine.Random.Range(0, enemies.Count)].transform, new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2f), Quaternion.identity);
		}
	}

	private IEnumerator SpawnBeam()
	{
		while (true)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(timeBeamMin, timeBeamMax));
		}
	}

	/// <summary>
	/// The gun tip is mirrored to ±1.03 local x, keeping y, so bullets spawn on the side the boss
	/// faces.
	/// </summary>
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

	public void OnDetectedPlayer(GameObject goDetect)
	{
		if (isDie)
		{
			return;
		}
		isDetectd = true;
		if ((bool)goDetect.GetComponent(typeof(BulletKame)))
		{
			// The jump chance applies only when the detected object carries a BulletKame
			// component.
			if (UnityEngine.Random.Range(0, 100) > ratioExp)
			{
				Jump();
			}
		}
		else if (UnityEngine.Random.Range(0, 100) > 60)
		{
			PoolUtils.Spawn(EncryptManager.decode("OCoLSA8WGS06GgZc"), new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2f), Quaternion.identity);
			DOTween.Sequence().AppendInterval(0.2f).AppendCallback(delegate
			{
			});
		}
		else
		{
			SetAnimationState(1, defiantAnimation, false);
		}
	}

	public void OnNotDetectedPlayer(GameObject goDetect)
	{
		isDetectd = false;
		StopWalk();
	}

	public void Shoot()
	{
		// Track 1 layers the fire animation over the movement animation on track 0.
		SetAnimationState(1, fireAnimation, false);
		BulletBoss bulletBoss = PoolUtils.Spawn<BulletBoss>(bullets[UnityEngine.Random.Range(0, bullets.Count)].transform, gunTip.position, Quaternion.identity);
		bulletBoss.Move(FlipFace, bulletSpeed);
	}

	public void Hurt()
	{
		if (!isHurt && !isDie)
		{
			isHurt = true;
			PoolUtils.Spawn(Constants.ExplosionArrs[UnityEngine.Random.Range(0, Constants.ExplosionArrs.Length)], new Vector3(enemyTrans.position.x, enemyTrans.position.y + collider2D.size.y / 2f), Quaternion.identity);
			// For 0.321 s after an accepted hit, further hits are ignored entirely.
			DOTween.Sequence().AppendInterval(0.321f).AppendCallback(delegate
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
			// hitCombo is never reset on its own, so every second accepted hit calls _TelePort.
			hitCombo++;
			if (hitCombo >= 2)
			{
				hitCombo = 0;
				_TelePort();
			}
		}
	}

	public void Death()
	{
		if (!isDie)
		{
			// Stops the loops from Start; the destroy is delayed 1 s so the death animation can
			// play.
			StopAllCoroutines();
			isDie = true;
			StopWalk();
			SetAnimationState(0, deathAnimation, false);
			DOTween.Sequence().AppendInterval(1f).AppendCallback(delegate
			{
				UnityEngine.Object.Destroy(gameObject);
			});
		}
	}

	public void Fire()
	{
		isFire = true;
	}

	public void StopFire()
	{
		isFire = false;
		fightTip.SetActive(false);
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

	private void Update()
	{
		if (isDie)
		{
			return;
		}
		// The jump animation is kept while jumping, or while falling after a jump; a fall with no
		// prior jump leaves the current animation alone.
		if (_motor.motorState == PlatformerMotor2D.MotorState.Jumping || (_isJumping && (_motor.motorState == PlatformerMotor2D.MotorState.Falling || _motor.motorState == PlatformerMotor2D.MotorState.FallingFast)))
		{
			_isJumping = true;
			if (GetStateAnimation() != jumpAnimation)
			{
				SetAnimationState(0, jumpAnimation, false);
			}
		}
		else if (_motor.motorState == PlatformerMotor2D.MotorState.Grounded)
		{
			_isJumping = false;
			// 0.0625 is 0.25 squared, so walking starts at a speed of 0.25 units per second.
			// Animations are only set when they differ, so looping ones are not restarted every
			// frame.
			if (_motor.velocity.sqrMagnitude >= 0.0625f)
			{
				if (GetStateAnimation() != walkAnimation)
				{
					SetAnimationState(0, walkAnimation, true);
				}
			}
			else if (GetStateAnimation() != idleAnimation)
			{
				SetAnimationState(0, idleAnimation, true);
			}
		}
		float normalizedXMovement = _motor.normalizedXMovement;
		if (isFire && Time.time >= nextFire)
		{
			nextFire = Time.time + fireRateDelay;
			SetAnimationState(1, fireAnimation, false);
		}
	}

	public void MoveLeft()
	{
		enm2D.Walk();
		enm2D.ResetWalk();
		enm2D.MoveLeft();
	}

	public void MoveRight()
	{
		enm2D.Walk();
		enm2D.ResetWalk();
		enm2D.MoveRight();
	}

	public void Jump()
	{
		enm2D.Jump();
		// The lift-off call comes 0.2 s after the jump call.
		DOTween.Sequence().AppendInterval(0.2f).AppendCallback(delegate
		{
			enm2D.JumpUp();
		});
	}

	public void MoveLeftJump()
	{
		enm2D.Walk();
		enm2D.ResetWalk();
		enm2D.MoveLeft();
		// The boss starts walking, then jumps 0.6 s later.
		DOTween.Sequence().AppendInterval(0.6f).AppendCallback(delegate
		{
			enm2D.Jump();
		});
	}

	public void MoveRightJump()
	{
		enm2D.Walk();
		enm2D.ResetWalk();
		enm2D.MoveRight();
		DOTween.Sequence().AppendInterval(0.6f).AppendCallback(delegate
		{
			enm2D.Jump();
		});
	}

	public void StopWalk()
	{
		enm2D.StopWalk();
	}
}
