/*
 * Holds a static string-to-string dictionary shared by every instance; Awake does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameInfo : MonoBehaviour
{

    static Dictionary<string, string> CardInfo = new Dictionary<string, string>();




    void Awake()
    { 
    }
}
