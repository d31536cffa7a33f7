// Replacement for PathologicalGames PoolManager, written from this game's calls: pools by name that
// spawn instances of a prefab, deactivate them on despawn and reuse them on the next spawn.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>The pools by name. A pool asked for that is not there (or was destroyed with its
    /// scene) is made on a new object of that name in the current scene.</summary>
    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(key, out pool) || pool == null)
                {
                    pool = new GameObject(key).AddComponent<SpawnPool>();
                    pools[key] = pool;
                }
                return pool;
            }
        }

        internal void Add(SpawnPool pool)
        {
            pools[pool.poolName] = pool;
        }
    }

    public sealed class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        class PrefabPool
        {
            public readonly List<Transform> spawned = new List<Transform>();
            public readonly List<Transform> despawned = new List<Transform>();
            public int made;
        }

        readonly Dictionary<GameObject, PrefabPool> prefabPools = new Dictionary<GameObject, PrefabPool>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
                poolName = gameObject.name;
            PoolManager.Pools.Add(this);
        }

        public Transform Spawn(GameObject prefab)
        {
            return Spawn(prefab, Vector3.zero, Quaternion.identity);
        }

        /// <summary>Reuses a despawned instance of the prefab when there is one, else makes one;
        /// the instance is put under the pool at pos and rot and activated.</summary>
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            PrefabPool pp;
            if (!prefabPools.TryGetValue(prefab, out pp))
            {
                pp = new PrefabPool();
                prefabPools[prefab] = pp;
            }
            pp.despawned.RemoveAll(t => t == null);
            Transform inst;
            if (pp.despawned.Count > 0)
            {
                inst = pp.despawned[0];
                pp.despawned.RemoveAt(0);
            }
            else
            {
                GameObject go = (GameObject)Instantiate(prefab);
                pp.made++;
                go.name = prefab.name + pp.made.ToString("000");
                inst = go.transform;
            }
            inst.SetParent(transform);
            inst.position = pos;
            inst.rotation = rot;
            pp.spawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        /// <summary>Deactivates the instance and keeps it for reuse.</summary>
        public void Despawn(Transform instance)
        {
            foreach (PrefabPool pp in prefabPools.Values)
            {
                if (!pp.spawned.Remove(instance))
                    continue;
                pp.despawned.Add(instance);
                instance.gameObject.SetActive(false);
                return;
            }
            Debug.Log(string.Format("SpawnPool {0}: {1} has not been spawned by this pool", poolName, instance == null ? "null" : instance.name));
        }

        /// <summary>Despawns the instance after seconds of game time, unless it is inactive by then.</summary>
        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnAfter(instance, seconds));
        }

        IEnumerator DespawnAfter(Transform instance, float seconds)
        {
            float timer = 0f;
            while (timer < seconds)
            {
                yield return null;
                if (instance == null || !instance.gameObject.activeInHierarchy)
                    yield break;
                timer += Time.deltaTime;
            }
            Despawn(instance);
        }
    }
}
