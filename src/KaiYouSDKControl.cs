/*
 * Bridges the game to an Android native SDK class, forwarding login, account switching and
 * purchases as static Java calls. QuasaliaBuyItem stores price and product text in fields that
 * AskBuyItem packs into JSON with role and server data. LoginCallBack keeps uid, timestamp and
 * sign from the SDK's JSON and builds a verification URL from them. The Test coroutine then turns
 * the reply into a platform id and logs in with the stored uid.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using LitJson;
using PureMVC.Patterns;

public class KaiYouSDKControl : BaseSDK
{

    /// <summary>
    /// Java package prefix; each native call appends ".GameSdk" to it to name the class.
    /// </summary>
    public static string PackageForAndroid = "com.garnevik.GameSdk";


    private int money;
    private string productName;
    private string productDes;
    private string orderNumber;
    private string accessKey;
    private string logincallbackData;

    /// <summary>
    /// uid, timestamp and sign are set by LoginCallBack; Test reads uid afterwards, so it must
    /// start only after LoginCallBack has parsed the reply.
    /// </summary>
    private string uid;
    private string timestamp;
    private string sign;

    void Start()
    {

    }


    public override void SDKInit()
    {
        base.SDKInit();
    }

    public override bool ShowQUASALIALogin()
    {
        // Off Android the native call is skipped, and false is returned on every platform.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass cls = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
            {
                cls.CallStatic("kkkShowLoginView");
            }
        }
        return false;
    }

    public override  void SwithCounter()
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

    void AskBuyItem()
    {
        using (AndroidJavaClass cls = new AndroidJavaClass(PackageForAndroid + ".GameSdk"))
        {

            Debug.Log("开始购买");
            JsonData data = new JsonData();
            data["productName"] = productName;
            data["productDes"] = productDes;
            data["roleId"] = UIDataManager.Instance.role._id;
            data["price"] = money;
            data["vip"] = UIDataManager.Instance.role.RoleInfo.VIP;
            // A null or empty guild name is replaced by a fixed placeholder string, so the party
            // key is never blank.
            if (String.IsNullOrEmpty(UIDataManager.Instance.role.RoleInfo.SociatyName))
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
            data["ServceId"] = LoginMediator.Instance.currServer.id;
            data["blance"] = UIDataManager.Instance.role.RoleInfo.Diamond;

            // Key names such as ServceName and blance are sent exactly as written.
            cls.CallStatic("kkkBuyItem", data.ToJson());

        }
    }

    public override void LoginCallBack(string data)
    {
        logincallbackData = data;
        
        StatisticsManager.Instance.AccountLogin();

        // Here the SDK-login flag and the server-list notification are set before the session has
        // been checked by Test.
        DataSource.hasQUASALIALoginBack = true;
        Facade.Instance.SendNotification("INITSEVERLIST");

        // Each cast throws if uid, timestamp or sign is missing or not a JSON string.
        JsonData json = JsonMapper.ToObject(data);
        uid = (string)json["uid"];
        timestamp = (string)json["timestamp"];
        sign = (string)json["sign"];

        string Ip = "https://ws.example:10001";
        string url  = string.Format("{0}/api/sdk/HandleKaiyouCheckLoginSession?uid={1}&timestamp={2}&sign={3}", Ip,  uid, timestamp, sign);
        StartCoroutine(Test(url));
    }
    
    public IEnumerator Test(string Brandstr)
    {
        WWW getData = new WWW(Brandstr);
        // Yields once per frame until the request finishes.
        while (!getData.isDone)
        {
            yield return false;
        }

        if (!string.IsNullOrEmpty(getData.text))
        {
            // Strips the first and last character of the reply, e.g. "\"42\"" becomes "42" and
            // Plat_Id 42; int.Parse throws if what remains is not an integer.
            string famatStr           = getData.text.Substring(1, getData.text.Length-2);
            int platId                = int.Parse(famatStr);
            StatisticsManager.Instance.Plat_Id = platId;

            LoginMediator.Instance.UserLogin(uid, StatisticsManager.Instance.Plat_Id);
        }
        else
        {
            Debug.Log("开游验证失败:" + getData.text);
        }
    }




}
