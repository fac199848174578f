/*
 * Connects the UC SDK and AnySDK to the game's login, logout, payment and device-info flow. Each
 * login route, whether a session check, AnyLogin or a UC sid check, ends in the same steps: set
 * hasQUASALIALoginBack, record the account login, send "INITSEVERLIST", and call UserLogin only if
 * a server is already selected. A failed check reopens the UC login. AnySDK callbacks arrive as
 * strings that are parsed into dictionaries keyed by "code" and "msg". Logout clears the login
 * flags, so the next login waits for both the SDK and server selection again.
 */
using System;
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using PureMVC.Patterns;
public class SDKControl : MonoBehaviour
{
    void Start()
    {
    }

    /// <summary>
    /// Only the UC SDK is initialised here.
    /// </summary>
    public void SDKInit()
    {
        UcInit();
    }

    public void AnySDKInit()
    {

    }

    public void UcInit()
    {
        // Log level, orientation and login UI switch are set from UCConfig before initSDK is
        // called.
        UCGameSdk.setLogLevel(UCConfig.logLevel);
        UCGameSdk.setOrientation(UCConfig.orientation);
        UCGameSdk.setLoginUISwitch(UCConfig.loginUISwitch);
        UCGameSdk.initSDK(UCConfig.debugMode, UCConfig.logLevel,
                UCConfig.cpid, UCConfig.gameid, UCConfig.serverid,
                UCConfig.servername, UCConfig.enablePayHistory,
                UCConfig.enableLogout);
    }

    public void LogoutFromGame()
    {
        UCGameSdk.exitSDK();
    }
    public void SetNoticeTip(bool isAble, bool IsUpdate)
    {
        // Only Android calls the static SetNoticeTip on the GameSdk Java class under
        // Global.PackageForAndroid. The using block disposes the Java class reference afterwards.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(Global.PackageForAndroid + ".GameSdk"))
            {
                jc.CallStatic("SetNoticeTip", isAble, IsUpdate);
            }
        }
    }
    /// <summary>
    /// Opens the UC login and always returns true.
    /// </summary>
    public bool ShowKKKLogin()
    {
        UCGameSdk.login(false, string.Empty);
        return true;
    }
    public void KKKSendMsg(string severName, string roleId, string nike, int level, string severid)
    {
        // Role data is sent as JSON under "loginGameRole", and then the zone is reported through
        // notifyZone.
        JsonData createRole = new JsonData();
        createRole["roleId"] = roleId;
        createRole["roleName"] = nike;
        createRole["roleLevel"] = level;
        createRole["zoneId"] = severid;
        createRole["zoneName"] = severName;
        UCGameSdk.submitExtendData("loginGameRole", createRole.ToJson());
        UCGameSdk.notifyZone(severName, roleId, nike);
    }

    

    private void UserExternalCall(String msg)
    {
        UnityEngine.Debug.Log("UserExternalCall(" + msg + ")");
        // The parsed message must contain both "code" and "msg", or the dictionary lookups throw.
        // Code 2 continues into AnyLogin, and codes 3, 5 and 6 are only logged as login failures.
        Dictionary<string, string> data = anysdk.AnySDKUtil.stringToDictionary(msg);
        int code = Convert.ToInt32(data["code"]);
        string result = data["msg"];
        Log.Print("UserExternalCall  收到回调:" + code);
        switch (code)
        {
            case 0:
                Log.Print("初始化SDK成功回调");
                break;
            case 1:
                Log.Print("初始化SDK失败回调");
                break;
            case 2:
                Log.Print("登陆成功回调");
                AnyLogin();
                break;
            case 3:
                Log.Print("登陆失败回调------------code:" + code + "----result:" + result);
                break;
            case 5:
                Log.Print("登陆失败回调------------code:" + code + "----result:" + result);
                break;
            case 6:
                Log.Print("登陆失败回调------------code:" + code + "----result:" + result);
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                break;
            case 10:
                break;
            case 11:
                break;
            case 12:
                Log.Print("退出游戏回调------------code:" + code + "----result:" + result);
                // On the exit code, the SDK's "exit" and "destroy" functions run only when the SDK
                // reports them as supported, and then the application quits.
                if (anysdk.AnySDKUser.getInstance().isFunctionSupported("exit"))
                {
                    // entering exit dialog  
                    anysdk.AnySDKUser.getInstance().callFuncWithParam("exit", null);
                }
                if (anysdk.AnySDKUser.getInstance().isFunctionSupported("destroy"))
                {
                    // entering exit dialog and exiting exit dialog in your game  
                    anysdk.AnySDKUser.getInstance().callFuncWithParam("destroy", null);
                }
                Application.Quit();
                Log.Print("收到退出游戏回调------------");
                break;
            case 13:
                break;
            case 14:
                break;
            case 15:
                break;
            case 16:
                break;
            case 17:
                break;
            default:
                break;
        }
    }

    private void IAPExternalCall(String msg)
    {
        Debug.Log("IAPExternalCall(" + msg + ")");
        Dictionary<string, string> data = anysdk.AnySDKUtil.stringToDictionary(msg);
        int code = Convert.ToInt32(data["code"]);
        string result = data["msg"];
        Log.Print("收到支付回调:" + code + "msg:" + result);
        // Only code 0 does anything: it refreshes the charge view through KKKPayCallBack.
        switch (code)
        {
            case 0:
                Log.Print("成功接收到支付回调");
                KKKPayCallBack("");
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 7:
                break;
        }
    }

    public void KkkBuyItem(int money ,string id)
    {

    }


    void KKKCheckSession(string data)
    {
        // The query string in data is appended as-is to the current server's CheckSession URL, and
        // the result is handled in the Test coroutine.
        string str = LoginMediator.Instance.currServer.IP + "/api/user2/CheckSession?" + data;
        Log.Fatlin(str);
        StartCoroutine(Test(str, data));
    }
    public IEnumerator Test(string Brandstr, string data)
    {
        WWW getData = new WWW(Brandstr);
        // Yields once per frame until the request finishes.
        while (!getData.isDone)
        {
            yield return false;
        }
        if (getData.error != null)
        {
            Log.Fatlin("-------------------------erroe" + getData.error + "--------------------------------");
            ShowKKKLogin();
        }
        else
        {
            Log.Fatlin("-------------------------text:" + getData.text + "--------------------------------");
            JsonData sample = JsonMapper.ToObject(getData.text);
            int ErrorCode = (int)sample["errcode"];
            // Any errcode other than 200 reopens the login.
            if (ErrorCode != 200)
            {
                Log.Fatlin("-------------------------relogin--------------------------------");
                ShowKKKLogin();
            }
            else
            {
                Log.Fatlin("-------------------------登陆成功--------------------------------");
                // The user id is the second token after splitting on "=" and "&". Example:
                // "uid=123&token=abc" splits into uid, 123, token and abc, giving the id "123".
                string[] ppt = data.Split(new string[] { "=", "&" }, StringSplitOptions.RemoveEmptyEntries);
                DataSource.hasQUASALIALoginBack = true;
                string userid = ppt[1];
                Log.Fatlin("userid:" + userid);
                StatisticsManager.Instance.AccountLogin();
                Facade.Instance.SendNotification("INITSEVERLIST");
                // If no server is selected yet, only the flags and the server list are prepared
                // here.
                if (DataSource.hasSelectServer)
                {
                    LoginMediator.Instance.UserLogin( userid, StatisticsManager.Instance.Plat_Id);
                }
            }
        }
    }
    public void AnyLogin()
    {
        DataSource.hasQUASALIALoginBack = true;
        string userid = anysdk.AnySDKUser.getInstance().getUserID();
        Log.Fatlin("userid:" + userid);
        StatisticsManager.Instance.AccountLogin();
        Facade.Instance.SendNotification("INITSEVERLIST");

        if (DataSource.hasSelectServer)
        {
            LoginMediator.Instance.UserLogin(userid, StatisticsManager.Instance.Plat_Id);
        }
        Log.Print("LoginMediator.Instance.UserLogin");
    }

    public IEnumerator LoginCallBack2(string sid)
    {
        Log.Print("开协程UcLogin  sid:" + sid);
        // The sid is inserted into the query string without escaping.
        string url = string.Format("{0}/api/Sdk/UcLoginCheckSid?sid={1}", Global.ServerSource, sid);

        WWW getData = new WWW(url);
        while (!getData.isDone)
        {
            yield return false;
        }

        JsonData json = null;
        try
        {
            if (getData.error == null)
            {
                json = JsonMapper.ToObject(getData.text);
            }
        }
        catch (Exception)
        {
            json = null;
        }
        // A network error, or a body that fails to parse, leaves json null, which reopens the UC
        // login and ends the coroutine.
        if (json == null)
        {
            UCGameSdk.login(false, string.Empty);
            Log.Print("获取Id失败:" + getData.error);
            yield break;
        }
        int code = (int)json["state"]["code"];
        if (code == 1)
        {
            Log.Print("code == 1");
            string accountId = (string)json["data"]["accountId"];
            // Plat_Id is stored before UserLogin, which reads it.
            StatisticsManager.Instance.Plat_Id = (int)json["data"]["PlatId"];
            Log.Print("获取ID成功:" + accountId);
            DataSource.hasQUASALIALoginBack = true;
            string userid = accountId;
            Log.Fatlin("userid:" + userid);
            StatisticsManager.Instance.AccountLogin();
            Facade.Instance.SendNotification("INITSEVERLIST");
            if (DataSource.hasSelectServer)
            {
                LoginMediator.Instance.UserLogin(userid, StatisticsManager.Instance.Plat_Id);
            }
        }
        else
        {
            UCGameSdk.login(false, string.Empty);
            Log.Print("获取Id失败:" + getData.text);
        }
    }


    void KKKShowExitGameWindow(string data)
    {

        MsgBox.Instance.Show((exit) =>
        {
            if (exit)
            {
                Application.Quit();
            }
        }, "提 示", "确定退出游戏？", "确 定", "取 消", true);
    }
    void MobileMsgHandler(string data)
    {
      
        Log.Cly("返回的安卓信息:" + data);
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(data);
        // The incoming JSON must contain the keys Mtype, IMEi, NetType, operators and Mac.
        StatisticsManager.Instance.model = jd["Mtype"].ToString();
        StatisticsManager.Instance.IMEI = jd["IMEi"].ToString();
        StatisticsManager.Instance.net = jd["NetType"].ToString();
        StatisticsManager.Instance.operators = jd["operators"].ToString();
        // utma is the MD5 of IMEi, Mtype and Mac joined in that order, so changing the order
        // changes the id.
        StatisticsManager.Instance.utma = VersionControl.MD5Bulider.MDString(jd["IMEi"].ToString()
            + jd["Mtype"].ToString() + jd["Mac"].ToString());

    }
    public void kkkLogoutCallback(string data = null)
    {
        UITool.ShowLoading(false, true);
        DataSource.LoginOut = true;
        // Opens the login on its LoginStart tab, clears both the server-selection and SDK-login
        // flags, and resets isLogining so that a new login can begin.
        Facade.Instance.SendNotification("OPEN_LOGIN", LoginView.Tab.LoginStart);
        DataSource.hasSelectServer = DataSource.hasQUASALIALoginBack = false;
        LoginMediator.Instance.isLogining = false;
        ProgressBar.Instance.Close();

    }
    /// <summary>
    /// The data argument is ignored. The method only asks listeners to refresh the charge display.
    /// </summary>
    public void KKKPayCallBack(string data = "")
    {
        Log.Cly("KKKPayCallBack........");
        Facade.Instance.SendNotification("REFRESH_CHARGE");
    }
}
