/*
 * Prints a fixed debug message whenever a collider enters this object's trigger.
 */
using UnityEngine;

public class ChouKaTriggerPoint : MonoBehaviour
{
    void OnTriggerEnter(Collider target)
    {
        print("sdfsdfds");
    }
}
