/*
 * Bridges the game to an Android native SDK class in the same way as the KaiYou control, but
 * verifies login through a different flow. SDKInit runs a native setup call on Android.
 * LoginCallBack splits the SDK's key=value reply, keeps the account id and starts Test. Test
 * queries the current server's verification endpoint, and only on a code of 0 does it store the
 * platform id, mark the SDK login as done and request the server list. It also logs in if a server
 * is already chosen. QUASALIASendMsg reports the loaded role to the native side, and purchases
 * pass stored fields through AskBuyItem.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using PureMVC.Patterns;

public class ZhuoDongSDKControl : BaseSDK
{
    public static string PackageForAndroid = "com.garnevik.GameSdk";

    private int money;
    private string productName;
    private string productDes;
    /// <summary>
    /// orderNumber and accessKey are filled only by ZhuodongTrade from a successful order reply;
    /// AskBuyItem does not put them into its JSON.
    /// </summary>
    private string orderNumber;
    private string accessKey;
    /// <summary>
    /// Set by LoginCallBack from the split login reply and read by Test when it calls UserLogin, so
    /// Test must run after LoginCallBack.
    /// </summary>
    private string accountId;

    private string logincallbackData;
    void Start()
    {

    }
    
    public override void SDKInit()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass cls = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
            {
                cls.CallStatic("InitExtFile2SpecificFolder");
            }
        }
    }

    public override bool ShowQUASALIALogin()
    {
        Log.Cly("调用卓动登陆界面", "");
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass cls = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
            {
                cls.CallStatic("kkkShowLoginView");
            }
        }
        // The native login view is opened only on Android, but false is returned on every
        // platform.
        return false;
    }

    public override void SwithCounter()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass cls = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
            {
                cls.CallStatic("SwithCounter");
            }
        }
    }

    public override void QuasaliaBuyItem(int _money, string id = "", string _productDes = "", string _productName = "")
    {
        productDes = _productDes;
        productName = _productName;
        money = _money;
        AskBuyItem();
    }

    /// <summary>
    /// Waits for the order request to finish, then stores orderNumber and accessKey and calls
    /// AskBuyItem only when respCode is the string "200"; any other code just logs the reply.
    /// </summary>
    public IEnumerator  ZhuodongTrade(string Brandstr)
    {
        WWW getData = new WWW(Brandstr);
        while (!getData.isDone)
        {
            yield return false;
        }
        
        Debug.Log("订单推送返回:" + getData.text);
        
        JsonData json = JsonMapper.ToObject(getData.text);
        // The cast needs respCode to be a JSON string; a numeric 200 would make the cast throw
        // rather than compare.
        string code = (string)json["respCode"];
        if (code == "200")
        {
            orderNumber = (string)json["orderNumber"];
            accessKey = (string)json["accessKey"];
            AskBuyItem();
        }
    }

    /// <summary>
    /// Builds the purchase JSON from the money field set by QuasaliaBuyItem, role and server data,
    /// so QuasaliaBuyItem must store the price before this runs.
    /// </summary>
    void AskBuyItem()
    {
        using (AndroidJavaClass cls = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
        {
            Debug.Log("开始购买");
            JsonData data = new JsonData();
            data["roleId"] = UIDataManager.Instance.role._id;
            data["price"] = money;
            data["roleName"] = UIDataManager.Instance.role.Nick;
            data["level"] = 1;
            data["ServceName"] = LoginMediator.Instance.currServer.name;
            data["ServceID"] = LoginMediator.Instance.currServer.id;
            data["blance"] = 10000;
            
            cls.CallStatic("kkkBuyItem", data.ToJson());
        }
    }

    // LoginMediator calls this once the role is loaded, with the loaded role's name and its server.
    public override void QUASALIASendMsg(string severName, string roleId, string nike, int level, string severid)
    {
        using (AndroidJavaClass cls = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
        {
            JsonData data = new JsonData();
            data["roleName"] = nike;
            data["ServceName"] = severName;
            // Only the role name and server name and id are sent; the roleId and level parameters
            // are accepted but not added to the JSON.
            data["ServceID"] = severid;
            cls.CallStatic("OnRoleLoaded", data.ToJson());
        }
    }

    public override void LoginCallBack(string data)
    {
        logincallbackData = data;
        Debug.Log("登陆成功回调");
        // Splitting on both "=" and "&" flattens pairs, e.g. "k1=v1&k2=v2" gives [k1, v1, k2, v2],
        // so index 1 is the first value and index 3 the second; an empty value is dropped by
        // RemoveEmptyEntries, which shifts later indexes, and fewer than four entries throws.
        string[] pptArr = logincallbackData.Split(new string[] { "=", "&" }, System.StringSplitOptions.RemoveEmptyEntries);


        // Verification goes to the currently selected server's address, so currServer must be set
        // before the SDK reports login.
        string Ip = LoginMediator.Instance.currServer.IP;
        

        string url = Ip + "/api/sdk/HandleZuoDongCheckLoginSession" + "?session=" + pptArr[3] + "&gameuid=" + pptArr[1];
        accountId = pptArr[1];
        StartCoroutine(Test(url));

    }

    public IEnumerator Test(string Brandstr)
    {
        WWW getData = new WWW(Brandstr);
        while (!getData.isDone)
        {
            yield return false;
        }
        
        Debug.Log("getData.text:" + getData.text);
        // A transport error ends the coroutine before parsing, leaving hasQUASALIALoginBack and
        // Plat_Id unchanged.
        if (!string.IsNullOrEmpty(getData.error))
        {
            Debug.Log("登陆验证失败:" + getData.error);
            yield break;
        }

        JsonData json = JsonMapper.ToObject(getData.text);
        // state.code and the top-level PlatId must both be JSON integers for these casts to
        // succeed.
        int code = (int) json["state"]["code"];
        if (code == 0)
        {
            StatisticsManager.Instance.Plat_Id = (int)json["PlatId"];

            DataSource.hasQUASALIALoginBack = true;
            StatisticsManager.Instance.AccountLogin();
            Facade.Instance.SendNotification("INITSEVERLIST");
            // Without a selected server only the flag and the server-list notification are set
            // here; UserLogin is not called.
            if (DataSource.hasSelectServer)
            {
                LoginMediator.Instance.UserLogin(accountId,StatisticsManager.Instance.Plat_Id);
            }

        }
        else
        {
           Debug.Log("登陆验证失败");
        }
    }



    

}
