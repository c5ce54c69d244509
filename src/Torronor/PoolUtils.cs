/*
 * Thin wrappers over the PathologicalGames PoolManager, all acting on the one pool named by
 * POOL_KEY. The generic Spawn overloads return a component of type T from the spawned instance,
 * and the others return its Transform. Despawn hands an object back to the pool either at once or
 * after a delay.
 */
using UnityEngine;

namespace Torronor
{
    public static class PoolUtils
    {
	    public static string POOL_KEY = EncryptManager.decode ("MwACQhk=");

	    public static T Spawn<T>(Transform transform, Vector3 position, Quaternion rotation) where T : Component {
		    var result = PathologicalGames.PoolManager.Pools [POOL_KEY].Spawn (transform, position, rotation);
		    // GetComponent returns null if the spawned object has no T, even though it was still
		    // taken from the pool.
		    var component = result.GetComponent<T> ();
		    return component;
	    }

	    public static T Spawn<T>(string prefapName, Vector3 position, Quaternion rotation) where T : Component {
		    var result = PathologicalGames.PoolManager.Pools [POOL_KEY].Spawn (prefapName, position, rotation);
		    var component = result.GetComponent<T> ();
		    return component;
	    }

	    public static Transform Spawn(string prefapName, Vector3 position, Quaternion rotation) {
		    var result = PathologicalGames.PoolManager.Pools [POOL_KEY].Spawn (prefapName, position, rotation);
		    return result;
	    }

	    public static Transform Spawn(Transform transform, Vector3 position, Quaternion rotation) {
		    var result = PathologicalGames.PoolManager.Pools [POOL_KEY].Spawn (transform, position, rotation);
		    return result;
	    }

	    public static void Despawn(Transform transform) {
            // An object that is already inactive is left alone; only active objects are handed to
            // the pool.
            if (transform.gameObject.activeSelf) {
			    PathologicalGames.PoolManager.Pools[POOL_KEY].Despawn(transform);
		    }
	    }

	    public static void Despawn(Transform transform, float time) {

			// The activeSelf check happens now, not when the delay ends.
			if (transform.gameObject.activeSelf) {
			    PathologicalGames.PoolManager.Pools[POOL_KEY].Despawn(transform, time);
		    }
	    }
    }
}
