/*
 * Connects BaseSDK hooks to the game server and to an Android Java class named PackageForAndroid +
 * ".GameSdk". A purchase runs in three steps. QuasaliaBuyItem stores the amount and texts in
 * fields and asks the server for an order, VivoTrade stores the returned order number and access
 * key, and AskBuyItem sends all of these with role data to the Java side. Login follows the same
 * pattern: LoginCallBack keeps the raw callback string and sends its token to the server, and Test
 * turns the reply into an account login.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using PureMVC.Patterns;

public class VIVOSDKControl : BaseSDK
{

    /// <summary>
    /// Java package prefix; every AndroidJavaClass in this class is built from it plus ".GameSdk".
    /// </summary>
    public static string PackageForAndroid = "com.garnevik.GameSdk";

    /// <summary>
    /// Purchase state shared by QuasaliaBuyItem, VivoTrade and AskBuyItem; each new purchase
    /// overwrites it.
    /// </summary>
    private int money;
    private string productName;
    private string productDes;
    private string orderNumber;
    private string accessKey;

    /// <summary>
    /// The raw login callback string, kept for Test after the request completes.
    /// </summary>
    private string logincallbackData;
    void Start()
    {

    }


    public override bool ShowQUASALIALogin()
    {
        Log.Cly("调用vovo登陆界面","");
        // Native calls are made only on Android; on other platforms the method just returns false.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass cls = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
            {
                cls.CallStatic("kkkShowLoginView");
            }
        }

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
        
        
        string Ip = LoginMediator.Instance.currServer.IP;
        // The server receives the amount in hundredths, so money 6 gives orderAmount=600; extInfo
        // is "serverId,roleId".
        string url = Ip + "/api/sdk/HandleVivoTrade" + "?orderAmount=" + money*100 + "&orderTitle=" + productName
                    + "&orderDesc=" + productDes + "&extInfo=" + LoginMediator.Instance.currServer.id + "," + UIDataManager.Instance.role._id;

        Debug.Log("请求购买"+url);

        StartCoroutine(VivoTrade(url));
    }
    

    public IEnumerator VivoTrade(string Brandstr)
    {
        WWW getData = new WWW(Brandstr);
        while (!getData.isDone)
        {
            yield return false;
        }
        
        Debug.Log("订单推送返回:" + getData.text);

        JsonData json = JsonMapper.ToObject(getData.text);
        // Only respCode "200" moves on to the native purchase; any other reply is just logged and
        // the purchase ends there.
        string code = (string)json["respCode"];
        if (code == "200")
        {
            orderNumber = (string) json["orderNumber"];
            Log.Cly("orderNumber:" + orderNumber, "");
            accessKey = (string) json["accessKey"];
            AskBuyItem();
        }
    }
    
    void AskBuyItem()
    {
        using (AndroidJavaClass cls = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
        {
            Debug.Log("开始购买");
            JsonData data = new JsonData();
            data["productName"] = productName;
            data["productDes"] = productDes;
            data["roleId"] = UIDataManager.Instance.role._id;
            // The price sent to the Java side is also scaled by 100, matching the orderAmount sent
            // to the server.
            data["price"] = money*100;
            data["vip"] = UIDataManager.Instance.role.RoleInfo.VIP;
            // A null or empty guild name is replaced with a fixed placeholder text.
            if (string.IsNullOrEmpty(UIDataManager.Instance.role.RoleInfo.SociatyName))
            {
                data["party"] = "没有公会";
            }
            else
            {
                data["party"] = UIDataManager.Instance.role.RoleInfo.SociatyName;
            }
            data["roleName"] = UIDataManager.Instance.role.Nick;
            data["level"] = UIDataManager.Instance.role.RoleInfo.Level;
            data["ServceName"] = LoginMediator.Instance.currServer.name;
            data["blance"] = UIDataManager.Instance.role.RoleInfo.Diamond;
            data["transNo"] = orderNumber;
            data["accessKey"] = accessKey;
            //如果是VIVO 在价格数量方面乘以100 
            
            cls.CallStatic("kkkBuyItem", data.ToJson());

        }
    }

    

    public override void LoginCallBack(string data)
    {
        logincallbackData = data;
        Debug.Log("登陆成功回调");
        // Splitting on "=" and "&" turns "a=1&b=2" into a, 1, b, 2, so index 3 is the value of the
        // second pair. The callback must contain at least four non-empty pieces, or the indexing
        // throws.
        string[] pptArr = logincallbackData.Split(new string[] { "=", "&" }, System.StringSplitOptions.RemoveEmptyEntries);
        
        
        string Ip = LoginMediator.Instance.currServer.IP;
        string url = Ip + "/api/sdk/HandleVivoLogin" + "?access_token=" + pptArr[3];
        StartCoroutine(Test(url));
    }

    public IEnumerator Test(string Brandstr)
    {
        WWW getData = new WWW(Brandstr);
        while (!getData.isDone)
        {
            // Waits one frame per iteration until the request completes.
            yield return false;
        }
        Log.Cly("getData.text:"+getData.text, "");
        if (!string.IsNullOrEmpty(getData.error))
        {
            Debug.Log("获取Id失败:" + getData.error);
            yield break;
        }

        JsonData json = JsonMapper.ToObject(getData.text);
        // The reply is parsed as JSON before this check. Any reply text containing "stat" counts
        // as a failure; otherwise uid and PlatId are read from it.
        if (!getData.text.Contains("stat"))
        {
            string[] ppt = logincallbackData.Split(new string[] { "=", "&" }, System.StringSplitOptions.RemoveEmptyEntries);


            string accountId = (string)json["uid"];
            StatisticsManager.Instance.Plat_Id = (int)json["PlatId"];

            // On success the platform login is marked done and the account login is recorded. The
            // server list setup is then requested, and the user login starts only if a server is
            // already selected.
            DataSource.hasQUASALIALoginBack = true;

            string userid = accountId;
            Log.Garnevik("userid:" + userid);
            StatisticsManager.Instance.AccountLogin();
            Facade.Instance.SendNotification("INITSEVERLIST");
            if (DataSource.hasSelectServer)
            {
                LoginMediator.Instance.UserLogin(userid, StatisticsManager.Instance.Plat_Id);
            }
        }
        else
        {
           Debug.Log("获取Id失败:" + getData.text);
        }
    }



    

}
