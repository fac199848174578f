/*
 * Connects the game's BaseSDK hooks to the UCGameSdk wrapper. SDKInit configures and starts it
 * from UCConfig, and login and logout go straight to the SDK. The role and payment calls pass the
 * current role's data to the SDK. LoginCallBack2 checks the SDK session id with the game server
 * before handing the account to the login flow; on failure it opens the SDK login again.
 */
using UnityEngine;
using System.Collections;
using LitJson;

using PureMVC.Patterns;

public class UCSDKControl : BaseSDK
{
    void Start()
    {

    }

    /// <summary>
    /// UC的初始化
    /// </summary>
    public override void SDKInit()
    {
        Log.Cly("初始uc的sdk", "");
        // The UCConfig log level, orientation and login UI switch are applied through setters,
        // then initSDK receives the remaining settings.
        UCGameSdk.setLogLevel(UCConfig.logLevel);
        UCGameSdk.setOrientation(UCConfig.orientation);
        UCGameSdk.setLoginUISwitch(UCConfig.loginUISwitch);

        UCGameSdk.initSDK(UCConfig.debugMode, UCConfig.logLevel, UCConfig.cpid, UCConfig.gameid, UCConfig.serverid, UCConfig.servername, UCConfig.enablePayHistory, UCConfig.enableLogout);
    }
    /// <summary>
    /// 退出切换账号/游戏
    /// </summary>
    public override void LogoutFromGame()
    {
        UCGameSdk.exitSDK();
    }

    public override bool ShowQUASALIALogin()
    {
        UCGameSdk.login(false, "");

        return true;
    }


    public override void QUASALIASendMsg(string severName, string roleId, string nike, int  level, string severid)
    {

        JsonData data           = new JsonData();
        data["roleId"]          = roleId;
        data["roleName"]        = nike;
        data["roleLevel"]       = level;
        data["zoneId"]          = severid;
        data["zoneName"]        = severName;

        // The role is reported as extended data under the loginGameRole key, and the zone and role
        // are then passed to notifyZone.
        UCGameSdk.submitExtendData("loginGameRole", data.ToJson());
        UCGameSdk.notifyZone(severName, roleId, nike);
    }

    public override void QuasaliaBuyItem(int money, string id = "", string productDes = "", string productName = "")
    {
        bool amountCanChange = false;
        // The price is fixed for this order (amountCanChange is false) and is passed in the same
        // units as money, with no scaling.
        float amount = money;
        int roleCTime = 0;
        string roleId = UIDataManager.Instance.role._id;
        string roleName = UIDataManager.Instance.role.Nick;
        string roleGrade = UIDataManager.Instance.role.RoleInfo.Level.ToString();
        // extraData joins the server id and role id with a comma, so server 3 and role "r1" give
        // "3,r1".
        string extraData = LoginMediator.Instance.currServer.id + "," + UIDataManager.Instance.role._id;
        string callbackInfo = "http://ws.example:10000/api/sdk/HandleAllUcPayBack";

        UCGameSdk.pay(amountCanChange, amount,
                        roleCTime, roleId, roleName, roleGrade,
                        extraData, callbackInfo);
    }

    public override IEnumerator LoginCallBack2(string sid)
    {
        Log.Print("开协程UcLogin");
        string url = string.Format("{0}/api/sdk/HandleUcLoginCheckSid?sid={1}", LoginMediator.Instance.currServer.IP, sid);
        WWW getData = new WWW(url);
        // Polls once per frame until the request finishes; yielding false only suspends the
        // coroutine until the next frame.
        while (!getData.isDone)
        {
            yield return false;
        }

        if (!string.IsNullOrEmpty(getData.error))
        {
            // A network error, like a state code other than 1 below, reopens the SDK login so the
            // player can try again.
            UCGameSdk.login(false, "");
            Log.Print("获取Id失败:" + getData.error);
            yield break;
        }

        JsonData json = JsonMapper.ToObject(getData.text);
        int code = (int)json["state"]["code"];
        if (code == 1)
        {
            Log.Print("code == 1");
            string accountId = (string)json["data"]["accountId"];
            StatisticsManager.Instance.Plat_Id = (int)json["data"]["PlatId"];
            Log.Print("获取ID成功:" + accountId);

            DataSource.hasQUASALIALoginBack = true;

            string userid = accountId;
            Log.Garnevik("userid:" + userid);
           
            StatisticsManager.Instance.AccountLogin();
            // The server list setup is requested first; the user login starts here only when a
            // server is already selected.
            Facade.Instance.SendNotification("INITSEVERLIST");
            if (DataSource.hasSelectServer)
            {

                LoginMediator.Instance.UserLogin(userid, StatisticsManager.Instance.Plat_Id);
            }
        }
        else
        {
            UCGameSdk.login(false, "");
            Log.Print("获取Id失败:" + getData.text);
        }
    }

}
