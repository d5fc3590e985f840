using System.Collections.Generic;
using Common.Utilities;
using UnityEngine;

namespace Common.Pooling
{
    // Hands out an inactive copy of a pool item's prefab, reusing copies that were deactivated.
    public class ObjectPooler : Singleton<ObjectPooler>
    {
        private readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

        public GameObject GetPooledObject(ObjectPoolItem item)
        {
            if (item == null || item.objectToPool == null) return null;
            if (!pools.TryGetValue(item.objectToPool, out var pool))
                pools[item.objectToPool] = pool = new List<GameObject>();
            pool.RemoveAll(o => o == null);
            foreach (var obj in pool)
                if (!obj.activeSelf) return obj;
            var created = Instantiate(item.objectToPool, transform);
            created.SetActive(false);
            pool.Add(created);
            return created;
        }
    }
}
