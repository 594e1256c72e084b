// Stand-in for the PoolManager pooling package (namespace PathologicalGames): SpawnPool components
// that reuse deactivated copies of prefabs instead of destroying them. Not the real package.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        // Each awake SpawnPool by its pool name.
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

        private class DelayedDespawn
        {
            public SpawnPool pool;
            public Transform instance;
            public double remaining;
            public int frame;
        }

        private static readonly List<DelayedDespawn> delayed = new List<DelayedDespawn>();

        static PoolManager()
        {
            Engine.frameUpdate += Update;
            Engine.reset += Clear;
        }

        internal static void Schedule(SpawnPool pool, Transform instance, float seconds)
        {
            DelayedDespawn d = new DelayedDespawn();
            d.pool = pool;
            d.instance = instance;
            d.remaining = seconds;
            d.frame = Time.frameCount;
            delayed.Add(d);
        }

        // A despawn (by any route) cancels the delayed despawns still waiting for that instance.
        internal static void Cancel(Transform instance)
        {
            delayed.RemoveAll(d => ReferenceEquals(d.instance, instance));
        }

        // Counts scaled time from the frame after the one the despawn was asked in.
        private static void Update()
        {
            float dt = Time.deltaTime;
            int frame = Time.frameCount;
            foreach (DelayedDespawn d in delayed.ToArray())
            {
                if (!delayed.Contains(d) || d.frame == frame)
                {
                    continue;
                }

                if (d.pool == null || d.instance == null)
                {
                    delayed.Remove(d);
                    continue;
                }

                d.remaining -= dt;
                if (d.remaining <= 1e-6)
                {
                    delayed.Remove(d);
                    try
                    {
                        d.pool.Despawn(d.instance);
                    }
                    catch (Exception e)
                    {
                        Engine.LogException(e);
                    }
                }
            }
        }

        private static void Clear()
        {
            Pools.Clear();
            delayed.Clear();
        }
    }

    // The copies of one prefab that a pool holds.
    public class PrefabPool
    {
        public Transform prefab;

        // How many copies CreatePrefabPool makes at once.
        public int preloadAmount = 1;

        // Kept for the callers; despawned copies are always kept for reuse.
        public bool cullDespawned = false;

        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();
        internal int madeCount;

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        internal bool Holds(List<Transform> list, Transform instance)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (ReferenceEquals(list[i], instance))
                {
                    return true;
                }
            }

            return false;
        }

        internal void Forget(List<Transform> list, Transform instance)
        {
            list.RemoveAll(t => ReferenceEquals(t, instance));
        }

        // Drops the copies that were destroyed (with an object they were moved under, say).
        internal void DropDestroyed()
        {
            spawned.RemoveAll(t => t == null);
            despawned.RemoveAll(t => t == null);
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        private string poolNameValue = "";

        [NonSerialized] private Dictionary<string, PrefabPool> pools;

        [NonSerialized] private readonly List<Transform> despawning = new List<Transform>();

        // The name it is registered under in PoolManager.Pools (the object's name when left empty).
        public string poolName
        {
            get { return poolNameValue; }
        }

        // The prefab pools by prefab name.
        public Dictionary<string, PrefabPool> prefabPools
        {
            get
            {
                if (pools == null)
                {
                    pools = new Dictionary<string, PrefabPool>();
                }

                return pools;
            }
        }

        private void Awake()
        {
            Register();
        }

        private void OnDestroy()
        {
            Unregister();
        }

        private void Register()
        {
            if (string.IsNullOrEmpty(poolNameValue))
            {
                poolNameValue = gameObject.name;
            }

            PoolManager.Pools[poolNameValue] = this;
        }

        private void Unregister()
        {
            SpawnPool registered;
            if (poolNameValue != null && PoolManager.Pools.TryGetValue(poolNameValue, out registered) && ReferenceEquals(registered, this))
            {
                PoolManager.Pools.Remove(poolNameValue);
            }
        }

        // Adds a pool for the prefab (unless one has its name) and makes preloadAmount despawned copies.
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPool == null || prefabPool.prefab == null)
            {
                throw new ArgumentException("A PrefabPool needs a prefab.");
            }

            string key = prefabPool.prefab.name;
            if (prefabPools.ContainsKey(key))
            {
                Debug.LogWarning("SpawnPool " + poolName + ": a prefab pool for " + key + " exists already.");
                return;
            }

            prefabPools.Add(key, prefabPool);
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                Transform copy = MakeCopy(prefabPool);
                copy.gameObject.SetActive(false);
                prefabPool.despawned.Add(copy);
            }
        }

        public Transform Spawn(Transform prefab)
        {
            if (prefab == null)
            {
                throw new ArgumentNullException("prefab");
            }

            PrefabPool prefabPool;
            if (!prefabPools.TryGetValue(prefab.name, out prefabPool))
            {
                // A prefab the pool has not seen gets a pool of its own, with nothing preloaded.
                prefabPool = new PrefabPool(prefab);
                prefabPool.preloadAmount = 0;
                CreatePrefabPool(prefabPool);
            }

            return SpawnFrom(prefabPool);
        }

        // Spawns a prefab that the pool holds by its name.
        public Transform Spawn(string prefabName)
        {
            PrefabPool prefabPool;
            if (prefabName == null || !prefabPools.TryGetValue(prefabName, out prefabPool))
            {
                throw new KeyNotFoundException("SpawnPool " + poolName + " has no prefab named " + prefabName + ".");
            }

            return SpawnFrom(prefabPool);
        }

        // Sends OnDespawning(pool) to the instance, deactivates it and puts it back under the pool.
        public void Despawn(Transform instance)
        {
            foreach (PrefabPool prefabPool in prefabPools.Values)
            {
                if (prefabPool.Holds(prefabPool.spawned, instance))
                {
                    prefabPool.Forget(prefabPool.spawned, instance);
                    PoolManager.Cancel(instance);
                    despawning.Add(instance);
                    try
                    {
                        if (instance != null)
                        {
                            instance.gameObject.SendMessage("OnDespawning", this, SendMessageOptions.DontRequireReceiver);
                            instance.gameObject.SetActive(false);
                            instance.SetParent(transform, true);
                            prefabPool.despawned.Add(instance);
                        }
                    }
                    finally
                    {
                        despawning.Remove(instance);
                    }

                    return;
                }

                if (prefabPool.Holds(prefabPool.despawned, instance))
                {
                    // Despawned already.
                    return;
                }
            }

            if (despawning.Contains(instance))
            {
                // Asked again while its OnDespawning runs.
                return;
            }

            Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool.");
        }

        // Despawns the instance after that many seconds of scaled time, unless it is despawned before.
        public void Despawn(Transform instance, float seconds)
        {
            if (IsSpawned(instance))
            {
                PoolManager.Schedule(this, instance, seconds);
            }
        }

        public bool IsSpawned(Transform instance)
        {
            if (instance == null)
            {
                return false;
            }

            foreach (PrefabPool prefabPool in prefabPools.Values)
            {
                if (prefabPool.Holds(prefabPool.spawned, instance))
                {
                    return true;
                }
            }

            return false;
        }

        // Reuses a despawned copy or makes one, puts it under the pool at the origin, activates it and
        // sends it OnSpawned(pool).
        private Transform SpawnFrom(PrefabPool prefabPool)
        {
            prefabPool.DropDestroyed();
            Transform instance;
            if (prefabPool.despawned.Count > 0)
            {
                instance = prefabPool.despawned[0];
                prefabPool.despawned.RemoveAt(0);
            }
            else
            {
                instance = MakeCopy(prefabPool);
            }

            prefabPool.spawned.Add(instance);
            instance.SetParent(transform, true);
            instance.position = Vector3.zero;
            instance.rotation = Quaternion.identity;
            instance.gameObject.SetActive(true);
            instance.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return instance;
        }

        private Transform MakeCopy(PrefabPool prefabPool)
        {
            GameObject copy = Instantiate(prefabPool.prefab.gameObject);
            prefabPool.madeCount++;
            copy.name = prefabPool.prefab.name + prefabPool.madeCount.ToString("000");
            copy.transform.SetParent(transform, true);
            return copy.transform;
        }
    }
}
