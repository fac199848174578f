/*
 * Boots the game from one persistent scene object and then runs its per-frame work. Awake
 * initialises the UI root, audio and resource paths, installs MyFacade so PureMVC notifications
 * reach StartupCommand, starts the file version check, and attaches the SDK component chosen by
 * SdkTab. Update drives every callback in the shared static updateList and handles the Escape key,
 * falling back to sdkControl or a quit dialog. Network errors reported through ExchangeBase come
 * back to ErrorCallBack. The UI root height is recomputed on every resize so the layout keeps a
 * 1280-unit width.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Torredex = torredex.TorredexAPI;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using VersionControl;
using JsonData = LitJson.JsonData;

public class GameStart : MonoBehaviour {
    /// <summary>
    /// When true, Awake attaches the GUIDebug panel to UITool and routes log messages to
    /// ProcessExceptionReport.
    /// </summary>
    public bool debug = true;
    public bool needActive = true;
    /// <summary>
    /// Passed as the body of the "StartupCommand" notification in Awake.
    /// </summary>
    public bool autoUpdate = true;

    [HideInInspector]
    public UpdateType updateType;

    /// <summary>
    /// Set in Awake, so it is only valid after this component has woken.
    /// </summary>
    public static GameStart Instance;
    public static GameObject container;
    /// <summary>
    /// Copied from Time.time at the end of each Update, after all registered callbacks have run.
    /// </summary>
    public static float curTime;

    public enum SDKTab
    {
        NULL,
        UC,
        ANYSDK,
        VIVO,
        TECENT,
        Zhuodong,
        KaiYou
    }
    public SDKTab SdkTab;
    public GameObject loginPrefab;
    /// <summary>
    /// Static and shared by all code that registers through RegisterUpdateCallback, and it outlives
    /// any single instance of this component.
    /// </summary>
    protected static List<DelegateUpdate> updateList = new List<DelegateUpdate>();

    /// <summary>
    /// When true, Awake points Unity's log callback at LogCallback, which forwards errors through
    /// Cmds1.HandleErrorLog.
    /// </summary>
    public bool isSendError = false;

    private void Awake() {
        Instance = this;

        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        container = gameObject;
        // Keeps this object, and the static container reference to it, alive across scene loads.
        DontDestroyOnLoad(container);

        var uiroot = GameObject.Find("UI_Root");
        DontDestroyOnLoad(uiroot);
        // UITool is given the UI root first, because the audio setup below and the height checks
        // near the end of Awake read from it.
        UITool.Init(uiroot);
        AudioTool.Init(container.GetComponent<AudioSource>(), uiroot.GetComponent<AudioSource>());
        InitResManager();

        if (debug) {
            UITool.panel = GUIDebug.Get(container);
            // Unity holds a single log callback, so if isSendError is also set, the later
            // registration below replaces this one.
            Application.RegisterLogCallback(ProcessExceptionReport);
        }

        // MyFacade must replace the facade instance before any SendNotification call, so that
        // "StartupCommand" is registered when it is sent.
        MyFacade.Init();
        CopyFileMgr.Carrier = this;
        // When the check finishes, fileCopyComplete loads the server list, whatever result it
        // gets.
        FileVersionMgr.Instance.BeginCheckFileVersion(null,  fileCopyComplete);
        
        Facade.Instance.SendNotification("StartupCommand", autoUpdate);
        updateType = UpdateType.OnlyByNeed;
        Facade.Instance.SendNotification("OPEN_LOGIN");

        ExchangeBase.errorCallBack = ErrorCallBack;
        ExchangeBase.carrier = this;
        StatisticsManager.carrier = this;

        // Example: a 1080x1920 portrait screen gives 1280 * 1920 / 1080 = 2275. The root is only
        // changed when this value differs from its current manualHeight.
        h = GetUIRootHeight();
        if (UITool.uiRoot.manualHeight != h) {
            UITool.uiRoot.manualHeight = h;
            UITool.uiRoot.maximumHeight = h;
            UITool.uiRoot.minimumHeight = h;
        }
        UICamera.onScreenResize += ScreenResize;

        #region 设置错误日志发送
        if (isSendError)
        {
            Application.RegisterLogCallback(LogCallback);
        }
        #endregion

        TalkingDataFunc.StartRun();
        
        Log.Cly("当前的sdktab是：" + SdkTab);
        Log.Cly("当前的sdktab是：" + SdkTab);
        // Each case adds the matching SDK component to this object. Any tab without a case leaves
        // sdkControl null.
        switch (SdkTab)
        {
            case SDKTab.UC:
                sdkControl = gameObject.AddComponent<UCSDKControl>();
                // UC builds a separate persistent "Main Camera" object to carry UCCallbackMessage.
                GameObject newCamera= new GameObject("Main Camera");
                DontDestroyOnLoad(newCamera);
                newCamera.AddComponent<UCCallbackMessage>();
                Log.Cly("初始化ucsdk");
                break;
            case SDKTab.ANYSDK:
                sdkControl = gameObject.AddComponent<AnySDKControl>();
            
                break;
            case SDKTab.VIVO:
                sdkControl = gameObject.AddComponent<VIVOSDKControl>();
                break;
            case SDKTab.Zhuodong:
                sdkControl = gameObject.AddComponent<ZhuoDongSDKControl>();
                break;
            case SDKTab.KaiYou:
                sdkControl = gameObject.AddComponent<KaiYouSDKControl>();
                break;
        }
        if (sdkControl != null)
            sdkControl.SDKInit();
       
    }

    /// <summary>
    /// The result flag is ignored, so the server list is loaded after both successful and failed
    /// checks.
    /// </summary>
    void fileCopyComplete(bool result)
    {
        LoginMediator.Instance.LoadSeverListXml();
    }

    public void LogCallback(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Error)
        {
            // Exceptions and errors are reported as the message followed by the stack trace. The
            // completion callback is empty, so the outcome of the report is not used.
            string reportLog = condition + "\n" + stackTrace;

            Cmds1.HandleErrorLog(reportLog, (result) =>
            {
                
            });

            Log.Print(reportLog);
        }
        else
        {
            Log.Print(condition);
        }
    }

    private void OnGUI()
    {
        GUI.Label(new Rect(-20, -20, 50, 50), ".");
    }

    private void Update() {
        // The loop is indexed and reads Count on every pass, so callbacks added during the loop
        // run in the same frame. An exception from one callback is logged and the remaining
        // callbacks still run.
        for (int i = 0; i < updateList.Count; ++i) {
            try {
                DelegateUpdate update = updateList[i];
                update(Time.time, Time.deltaTime);
            }
            catch (Exception e) {
                Debug.LogException(e);
            }
        }
        curTime = Time.time;

        // Escape handling goes in order: first close an open message box, else close the last
        // displayed UI. Only when UnRegisterLastDisplay returns false does it either hand off to
        // the SDK's logout or ask the player to confirm quitting.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (MsgBox.Instance.show) {
                MsgBox.Instance.Show(false);
            }
            else if (!UIManager.Instance.UnRegisterLastDisplay()) {
                if (sdkControl != null)
                    sdkControl.LogoutFromGame();
                else
                    MsgBox.Instance.Show((exit) => {
                        if (exit) {
                            Application.Quit();
                        }
                    }, "提 示", "确定退出游戏？", "确 定", "取 消", true);
            }
        }
    }

    /// <summary>
    /// Shutdown ends the statistics session, saves the volume settings and logs out of the Torredex
    /// instance.
    /// </summary>
    void OnApplicationQuit()
    {
        //退出游戏
        TalkingDataFunc.EndRun();
        AudioTool.SaveVolumeSetting();
        Torredex.GetInstance().Logout();
    }

    private void ProcessExceptionReport(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Error) {
            Log.Print("ExceptionReport:" + condition);
            Log.Print("Exception stackTrace:" + stackTrace);
        }
        else {
            Log.Print(condition);
        }
    }

    /// <summary>
    /// The loading indicator is always hidden. A connection error shows as a floating message for 2
    /// seconds. Any other error opens a message box, except in the "Fight" level, where it is not
    /// shown.
    /// </summary>
    private void ErrorCallBack(string error, ExchangeResult result)
    {
        UITool.ShowLoading(false, true);
        if(result == ExchangeResult.ConnectError)
        {
            UITool.ShowFloatMsg(error , 2f);
        }else if(SceneControl.Instance.currLevel != "Fight")
        {
            UITool.ShowMsgBox(error);
        }
    }

    /// <summary>
    /// Runs on every UICamera resize and, unlike Awake, always writes all three height fields.
    /// </summary>
    private void ScreenResize() {
        h = GetUIRootHeight();
        UITool.uiRoot.manualHeight = h;
        UITool.uiRoot.maximumHeight = h;
        UITool.uiRoot.minimumHeight = h;
    }

    /// <summary>
    /// Keeps a 1280-unit virtual width. Example: a 1920x1080 landscape screen gives 1280 * 1080 /
    /// 1920 = 720.
    /// </summary>
    private int GetUIRootHeight() {
        return (int)(1280f * Screen.height / Screen.width);
    }

    private void InitResManager() {
        string localPath = string.Empty;
        string resServerPath = string.Empty;
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsPlayer:
                // The editor and Windows player keep resources in a ResControl folder beside the
                // Assets folder, while mobile players use persistentDataPath.
                localPath = Application.dataPath + "/../ResControl/";
                resServerPath = "http://resource.example:8080/ResControl/";
                break;
            case RuntimePlatform.IPhonePlayer:
                localPath = Application.persistentDataPath + "/";
                resServerPath = "http://resource.example:8080/ResControl/";
                break;
            case RuntimePlatform.Android:
                localPath = Application.persistentDataPath + "/";
                resServerPath = "http://resource.example:8080/ResControl/";
                break;
        }
        // ResManager and VersionManager receive the same pair of paths.
        ResManager.Instance.InitPath(localPath, resServerPath);
        VersionManager.Instance.InitPath(localPath, resServerPath);
    }

    public static void RegisterUpdateCallback(DelegateUpdate callback)
    {
        // Duplicates are refused with a warning, so each delegate runs at most once per frame.
        // Delegate equality compares both target and method.
        if(updateList.Contains(callback))
        {
            Debug.LogWarning("Main.cs, RegisterUpdateCallback: Sorry, Main's updatelist has contains this item:" + callback);
            return;
        }

        updateList.Add(callback);
    }

    public static void UnRegisterUpdateCallback(DelegateUpdate callback)
    {
        // Removing a delegate that is not registered only logs a warning.
        if (!updateList.Contains(callback))
        {
            Debug.LogWarning("Main.cs, UnRegisterUpdateCallback: Sorry, Main's updatelist has not contains this item:" + callback);
            return;
        }

        updateList.Remove(callback);
    }

    public delegate void DelegateUpdate(float time, float deltaTime);
    /// <summary>
    /// Assigned in Awake from SdkTab. When it is null, Escape shows the local quit dialog instead.
    /// </summary>
    public BaseSDK sdkControl;

    private int h;

    private string errorMsg;
}

/// <summary>
/// A PureMVC facade whose Init swaps in this subclass as the static instance, so the base
/// controller setup also maps "StartupCommand" to StartupCommand.
/// </summary>
public class MyFacade : Facade {
    public MyFacade() {
    }

    public static void Init() {
        m_instance = new MyFacade();
    }

    protected override void InitializeController() {
        base.InitializeController();
        RegisterCommand("StartupCommand", typeof(StartupCommand));
    }
}
