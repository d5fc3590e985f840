// Stand-in for the TrashMan object pool (the game's modified copy): spawn reuses despawned instances of a prefab or creates them.
using System.Collections.Generic;
using UnityEngine;

public class TrashMan
{
    public static readonly TrashMan instance = new TrashMan();

    private static readonly Dictionary<string, GameObject> prototypes = new Dictionary<string, GameObject>();
    private static readonly Dictionary<GameObject, List<GameObject>> free = new Dictionary<GameObject, List<GameObject>>();
    private static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    // Registers a prefab under its name, so spawn(name) finds it.
    public void AddPrototype(GameObject prefab, int preallocateCount)
    {
        if (prefab != null) prototypes[prefab.name] = prefab;
    }

    // A registered prototype's name, or else a Resources path.
    public static GameObject spawn(string gameObjectName)
    {
        if (!prototypes.TryGetValue(gameObjectName, out var prefab) || prefab == null)
            prototypes[gameObjectName] = prefab = Resources.Load<GameObject>(gameObjectName);
        return prefab == null ? null : spawn(prefab);
    }

    public static GameObject spawn(GameObject prefab)
    {
        if (free.TryGetValue(prefab, out var list))
        {
            list.RemoveAll(g => g == null);
            if (list.Count > 0)
            {
                var go = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                go.SetActive(true);
                return go;
            }
        }
        var created = Object.Instantiate(prefab);
        created.SetActive(true);
        prefabOf[created] = prefab;
        return created;
    }

    // A pooled instance goes inactive and back to its pool; anything else is destroyed.
    public static void despawn(GameObject go)
    {
        if (go == null) return;
        if (!prefabOf.TryGetValue(go, out var prefab))
        {
            Object.Destroy(go);
            return;
        }
        go.SetActive(false);
        go.transform.SetParent(null);
        if (!free.TryGetValue(prefab, out var list)) free[prefab] = list = new List<GameObject>();
        if (!list.Contains(go)) list.Add(go);
    }

    public static void despawnAfterDelay(GameObject go, float delayInSeconds)
    {
        float left = delayInSeconds;
        Ticker.Add(dt =>
        {
            left -= dt;
            if (left > 1e-5f) return true;
            despawn(go);
            return false;
        });
    }

    public static void DespawnAllChild(Transform parent)
    {
        var children = new List<GameObject>();
        foreach (Transform child in parent) children.Add(child.gameObject);
        foreach (var go in children) despawn(go);
    }

    // Spawns neededCount - currentCount more items of prefab under container and hands back their T components.
    public static void AddMissingItemToList<T>(int currentCount, int neededCount, GameObject prefab, Transform container, out List<T> added)
        => AddMissingItemToList(currentCount, neededCount, prefab, container, out added, Vector3.one);

    public static void AddMissingItemToList<T>(int currentCount, int neededCount, GameObject prefab, Transform container, out List<T> added, Vector3 scale)
    {
        added = new List<T>();
        for (int i = currentCount; i < neededCount; i++)
        {
            var go = spawn(prefab);
            go.transform.SetParent(container, false);
            go.transform.localScale = scale;
            added.Add(go.GetComponent<T>());
        }
    }
}
