/*
 * Keeps copies of one prefab in a free list and a spawned list. Preload fills the free list and
 * sets the parent that new and returned copies go under. Spawn takes a free copy or makes a new
 * one, Unspawn moves a copy back, and Clear destroys both lists' contents.
 */
using System.Collections.Generic;
using UnityEngine;

// 对象池: copies of one prefab, inactive while free and active while spawned
public class BreedPool
{
    public string PoolName;
    public GameObject Prefab;

    List<GameObject> free = new List<GameObject>();
    List<GameObject> spawned = new List<GameObject>();
    Transform root;

    public BreedPool(string poolName, GameObject prefab)
    {
        PoolName = poolName;
        Prefab = prefab;
    }

    // Makes num free copies under parent. A zero scale keeps the prefab's own scale.
    public GameObject[] Preload(int num, GameObject parent, Vector3 scale = new Vector3())
    {
        if (Prefab == null || num <= 0)
        {
            return new GameObject[0];
        }
        // root is replaced on each preload; a null parent leaves new and returned copies wherever
        // they are.
        root = parent != null ? parent.transform : null;
        GameObject[] made = new GameObject[num];
        for (int i = 0; i < num; i++)
        {
            GameObject go = NewCopy();
            if (scale != Vector3.zero)
            {
                go.transform.localScale = scale;
            }
            go.SetActive(false);
            free.Add(go);
            made[i] = go;
        }
        return made;
    }

    // Takes a free copy, or makes one when none is left. local places it by its local position.
    public GameObject Spawn(Vector3 pos, Quaternion rot, Transform parent, bool local)
    {
        GameObject go = null;
        // Free copies destroyed elsewhere read as null and are dropped here until a live one turns
        // up.
        while (free.Count > 0 && go == null)
        {
            go = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
        }
        if (go == null)
        {
            if (Prefab == null)
            {
                return null;
            }
            go = NewCopy();
        }
        // A null parent keeps the copy's current parent, so a reused copy stays under root.
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        if (local)
        {
            go.transform.localPosition = pos;
            go.transform.localRotation = rot;
        }
        else
        {
            go.transform.position = pos;
            go.transform.rotation = rot;
        }
        spawned.Add(go);
        go.SetActive(true);
        return go;
    }

    public void Unspawn(GameObject go)
    {
        // Only a copy this pool spawned is taken back; a second Unspawn of the same copy finds
        // nothing to remove and does nothing.
        if (go == null || !spawned.Remove(go))
        {
            return;
        }
        go.SetActive(false);
        if (root != null)
        {
            go.transform.parent = root;
        }
        free.Add(go);
    }

    public void UnspawnAll()
    {
        // Iterates over a snapshot because Unspawn removes entries from spawned.
        GameObject[] list = spawned.ToArray();
        for (int i = 0; i < list.Length; i++)
        {
            Unspawn(list[i]);
        }
    }

    // Destroys every copy, spawned or free.
    public void Clear()
    {
        foreach (GameObject go in spawned)
        {
            if (go != null)
            {
                Object.Destroy(go);
            }
        }
        foreach (GameObject go in free)
        {
            if (go != null)
            {
                Object.Destroy(go);
            }
        }
        spawned.Clear();
        free.Clear();
    }

    GameObject NewCopy()
    {
        GameObject go = (GameObject)Object.Instantiate(Prefab);
        // Gives the copy the prefab's name, dropping the clone suffix that Instantiate adds.
        go.name = Prefab.name;
        if (root != null)
        {
            go.transform.parent = root;
        }
        return go;
    }
}
