// Stands in for the sign-in services' notion of this device's account: the account the stand-in SDKs sign in with.
using System;
using System.Collections;
using UnityEngine;

internal static class SdkDevice
{
    private const string Key = "SdkDeviceAccount";

    // The stand-in account for this device: made once, then kept with the player's preferences.
    public static string AccountId
    {
        get
        {
            string id = PlayerPrefs.GetString(Key, "");
            if (id == "")
            {
                id = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(Key, id);
                PlayerPrefs.Save();
            }
            return id;
        }
    }

    // Delivers a native-side answer the way the SDKs do: by method name on the listener's object, on a later frame.
    public static void CallBack(MonoBehaviour listener, string method, string message)
    {
        if (listener == null || string.IsNullOrEmpty(method)) return;
        listener.StartCoroutine(Deliver(listener, method, message));
    }

    private static IEnumerator Deliver(MonoBehaviour listener, string method, string message)
    {
        yield return null;
        if (listener != null) listener.SendMessage(method, message);
    }
}
