/*
 * Hides the assigned Root object when this object receives an OnClick message.
 */
using UnityEngine;

public class LianChouRetrun : MonoBehaviour
{
    public GameObject Root;
    void OnClick()
    {
        Root.SetActive(false);
    }
}
