using Torronor;
using UnityEngine;

/// <summary>
/// The camera: once active it follows its target with its offset.
/// </summary>
public class SmoothFollow : SingletonGame<SmoothFollow>
{
    public Transform target;
    public Vector3 offset = new Vector3(0, 0, -10);
    public bool active;

    // The camera's position without the shake.
    private Vector3 rest;
    private float shakeTime;

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    public void ActiveCamera()
    {
        active = true;
    }

    public void ChangeOffsetCameraY(float y)
    {
        offset.y = y;
    }

    public void ShakeCamera(float seconds)
    {
        if (shakeTime <= 0)
            rest = transform.position;
        shakeTime = seconds;
    }

    void Update()
    {
        if (active)
            rest = target.position + offset;
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            // Jitters around the rest position and settles back on it when the time is up.
            transform.position = shakeTime > 0 ? rest + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f)) : rest;
        }
        else if (active)
        {
            transform.position = rest;
        }
    }
}
