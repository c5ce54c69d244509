// Stand-in for PoolManager (PathologicalGames): named pools of prefabs. Spawn reuses a despawned
// (inactive) instance of the prefab or instantiates one under the pool; Despawn deactivates it, now
// or after some seconds of game time.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<Transform> prefabs = new List<Transform>();

        private readonly List<Transform> instances = new List<Transform>();
        private readonly List<Transform> instancePrefabs = new List<Transform>();

        void Awake()
        {
            // An empty poolName is registered as it stands here; PoolManager's SpawnPool instead
            // takes its name from its GameObject's name when poolName is empty.
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool registered;
            if (PoolManager.Pools.TryGetValue(poolName, out registered) && ReferenceEquals(registered, this))
            {
                PoolManager.Pools.Remove(poolName);
            }
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            if (!prefabs.Contains(prefab)) prefabs.Add(prefab);
            Transform instance = null;
            for (int i = instances.Count - 1; i >= 0; i--)
            {
                if (instances[i] == null)
                {
                    instances.RemoveAt(i);
                    instancePrefabs.RemoveAt(i);
                }
                else if (ReferenceEquals(instancePrefabs[i], prefab) && !instances[i].gameObject.activeSelf)
                {
                    instance = instances[i];
                }
            }
            if (instance == null)
            {
                instance = Instantiate(prefab, pos, rot) as Transform;
                instance.SetParent(transform, true);
                instances.Add(instance);
                instancePrefabs.Add(prefab);
            }
            instance.position = pos;
            instance.rotation = rot;
            instance.gameObject.SetActive(true);
            return instance;
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            foreach (Transform prefab in prefabs)
            {
                if (prefab != null && prefab.name == prefabName) return Spawn(prefab, pos, rot);
            }
            Debug.LogError(string.Format("SpawnPool {0}: prefab '{1}' not found in the pool", poolName, prefabName));
            return null;
        }

        public void Despawn(Transform instance)
        {
            if (!instances.Exists(x => ReferenceEquals(x, instance)))
            {
                Debug.LogError(string.Format("SpawnPool {0}: {1} not found in SpawnPool", poolName, instance.name));
                return;
            }
            instance.gameObject.SetActive(false);
            if (instance.parent != transform) instance.SetParent(transform, true);
        }

        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnAfterSeconds(instance, seconds));
        }

        private IEnumerator DespawnAfterSeconds(Transform instance, float seconds)
        {
            GameObject go = instance.gameObject;
            while (seconds > 0f)
            {
                yield return null;
                if (go == null || !go.activeInHierarchy) yield break;
                seconds -= Time.deltaTime;
            }
            Despawn(instance);
        }
    }
}
