// Stands in for the UC game SDK: UCGameSdk (calls into the native SDK), UCConfig (the game's SDK settings) and
// UCCallbackMessage (the component the native SDK answers, by name, with a JSON message). Sign-in answers with this
// device's stand-in account as the session id (by itself once a run, then from the login window's IMGUI button);
// payment answers unpaid; exit is confirmed.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static class UCConfig
{
    public static bool debugMode = false;
    public static int logLevel = 2;
    public static int orientation = 1;
    public static int loginUISwitch = 0;
    public static int cpid = 0;
    public static int gameid = 0;
    public static int serverid = 0;
    public static string servername = "";
    public static bool enablePayHistory = true;
    public static bool enableLogout = true;
}

public static class UCGameSdk
{
    private const int CodeSuccess = 0;
    private const int CodeFail = -1;
    private static bool initialized;
    private static bool signedIn;

    public static void setLogLevel(int logLevel) { }

    public static void setOrientation(int orientation) { }

    public static void setLoginUISwitch(int loginUISwitch) { }

    public static void initSDK(bool debugMode, int logLevel, int cpId, int gameId, int serverId, string serverName, bool enablePayHistory, bool enableLogout)
    {
        initialized = true;
        Answer("initSDK", CodeSuccess, null);
    }

    public static void login(bool enableGameAccount, string gameAccountTitle)
    {
        if (!initialized)
        {
            Answer("login", CodeFail, null);
            return;
        }
        // UC's login window: the device's remembered account signs in by itself once a run; asked again (the game
        // refused that sign-in) the window stays open until the player signs in from it.
        if (signedIn)
        {
            UCCallbackMessage.loginWindow = true;
            return;
        }
        SignIn();
    }

    internal static void SignIn()
    {
        signedIn = true;
        Answer("login", CodeSuccess, SdkDevice.AccountId);
    }

    public static void exitSDK()
    {
        Answer("exit", CodeSuccess, null);
    }

    public static void submitExtendData(string type, string data) { }

    public static void notifyZone(string zoneName, string roleId, string roleName) { }

    public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName, string grade, string customInfo, string notifyUrl)
    {
        Answer("pay", CodeFail, null);
    }

    private static void Answer(string callbackType, int code, string data)
    {
        Dictionary<string, object> message = new Dictionary<string, object>();
        message["callbackType"] = callbackType;
        message["code"] = code;
        message["data"] = data;
        SdkDevice.CallBack(UCCallbackMessage.receiver, "OnUCGameSdkCallback", JsonSerializer.Serialize(message));
    }
}

public class UCCallbackMessage : MonoBehaviour
{
    internal static UCCallbackMessage receiver;
    internal static bool loginWindow;

    void Awake()
    {
        receiver = this;
    }

    void OnGUI()
    {
        if (loginWindow && GUI.Button(new Rect(Screen.width / 2 - 60, Screen.height / 2, 120, 40), "UC登录"))
        {
            loginWindow = false;
            UCGameSdk.SignIn();
        }
    }

    void OnUCGameSdkCallback(string json)
    {
        Debug.Log("UCGameSdk callback: " + json);
        using (JsonDocument document = JsonDocument.Parse(json))
        {
            JsonElement root = document.RootElement;
            string type = root.GetProperty("callbackType").GetString();
            int code = root.GetProperty("code").GetInt32();
            if (type == "login" && code == 0)
            {
                StartLoginCheck(root.GetProperty("data").GetString());
            }
            else if (type == "exit" && code == 0)
            {
                Application.Quit();
            }
        }
    }

    // Hands the session id to the game's SDK control, whose LoginCallBack2(sid) checks it with the game server.
    private void StartLoginCheck(string sid)
    {
        foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo check = behaviour.GetType().GetMethod("LoginCallBack2", new[] { typeof(string) });
            IEnumerator routine = check != null && check.ReturnType == typeof(IEnumerator) ? (IEnumerator)check.Invoke(behaviour, new object[] { sid }) : null;
            if (routine != null)
            {
                behaviour.StartCoroutine(routine);
                return;
            }
        }
    }
}
