using Torronor;
using UnityEngine;

/// <summary>
/// The level's start point, where a revived player is spawned.
/// </summary>
public class BeginPoint : SingletonGame<BeginPoint>
{
    public Vector3 newPosition()
    {
        return transform.position;
    }
}
