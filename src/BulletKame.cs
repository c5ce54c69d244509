using UnityEngine;

/// <summary>
/// Marks the player's kame bullet, which BossAI dodges.
/// </summary>
public class BulletKame : MonoBehaviour
{
}
