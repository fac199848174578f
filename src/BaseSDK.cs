/*
 * Base class for the platform SDK bridges. The init, login, logout and pay hooks default to doing
 * nothing or returning false, so a subclass overrides only what its channel needs. The callback
 * region holds shared handlers that turn SDK events into game state: a logout resets the login
 * flags and reopens the login view, a pay success broadcasts a charge refresh, and device info is
 * copied into StatisticsManager.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Patterns;
using VersionControl;

public abstract class BaseSDK : MonoBehaviour
{
    /// <summary>
    /// 初始化SDK
    /// </summary>
    public virtual void SDKInit()
    {
    }
    /// <summary>
    ///退出登陆
    /// </summary>
    public virtual void LogoutFromGame()
    {
    }
    public virtual void SetNoticeTip(bool isAble, bool IsUpdate)
    {
        // The Java class is reached only on Android; on other platforms the call is skipped. The
        // handle is disposed right after the static call.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass(Global.PackageForAndroid + ".GameSdk");
            jc.CallStatic("SetNoticeTip", isAble, IsUpdate);
            jc.Dispose();
        }
    }

    public virtual bool ShowQUASALIALogin()
    {
        // Returning false signals that no SDK login UI was shown.
        return false;
    }
    public virtual void QUASALIASendMsg(string severName, string roleId, string nike, int level, string severid)
    {

    }
    /// <summary>
    /// 充值
    /// </summary>
    public virtual void QuasaliaBuyItem(int money, string id = "", string productDes = "", string productName = "")
    {

    }
    public virtual void SwithCounter()
    {
    }
    #region  返回值集合

    /// <summary>
    /// 获取登陆信息
    /// </summary>
    /// <param name="data"></param>
    public virtual void LoginCallBack(string data)
    {
    }


    public virtual IEnumerator LoginCallBack2(string sid)
    {
        return null;
    }

    /// <summary>
    /// 游戏退出 弹出确定界面
    /// </summary>
    public virtual void QUASALIAShowExitGameWindow(string data)
    {
        // The callback receives the player's choice. Only a confirm quits; a cancel leaves the
        // game running.
        MsgBox.Instance.Show((exit) =>
        {
            if (exit)
            {
                Application.Quit();
            }
        }, "提 示", "确定退出游戏？", "确 定", "取 消", true);
    }

    public virtual void MobileMsgHandler(string data)
    {
        Log.Cly("返回的安卓信息:" + data);
        // Expects the JSON keys Mtype, IMEi, NetType, operators and Mac, spelled exactly this way.
        LitJson.JsonData json = LitJson.JsonMapper.ToObject(data);
        StatisticsManager.Instance.model = json["Mtype"].ToString();
        StatisticsManager.Instance.IMEI = json["IMEi"].ToString();
        StatisticsManager.Instance.net = json["NetType"].ToString();
        StatisticsManager.Instance.operators = json["operators"].ToString();
        // utma is the MD5 of IMEi, Mtype and Mac joined in that order, so changing the order
        // changes the value.
        StatisticsManager.Instance.utma = MD5Bulider.MDString(json["IMEi"].ToString()
                                                                              + json["Mtype"].ToString()
                                                                              + json["Mac"].ToString());
    }

    /// <summary>
    /// 游戏退出回调
    /// </summary>
    /// <param name="data"></param>
    public virtual void quasaliaLogoutCallback(string data = null)
    {
        UITool.ShowLoading(false, true);

        // LoginOut is set before the login view opens. SceneControl checks this flag and stops
        // entering the main scene while it is true.
        DataSource.LoginOut = true;
        Facade.Instance.SendNotification("OPEN_LOGIN", LoginView.Tab.LoginStart);
        // Both flags are cleared so the next SDK login and server choice start over.
        // AnySDKControl.AnyLogin sets hasQUASALIALoginBack again.
        DataSource.hasSelectServer = DataSource.hasQUASALIALoginBack = false;
        LoginMediator.Instance.isLogining = false;   
        ProgressBar.Instance.Close();
    }

    /// <summary>
    /// 收到充值成功告之
    /// </summary>
    /// <param name="data"></param>
    public virtual void QUASALIAPayCallBack(string data = "")
    {
        Log.Cly("QUASALIAPayCallBack........");
        // The data argument is not read; every call broadcasts the same refresh notification.
        Facade.Instance.SendNotification("REFRESH_CHARGE");
    }

    /// <summary>
    /// 获得报名
    /// </summary>
    /// <param name="data"></param>
    public virtual void PackName(string data = "")
    {
        ChatServer.PackName = data;
        Log.Cly("返回的报名是........" + data + ",chatserver packageName:" + ChatServer.PackName);
    }
    #endregion

}
