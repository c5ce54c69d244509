using Torronor;
using UnityEngine;

/// <summary>
/// A boss bullet from the pool. After Move it flies each frame and goes back to the pool after
/// lifeTime seconds; bullets that a boss tweens instead are left to the tween.
/// </summary>
public class BulletBoss : MonoBehaviour
{
    public float lifeTime = 4f;

    private bool flying;
    private bool flip;
    private bool fall;
    private float speed;
    private float flightTime;

    void OnEnable()
    {
        flying = false;
    }

    /// <summary>
    /// Flies along its own rotation, to the right when flip is true, at speed units per second.
    /// </summary>
    public void Move(bool flip, float speed)
    {
        Fly(flip, speed, false);
    }

    public void Move(bool flip, float speed, string direction)
    {
        // BossPicollo's skill2 lays its bullets in a row above the player and drops them.
        Fly(flip, speed, direction == EncryptManager.decode("BwAaQA=="));
    }

    private void Fly(bool flip, float speed, bool fall)
    {
        this.flip = flip;
        this.speed = speed;
        this.fall = fall;
        flightTime = 0;
        flying = true;
    }

    public void DestroyBullet()
    {
        PoolUtils.Despawn(transform);
    }

    void Update()
    {
        if (!flying)
            return;
        Vector3 direction = fall ? Vector3.down : transform.rotation * (flip ? Vector3.right : Vector3.left);
        transform.position += direction * speed * Time.deltaTime;
        flightTime += Time.deltaTime;
        if (flightTime >= lifeTime)
            DestroyBullet();
    }
}
