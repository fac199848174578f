/*
 * Keeps this object across scene loads. While it is enabled, it calls GC.Collect every second,
 * starting one second after enabling.
 */
using System;
using UnityEngine;

public class OptimizeManager : MonoBehaviour
{
    void Start()
    {
        //场景切换，有物体不想被销毁 
        //不想销毁只能将这个物体绑定到它上面 
        DontDestroyOnLoad(gameObject);
    }
    void OnEnable()
    {
        // The string must match the CollectRes method name.
        InvokeRepeating("CollectRes", 1,1); 
    }

    void OnDisable()
    {
        CancelInvoke("CollectRes"); 
    }

    void CollectRes()
    {
        GC.Collect();
    }
}
