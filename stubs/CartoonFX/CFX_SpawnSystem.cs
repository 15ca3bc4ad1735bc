// Stand-in for Cartoon FX's spawn system (CFX_SpawnSystem): recycles effect objects. An inactive
// copy of the prefab is handed out again; when every copy is busy a new one is made.
using System.Collections.Generic;
using UnityEngine;

public static class CFX_SpawnSystem
{
    private static readonly Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject GetNextObject(GameObject prefab, bool activateObject = true)
    {
        List<GameObject> pool;
        if (!_pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            _pools.Add(prefab, pool);
        }

        pool.RemoveAll(o => o == null);
        GameObject next = pool.Find(o => !o.activeSelf);
        if (next == null)
        {
            next = Object.Instantiate(prefab);
            pool.Add(next);
        }

        next.SetActive(activateObject);
        return next;
    }
}
