using UnityEngine;

/// <summary>
/// Turns its transform about z by speed degrees every frame.
/// </summary>
public class Rotate : MonoBehaviour
{
    public float speed;

    void Update()
    {
        transform.Rotate(0, 0, speed);
    }
}
