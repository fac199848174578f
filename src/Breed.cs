using System.Collections.Generic;
using UnityEngine;

// 对象池管理: the pools of reusable objects, one per name
public class Breed
{
    static Breed instance;

    public static Breed Instance()
    {
        if (instance == null)
        {
            instance = new Breed();
        }
        return instance;
    }

    Dictionary<string, BreedPool> pools = new Dictionary<string, BreedPool>();

    // A pool already made under this name is kept; only its prefab follows the newest one.
    public void Create(string poolName, GameObject prefab)
    {
        BreedPool pool;
        if (pools.TryGetValue(poolName, out pool))
        {
            if (prefab != null)
            {
                pool.Prefab = prefab;
            }
            return;
        }
        pools.Add(poolName, new BreedPool(poolName, prefab));
    }

    // null when no pool of that name was created
    public BreedPool Get(string poolName)
    {
        BreedPool pool;
        pools.TryGetValue(poolName, out pool);
        return pool;
    }
}
