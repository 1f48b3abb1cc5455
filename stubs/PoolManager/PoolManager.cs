// Stand-in for PathologicalGames PoolManager (PoolManager.Pools, SpawnPoolsDict, SpawnPool): pools of
// registered prefabs whose instances are reused. Written from the game's calls and the package's documented
// behaviour.
// Host setup: put a SpawnPool on a scene GameObject (it registers itself on Awake under `poolName`, or, when
// that is empty, under the GameObject's name without "Pool"), or call PoolManager.Pools.Create(name); then
// register each prefab with pool.AddPrefab(prefab) (the key is the prefab's name). A pool leaves Pools when
// destroyed; Engine.Reset clears Pools.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        static PoolManager() { Engine.Resetting += Pools.Clear; }
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                if (pools.TryGetValue(poolName, out SpawnPool pool) && pool != null) return pool;
                throw new KeyNotFoundException("PoolManager: no SpawnPool named '" + poolName + "'");
            }
        }

        /// <summary>Creates a GameObject "<poolName>Pool" holding a new SpawnPool registered as poolName.</summary>
        public SpawnPool Create(string poolName)
        {
            var go = new GameObject(poolName + "Pool");
            go.SetActive(false);
            SpawnPool pool = go.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            go.SetActive(true);
            return pool;
        }

        internal void Add(SpawnPool pool) => pools[pool.poolName] = pool;

        internal void Remove(SpawnPool pool)
        {
            if (pools.TryGetValue(pool.poolName, out SpawnPool p) && ReferenceEquals(p, pool)) pools.Remove(pool.poolName);
        }

        internal void Clear() => pools.Clear();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        Dictionary<string, Transform> prefabs;
        Dictionary<Transform, string> prefabOf;      // every instance made -> prefab name
        Dictionary<Transform, int> lives;            // instance -> times spawned (for timed despawns)
        HashSet<Transform> spawned;
        Dictionary<string, List<Transform>> idle;    // despawned instances ready for reuse
        int created;

        void Init(bool fresh = false)
        {
            if (prefabs != null && !fresh) return;
            prefabs = prefabs == null ? new Dictionary<string, Transform>() : new Dictionary<string, Transform>(prefabs);
            prefabOf = new Dictionary<Transform, string>();
            lives = new Dictionary<Transform, int>();
            spawned = new HashSet<Transform>();
            idle = new Dictionary<string, List<Transform>>();
            created = 0;
        }

        void Awake()
        {
            Init(fresh: true);   // keeps the registered prefabs; a clone gets its own instance lists
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name.Replace("Pool", "").Replace("(Clone)", "");
            PoolManager.Pools.Add(this);
        }

        void OnDestroy() => PoolManager.Pools.Remove(this);

        /// <summary>Host: registers a prefab under its name.</summary>
        public void AddPrefab(GameObject prefab)
        {
            Init();
            prefabs[prefab.name] = prefab.transform;
        }

        public Transform Spawn(string prefabName) => Spawn(prefabName, Vector3.zero, Quaternion.identity);

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            Init();
            if (!prefabs.TryGetValue(prefabName, out Transform prefab))
                throw new KeyNotFoundException("SpawnPool " + poolName + ": no prefab named '" + prefabName + "'");
            return Spawn(prefab, pos, rot);
        }

        public Transform Spawn(Transform prefab) => Spawn(prefab, Vector3.zero, Quaternion.identity);

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            Init();
            string key = prefab.name;
            if (!prefabs.ContainsKey(key)) prefabs[key] = prefab;
            Transform inst = null;
            if (idle.TryGetValue(key, out List<Transform> free))
            {
                while (free.Count > 0 && inst == null)
                {
                    inst = free[0];
                    free.RemoveAt(0);
                    if (inst == null) { prefabOf.Remove(inst); lives.Remove(inst); }
                }
            }
            if (inst == null)
            {
                GameObject go = (GameObject)Instantiate(prefab.gameObject, pos, rot, transform);
                go.name += (++created).ToString("000");
                inst = go.transform;
                prefabOf[inst] = key;
            }
            else
            {
                inst.SetParent(transform, true);
            }
            inst.position = pos;
            inst.rotation = rot;
            spawned.Add(inst);
            lives[inst] = lives.TryGetValue(inst, out int n) ? n + 1 : 1;
            inst.gameObject.SetActive(true);
            inst.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public bool IsSpawned(Transform instance) => spawned != null && instance != null && spawned.Contains(instance);

        /// <summary>Sends OnDespawned, deactivates the instance and only then makes it available again.</summary>
        public void Despawn(Transform instance)
        {
            Init();
            if (instance == null || !spawned.Remove(instance))
            {
                Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " is not a spawned instance of this pool");
                return;
            }
            instance.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            if (instance == null) return;
            instance.gameObject.SetActive(false);
            instance.SetParent(transform, true);
            string key = prefabOf[instance];
            if (!idle.TryGetValue(key, out List<Transform> free)) idle[key] = free = new List<Transform>();
            free.Add(instance);
        }

        /// <summary>Despawns after `seconds` of scaled game time, unless it was despawned before then.</summary>
        public void Despawn(Transform instance, float seconds)
        {
            Init();
            if (!IsSpawned(instance)) { Despawn(instance); return; }
            StartCoroutine(DespawnLater(instance, lives[instance], seconds));
        }

        IEnumerator DespawnLater(Transform instance, int life, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (IsSpawned(instance) && lives[instance] == life) Despawn(instance);
        }
    }
}
