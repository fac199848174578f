/*
 * Manages a named "DropCard" pool built from PreDropCard. Setup must run first, because Drop looks
 * the pool up by name each time. Drop spawns an effect at a transform under Team and starts its
 * animation. OnDisable clears the pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class DropSystem : MonoBehaviour
{
    public Transform Team;
    public GameObject PreDropCard;
    public List<string> Card = new List<string>();
    private BreedPool DropPool;

    public void Setup()
    {
        Breed.Instance().Create("DropCard", PreDropCard); 
        DropPool = Breed.Instance().Get("DropCard");
        // Preloads three instances, parented under this object at the origin, so the first drops
        // need not instantiate them.
        DropPool.Preload(3, gameObject, Vector3.zero);

    }

    public void Drop(Transform tr)
	{
		// Spawns with no rotation at the given position, then starts DropCard's animation, which
		// also activates it.
		GameObject item = Breed.Instance().Get("DropCard").Spawn( tr.position, Quaternion.Euler(Vector3.zero),Team ,false);
		item.GetComponent<DropCard>().Animation();
	}

	void OnDisable()
	{
        if (DropPool !=null)
            DropPool.Clear();
	}


    public void AddDropCard(string id,int quality,int lv,string name)
    {
         // Records only the card resource name built from name and quality.
         Card.Add(UITool.GetCardResName(name,quality));
    }
}
