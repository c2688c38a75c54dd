// Stand-in for the PathologicalGames PoolManager asset-store plug-in, written from the game's calls:
// pools by name, Spawn reusing a despawned copy of the prefab or instantiating one (OnSpawned), and
// Despawn (OnDespawned) that deactivates it; an instance the pool did not spawn is logged and left.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly List<SpawnPool> pools = new List<SpawnPool>();
        public SpawnPool this[string poolName] { get { return pools.Last(p => p != null && p.poolName == poolName); } }
        internal void Add(SpawnPool pool) { pools.RemoveAll(p => p == null); pools.Add(pool); }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        readonly List<Transform> despawned = new List<Transform>();

        void Awake() { PoolManager.Pools.Add(this); }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            Transform instance = despawned.FirstOrDefault(t => prefabOf[t] == prefab);
            if (instance != null)
            {
                despawned.Remove(instance);
                instance.position = pos;
                instance.rotation = rot;
                instance.gameObject.SetActive(true);
            }
            else
            {
                instance = Instantiate(prefab, pos, rot);
                instance.parent = transform;
                prefabOf[instance] = prefab;
            }
            instance.gameObject.SendMessage("OnSpawned");
            return instance;
        }

        public void Despawn(Transform instance)
        {
            if (!prefabOf.ContainsKey(instance) || despawned.Contains(instance))
            {
                Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
                return;
            }
            instance.gameObject.SendMessage("OnDespawned");
            instance.gameObject.SetActive(false);
            despawned.Add(instance);
        }
    }
}
