/*
 * Connects the AnySDK user and payment plugins to the game's BaseSDK hooks. SDKInit must run
 * first: it creates the AnySDK init object and binds two string-named handlers, UserExternalCall
 * and IAPExternalCall. Each handler decodes an SDK message into a numeric code and a text, then
 * switches on the code. A login success runs AnyLogin, which passes the SDK user id and the
 * channel id into the login flow. The logout, logout-failure and account-switch codes all fall
 * back to the shared quasaliaLogoutCallback, and QuasaliaBuyItem builds a pay request from role
 * data, rewriting product fields for two channel ids.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PureMVC.Patterns;

public class AnySDKControl : BaseSDK
{
    /// <summary>
    /// Maps the game's product id to the product id sent when the channel id is "000016". It stays
    /// null until Start runs, so QuasaliaBuyItem relies on Start having been called first.
    /// </summary>
    public Dictionary<string, string> LenovoDic;

    void Start()
    {
        LenovoDic = new Dictionary<string, string>();
        // Keys are the game ids "1" to "10". An id outside them keeps its own value in the pay
        // request.
        LenovoDic["1"] = "2750";
        LenovoDic["2"] = "2751";
        LenovoDic["3"] = "3104";
        LenovoDic["4"] = "3105";
        LenovoDic["5"] = "3106";
        LenovoDic["6"] = "3107";
        LenovoDic["7"] = "3108";
        LenovoDic["8"] = "3109";
        LenovoDic["9"] = "3110";
        LenovoDic["10"] = "3111";
    }
    public override void SDKInit()
    {
        //初始化AnyInit._instance
        AnyInit.getInstance();

        //设置回调
        anysdk.AnySDKUser.getInstance().setListener(this, "UserExternalCall");
        // The two method-name strings match the private handlers UserExternalCall and
        // IAPExternalCall below, which nothing in this class calls directly. Renaming either
        // handler means changing its string too.
        anysdk.AnySDKIAP.getInstance().setListener(this, "IAPExternalCall");
    }

    //退出游戏方法
    public override void LogoutFromGame()
    {
        // The BaseSDK version is empty. The SDK exit function is then called only when the channel
        // reports support for "exit"; otherwise logout does nothing more here.
        base.LogoutFromGame();
        if (anysdk.AnySDKUser.getInstance().isFunctionSupported("exit"))
        {
            anysdk.AnySDKUser.getInstance().callFuncWithParam("exit");
        }
    }

    public override bool ShowQUASALIALogin()
    {
        // Always returns true to tell the caller the SDK login UI was requested. The outcome
        // arrives later through UserExternalCall.
        anysdk.AnySDKUser.getInstance().login();
        return true;
    }

    void UserExternalCall(string msg)
    {
        UnityEngine.Debug.Log("UserExternalCall(" + msg + ")");

        // The message becomes key/value pairs, and both "code" and "msg" must be present. The
        // dictionary indexer throws on a missing key, and Convert.ToInt32 throws on a non-numeric
        // code.
        Dictionary<string, string> dicFromStr = anysdk.AnySDKUtil.stringToDictionary(msg);

        int code = System.Convert.ToInt32(dicFromStr["code"]);
        string result = dicFromStr["msg"];
        Log.Print("UserExternalCall  收到回调:" + code);
        switch (code)
        {
            case (int)anysdk.UserActionResultCode.kInitSuccess:
                {
                    //初始化SDK成功回调 
                    Log.Print("初始化SDK成功回调");
                }
                break;
            case (int)anysdk.UserActionResultCode.kInitFail:
                {
                    //初始化SDK失败回调 
                    Log.Print("初始化SDK失败回调");
                }
                break;
            case (int)anysdk.UserActionResultCode.kLoginSuccess:
                {
                    //登陆成功回调
                    Log.Print("登陆成功回调");
                    // AnyLogin runs before the toolbar request, so the login hand-off happens even
                    // on channels without a toolbar.
                    AnyLogin();

                    ShowToolBar(anysdk.ToolBarPlace.kToolBarBottomLeft);
                }
                break;
            case (int)anysdk.UserActionResultCode.kLoginNetworkError:
            case (int)anysdk.UserActionResultCode.kLoginCancel:
            case (int)anysdk.UserActionResultCode.kLoginFail:
                {
                    //登陆失败回调 
                    Log.Print("登陆失败回调------------code:" + code + "----result:" + result);
                    // Only a plain login failure whose text is SESSION_INVALID retries the login.
                    // Network errors and cancels are only logged.
                    if (code == (int)anysdk.UserActionResultCode.kLoginFail && result == "SESSION_INVALID")
                    {
                        anysdk.AnySDKUser.getInstance().login();
                    }

                }
                break;
            case (int)anysdk.UserActionResultCode.kLogoutSuccess:
                {
                    //注销登陆成功
                    quasaliaLogoutCallback();
                }
                break;
            // A failed logout still resets the client to the login screen, the same as a
            // successful one.
            case (int)anysdk.UserActionResultCode.kLogoutFail:
                {
                    //注销登陆失败 
                    quasaliaLogoutCallback();
                }
                break;
            case (int)anysdk.UserActionResultCode.kPlatformEnter:
                {
                    //平台中心进入回调
                }
                break;
            case (int)anysdk.UserActionResultCode.kPlatformBack:
                {
                    //平台中心退出 
                    break;
                }
            case (int)anysdk.UserActionResultCode.kPausePage:
                {
                    //暂停界面 
                }
                break;
            case (int)anysdk.UserActionResultCode.kExitPage:
                {
                    //退出游戏回调
                    Log.Print("退出游戏回调------------code:" + code + "----result:" + result);
                    // Quit is requested before the SDK is released. In the Unity editor
                    // Application.Quit has no effect, so only the release happens there.
                    Application.Quit();
                    anysdk.AnySDK.getInstance().release();
                    break;
                }
            case (int)anysdk.UserActionResultCode.KRestartApp:
                {
                    //重启进游戏,抵线程需要回调游戏再自动登
                    break;
                }
            // A game restart reruns the same login hand-off as a fresh login success, but without
            // showing the toolbar.
            case (int)anysdk.UserActionResultCode.KRestartGame:
                {
                    //重启进游戏
                    AnyLogin();
                    break;
                }
            // An account switch started by the channel is handled as a logout.
            case (int)anysdk.UserActionResultCode.kSwitchAccountbyChannel:
                {
                    quasaliaLogoutCallback();
                    break;

                }
            case (int)anysdk.UserActionResultCode.kSwitchAccount:
                {
                    //切换账号注销成功
                    quasaliaLogoutCallback();
                    break;
                }
            case (int)anysdk.UserActionResultCode.kLoginTokensError:
                {
                    break;
                }
            case (int)anysdk.UserActionResultCode.kGamecustomieEvent:
                {
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// The placement enum is passed as an integer parameter, and only when the channel supports
    /// "showToolBar".
    /// </summary>
    void ShowToolBar(anysdk.ToolBarPlace align)
    {
        if (anysdk.AnySDKUser.getInstance().isFunctionSupported("showToolBar"))
        {
            anysdk.AnySDKParam param = new anysdk.AnySDKParam((int)align);
            anysdk.AnySDKUser.getInstance().callFuncWithParam("showToolBar", param);
        }
    }

    void IAPExternalCall(String msg)
    {
        UnityEngine.Debug.Log("IAPExternalCall(" + msg + ")");
        Dictionary<String, String> dicFromStr = anysdk.AnySDKUtil.stringToDictionary(msg);

        int code = System.Convert.ToInt32(dicFromStr["code"]);
        String result = dicFromStr["msg"];
        Log.Print("收到支付回调:" + code + "msg:" + result);
        switch (code)
        {
            // Only a successful payment triggers the charge refresh. Timeout, failure, pending,
            // cancel and already-received codes are ignored here.
            case (int)anysdk.PayResultCode.kPaySuccess:
                {
                    Log.Print("成功接收到支付回调");
                    QUASALIAPayCallBack();
                    break;
                }
            case (int)anysdk.PayResultCode.kPayTimeOut:
                {
                    break;
                }
            case (int)anysdk.PayResultCode.kPayFail:
                {
                    break;
                }
            case (int)anysdk.PayResultCode.kPayConfirmPaying:
                {
                    break;
                }
            case (int)anysdk.PayResultCode.kPayCancel:
                {
                    break;
                }
            case (int)anysdk.PayResultCode.kPayAlreadyRcv:
                {
                    break;
                }
            default:
                break;
        }
    }

    public override void QuasaliaBuyItem(int money, string id = "", string productDes = "", string productName = "")
    {
        Dictionary<String, String> dicPayInfo = new Dictionary<string, string>();
        // Example: money 600 is sent as the string "600".
        dicPayInfo["Product_Price"] = money.ToString();               //充值金额，单位为人民币分，即6元，则为600，这个为必填，默认为""
        dicPayInfo["Product_Id"] = id;                                //如果接入的渠道支持道具计费，那么填入道具的ID，默认为"" 
        dicPayInfo["Product_Name"] = productName;                     //商品名称，默认为""
        // The server id, role id, role name, level and diamond balance come from the logged-in
        // state, so this must run only after a server and a role are loaded.
        dicPayInfo["Server_Id"] = LoginMediator.Instance.currServer.id;//服务器编号，默认为""
        dicPayInfo["Product_Count"] = "1";                            //购买量，默认为""                

        dicPayInfo["Role_Id"] = UIDataManager.Instance.role._id;      //角色ID，默认为"" 
        dicPayInfo["Role_Name"] = UIDataManager.Instance.role.Nick;   //角色名称，默认为""                
        dicPayInfo["Role_Grade"] = UIDataManager.Instance.role.RoleInfo.Level.ToString();        //角色等级，默认为""
        dicPayInfo["Role_Balance"] = UIDataManager.Instance.role.RoleInfo.Diamond.ToString();    //角色余额，默认为""

        {
            string channellId = anysdk.AnySDK.getInstance().getChannelId();
            // Example: on channel "000016" with id "3", Product_Id becomes "3104". An id missing
            // from LenovoDic keeps its original value.
            if (channellId == "000016" && LenovoDic.ContainsKey(id))
            {
                dicPayInfo["Product_Id"] = LenovoDic[id];
            }
            if (channellId == "000020")
            {
                // Example: productName "X" is sent as "份X".
                dicPayInfo["Product_Name"] = "份" + productName;
            }
        }

        anysdk.AnySDKIAP.getInstance().payForProduct(dicPayInfo);
    }

    /// <summary>
    /// 蚂蚁SDK登陆成功回调
    /// </summary>
    public void AnyLogin()
    {
        // Set first, so later steps can see that the SDK login has returned.
        // quasaliaLogoutCallback clears it again.
        DataSource.hasQUASALIALoginBack = true;
        //获取 anysdk的UserID
        string anySdkUserID = anysdk.AnySDKUser.getInstance().getUserID();
        //发送登陆游戏服务请求
        string myUserId = anysdk.AnySDK.getInstance().getChannelId();
        Log.Fatlin("userid:" + anySdkUserID);

        StatisticsManager.Instance.AccountLogin();
        // The server list is always requested. The game-server login is sent here only when a
        // server is already chosen; otherwise no login request is made in this method.
        Facade.Instance.SendNotification("INITSEVERLIST");
        if (DataSource.hasSelectServer)
        {
            LoginMediator.Instance.UserLogin(anySdkUserID, int.Parse(myUserId));
        }
        Log.Print("LoginMediator.Instance.UserLogin");

    }
}
