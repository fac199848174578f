/*
 * Holds a public count; GetChild has an empty body.
 */
using UnityEngine;

public class CdMaskManager : MonoBehaviour
{
    public int count;

    public void GetChild()
    {
    }
}
