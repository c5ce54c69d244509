/*
 * Helpers that spawn Resources prefabs, optionally under a parent, and format a count of seconds
 * as minutes and seconds.
 */
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Instantiates the prefab registered in Resources under name.
    /// </summary>
    public static GameObject LoadPrefab(string name, bool active)
    {
        GameObject go = Object.Instantiate(Resources.Load(name)) as GameObject;
        go.SetActive(active);
        return go;
    }

    public static GameObject LoadPrefab(string name, bool active, bool worldPositionStays, Transform parent)
    {
        GameObject go = LoadPrefab(name, active);
        // With worldPositionStays true the spawned world position is kept; with false its local
        // values carry over under the new parent.
        go.transform.SetParent(parent, worldPositionStays);
        return go;
    }

    /// <summary>
    /// 75 seconds gives "01:15".
    /// </summary>
    public static string ConvertSecondToTimer(int seconds)
    {
        // Minutes are not capped at 59: 3725 gives "62:05".
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
