/*
 * Drives each scene change through an intermediate loading scene. LoadUILevel and LoadFightLevel
 * record the target in loadingLevel and load SCENE_LOAD. OnLevelWasLoaded then fetches that
 * target's resource group, and RealLoadLevel loads the real scene; after that the main scene runs
 * SceneMainReady or the stored callback, and the fight scene instantiates its stage.
 * GameStartEnter joins two paths, data reading and the first main-scene load, through Enter, which
 * goes ahead only from its second call. DataSource.LoginOut aborts entry at several points and
 * hands control to the SDK logout callback, while music volume is saved before a fight and
 * restored afterwards.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using VersionControl;
using System.Collections.Generic;
using AssemblyCSharp;

/**
 * 1）LoadUILevel     加载主界面
 * 2)   SceneMainReady
 * 
 * 3）LoadFightLevel 加载战斗场景
 * 4)   SceneFightReady
 * */
public class SceneControl : MonoBehaviour
{
    public enum BattleType  //副本类型
    {
        Start,  //无
        Level,  //通关
        Challenge,//挑战副本
        PaTaDup,
        TimeLimitDup,
        WeekDup,
        Boss,
        Experience,//历练副本
        FIELD,     //国战
    }
    public const string SCENE_LOAD = "Load";
    public const string SCENE_FIGHT = "Fight";
    public const string SCENE_MAIN = "MainScene";
    public const string SCENE_GAME_START = "GameStart";

    public delegate void LoadLevelCallBack();

    private static SceneControl instance;
    /// <summary>
    /// Created on first access as a new GameObject that survives scene loads, so all scene code
    /// shares one controller.
    /// </summary>
    public static SceneControl Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("SceneController");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SceneControl>();
            }
            return instance;
        }
    }
    public string currLevel = string.Empty;
    public string loadingLevel = string.Empty;
    /// <summary>
    /// Holds the resource paths requested by the last loading step. UnloadAssetBundle releases
    /// exactly these after a fight starts, and the main-scene branch overwrites them.
    /// </summary>
    System.Collections.Generic.List<string> resList = new System.Collections.Generic.List<string>();//每个资源包要释放的列表
    /// <summary>
    /// Music volume saved before a fight and restored on return to the main scene. It starts at 1.
    /// </summary>
    float musicVolume = 1f;

    public List<string> heroList;
    public BattleType battleType = BattleType.Start;

    #region 每次副本要打开的按钮(需要关闭再打开)
    bool _openLastView;
    public bool openLastView
    {
        get { return _openLastView; }
        set { _openLastView = value; }
    }
    #endregion

    #region 加载场景资源

    /// <summary>
    /// sceneRes, chapter and stage are set by LoadFightLevel and read after the loading scene
    /// finishes, so they must stay unchanged between the two loads.
    /// </summary>
    string sceneRes = "";
    int chapter, stage;
    LoadLevelCallBack loadLevelCallBack;

    public void SceneFightReady()
    {
        /*
        进入战斗场景
        */
        if(GameManager.GAMEMODE != GameManager.GameMODE.SHOWGAME)
        {
            AudioTool.PlayMusic("Fight.mp3");        //音乐
            // Fight music plays at 80% of the saved volume: a saved 1.0 gives 0.8.
            AudioTool.musicVolume = this.musicVolume * 0.8f; //声音
        }
        
        if (loadLevelCallBack != null)
        {
            loadLevelCallBack();
        }
		
		// Closes whichever bar LoadFightLevel showed: the boss bar for Boss battles, the normal
		// bar otherwise.
		if(battleType == BattleType.Boss)
		{
			BigBossBar.Instance.Close();      //关闭血条
		}
		else{
			ProgressBar.Instance.Close ();
		}

        StartCoroutine(UnloadAssetBundle());  //延时释放资源 
    }

    /*
     进入登录界面后， 获取cmds接口
     */
    public void GameStartEnter()
    {
        // A logout during startup skips entering the game entirely.
        if (DataSource.LoginOut)
            return;

        StartupCommand.Instance.RegisterOtherMediators();
        Facade.Instance.SendNotification("CLOSE_LOGIN");
        firstEnterMain = true;
        // EnterCount is reset here, so Enter goes ahead only once both the data read and the
        // main-scene load have called it.
        EnterCount = 0;
        HeartChek.Instance.Init();
        musicVolume = AudioTool.musicVolume;
        ProgressBar.Instance.Show(true);
        #region 新手引导兼容
        // Takes the larger of the local and server guide steps. Example: local 5 and server 12
        // give 12, which lies in 8 to 19, so the step is forced to 20 and sent to the server; a
        // result of 7 or 25 is kept.
        int localStep = Mathf.Max(UIDataManager.Instance.localGuideStep,UIDataManager.Instance.role.RoleInfo.TutorialStep);
        UIDataManager.Instance.localGuideStep = localStep;
        if (localStep >= 8 && localStep < 20)
        {
            //（派遣武将）
            UIDataManager.Instance.localGuideStep = 20;
            Cmds1.SetTutorialStep(20,(step)=>
            {
                UIDataManager.Instance.localGuideStep = step;
            });
            DataSource.newguide = false;
        }
        #endregion

        // If the data is already read, Enter is called at once; otherwise the read coroutine calls
        // it when done.
        if (!DataReader.hasRead)//读取所有数据文件(读取文件大数据的额)
        {
            StartCoroutine(DataReader.ReadDataByVersion(Enter));
        }
        else
        {
            Enter();
        }

        // Enter is also passed as the load callback. OnLevelWasLoaded calls it when the main scene
        // first loads, which supplies the second call.
        LoadUILevel(Enter);//载入UI场景,UI场景打开后就可以释放场景的资源了
    }

    bool firstEnterMain;
    int EnterCount = 0; //判断进入游戏的数量
    /// <summary>
    /// 加锁，防止进入的2种情况不同步
    /// </summary>
    private void Enter()
    {
        // Example: the first call only raises the count to 1 and returns; the second call,
        // whichever path makes it, runs the rest. Any later call before the next GameStartEnter
        // also passes.
        EnterCount++;
        if (EnterCount < 2)
            return;
        firstEnterMain = false;
        // If a logout happened while waiting, the SDK logout callback resets to the login screen
        // instead.
        if (DataSource.LoginOut && GameStart.Instance.sdkControl != null)
        {
            GameStart.Instance.sdkControl.quasaliaLogoutCallback();
            return;
        }

        ProgressBar.Instance.Update(0.91f);
        // The main UI is shown only after the notice list arrives. The whole list goes to
        // MailList, but only unread entries of Type 0 go to NoticeList.
        Cmds1.GetNoticeList((data)=> 
        {
            UIDataManager.Instance.MailList = data;
            UIDataManager.Instance.NoticeList.Clear();
            for (int i = 0, l = data.Count; i < l; i++)
            {
                NoticeConfig conf = data[i];
                if (!conf.IsRead && conf.Type == 0)
                {
                    UIDataManager.Instance.NoticeList.Add(conf);
                }
            }
            UIDataManager.Instance.InitBag();
            NewGuildManager.Instance.InitData();
            Facade.Instance.SendNotification("UPDATE_ROLE_INFO");
            AudioTool.PlayMusic("MainScene.mp3");

            UIManager.Instance.ShowMainUI(true);//显示主UI界面,主界面
            NewGuildManager.Instance.Init();
            NoticeMediator.Instance.FirstShow();

            ProgressBar.Instance.Close();
            if(MainSceneManager.Instance!=null)
            MainSceneManager.Instance.InitStart();
        });
        
        // Runs right after the request is sent, without waiting for the notice callback.
        PreLoadData.Instance.Init();
    }
    /// <summary>
    /// 加载主界面场景
    /// </summary>
    /// <param name="callBack"></param>
    public void LoadUILevel(LoadLevelCallBack callBack = null)
    {
        if (DataSource.LoginOut)
            return;
        Time.timeScale = 1;
        AudioTool.MainScene = true;
        loadLevelCallBack = callBack;
        loadingLevel = SCENE_MAIN;
        ProgressBar.Instance.Show(true);
        // Only the loading scene is loaded here. The real target follows from OnLevelWasLoaded
        // through RealLoadLevel.
        Application.LoadLevel(SCENE_LOAD);//赋值一个Loading场景，进度条
    }
    /// <summary>
    /// 加载开始时的界面
    /// </summary>
    public void LoadStartLevel()
    {
        loadLevelCallBack = null;
        // Clearing loadingLevel makes RealLoadLevel return early, so the loading scene loaded next
        // stays where it is instead of moving on.
        loadingLevel = string.Empty;
        UIManager.Instance.UnRegisterAllDisplay(true);//删除所有的界面
        SceneControl.Instance.battleType = SceneControl.BattleType.Start;
        if (loadingLevel == SCENE_FIGHT)
        {
            AudioTool.musicVolume = musicVolume;
            AudioTool.PlayMusic("MainScene.mp3");
        }
        // The loading scene is reloaded only when it is not already showing.
        if (Application.loadedLevelName != SCENE_LOAD)
        {
            Application.LoadLevel(SCENE_LOAD);
        }
        // All cached UI data is dropped by replacing the singleton instance.
        UIDataManager.Instance = new UIDataManager();
    }
    /// <summary>
    /// 进入战斗场景
    /// </summary>
    /// <param name="chapter"></param>
    /// <param name="stage"></param>
    /// <param name="callBack"></param>
    public void LoadFightLevel(int chapter, int stage, LoadLevelCallBack callBack = null)
    {
        AudioTool.MainScene = false;
        musicVolume = AudioTool.musicVolume;//存下当前音乐值
        openLastView = true;  //是否打开上一个界面
        loadLevelCallBack = callBack;
        this.chapter = chapter;
        this.stage = stage;
        loadingLevel = SCENE_FIGHT;
		// Boss battles show the boss bar instead of the normal bar. SceneFightReady and the
		// loading branch choose the same bar.
		if(battleType == BattleType.Boss)
		{
			BigBossBar.Instance.Show(true);
		}
		else
		{
			ProgressBar.Instance.Show(true);
		}
        Application.LoadLevel(SCENE_LOAD);//SCENE_LOAD Loading.Unity赋值一个Loading场景
    }
    #endregion

    #region 切换场景时要做的事情
    private void OnLevelWasLoaded(int level)
    {
        currLevel = Application.loadedLevelName;

        switch (currLevel)
        {
            case SCENE_MAIN:
                // On the first entry after GameStartEnter, the stored callback (Enter) runs
                // instead of SceneMainReady. Enter then clears firstEnterMain, so later returns
                // from fights go through SceneMainReady.
                if (!firstEnterMain)//进入游戏第一次不执行，以后再进都会执行
                {
                    SceneMainReady();//进入主场景准备
                }
                else
                {
                    if (loadLevelCallBack != null)
                    {
                        loadLevelCallBack();
                    }
                }
                // When newBattleWin.newBattleWinLab is 1, the callback runs, possibly a second
                // time after the first-entry branch, and the flag is reset to 0.
                if (newBattleWin.newBattleWinLab == 1)
                {
                    if (loadLevelCallBack != null)
                    {
                        loadLevelCallBack();
                    }
                    newBattleWin.newBattleWinLab = 0;
                }
                StatisticsManager.Instance.IntoGame();
                break;
            case SCENE_LOAD:
                // The texture cache and unused assets are freed on each pass through the loading
                // scene, except while battleType is still Start, as it is after LoadStartLevel.
                if (battleType != BattleType.Start)//只要切换场景，比如进入战斗场景就会清空系统提示界面
                {
                    TextureManager.Instance.ClearCache();
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                }
                ProgressBar.Instance.Update(0.2f);
                if (loadingLevel == SCENE_FIGHT)
                {
                    StatisticsManager.Instance.IntoFightLoading();
                    #region 进入战斗
                    UIManager.Instance.UnRegisterAllDisplay(true);//关闭所有界面
                    resList.Clear();
                    resList.Add(Config.GetMusicPath("Fight.mp3"));//战斗音乐
                    // The chapter picks the map bundle; the stage later picks the prefab inside
                    // it.
                    sceneRes = Config.GetScenePath(chapter);//章节地图资源
                    resList.Add(sceneRes);
                    string[] requestArray = resList.ToArray();

                    ProgressBar _progessBar = ProgressBar.Instance;
                    if (battleType == BattleType.Boss)
                    {
                        _progessBar = BigBossBar.Instance;
                    }
                    // RealLoadLevel runs when the group finishes and loads loadingLevel.
                    ResTool.GetGroupRes(requestArray, "正在努力加载场景文件...", RealLoadLevel, _progessBar);//根据资源路径添加到资源对象，当场景充裕则执行加载函数
                    #endregion
                }
                else
                {
                    #region 进入主界面
                    resList.Clear();
                    resList.Add(Config.GetMusicPath("MainScene.mp3"));
                    ResTool.GetGroupRes(resList.ToArray(), "正在努力加载场景文件...", RealLoadLevel, ProgressBar.Instance);
                    StatisticsManager.Instance.IntoGameLoading();
                    #endregion
                }
                break;
            case SCENE_FIGHT:
                StatisticsManager.Instance.IntoFight();
                Log.Wsy("进入Fight场景");
                // With the chapter bundle loaded, the stage prefab is instantiated only if the
                // bundle holds it. Without the bundle, the default stage from Resources is used.
                if(ResManager.Instance.ContainsRes(sceneRes))
                {
                    AssetBundle ab = ResManager.Instance.GetRes(sceneRes).assetBundle;
                    if (ab.Contains(Config.GetScenePrefab(stage)))
                    {
                        Object.Instantiate(ab.Load(Config.GetScenePrefab(stage)));//实例化场景
                    }
                }
                else
                {
                    Object.Instantiate( Resources.Load("DefaultScene/Stage"));
                }
                break;
        }
    }
    /// <summary>
    /// 进入场景准备
    /// </summary>
    void SceneMainReady()
    {
        if (DataSource.LoginOut && GameStart.Instance.sdkControl != null)
        {
            GameStart.Instance.sdkControl.quasaliaLogoutCallback();
            return;
        }
        // With RefreshRoleInfo set, the bar closes only after fresh role data arrives, so the main
        // UI opens with current data.
        if (DataSource.RefreshRoleInfo)//再次刷新信息
        {
            #region 跳转新手引导，主界面打开(帮助副本通过，跳转主界面，而不是先打开副本界面)
            Cmds1.GetNewRoleInfo((data) =>
            {
                UIDataManager.Instance.role.RoleInfo = data; //取得最新角色数据
                Facade.Instance.SendNotification("UPDATE_ROLE_INFO");
                ProgressBar.Instance.Close(ProgressCloseToMain); //关闭进度条，进入主场景
            });
            #endregion
        }
        else
        {
            ProgressBar.Instance.Close(ProgressCloseToMain); //关闭进度条，进入主场景
        }
        #region 新手引导兼容
        // Any step below 20 is raised to 20 here; for example, 3 becomes 20. Unlike
        // GameStartEnter, there is no lower bound of 8.
        if (UIDataManager.Instance.localGuideStep < 20)
        {
            //（派遣武将）
            UIDataManager.Instance.localGuideStep = 20;
            Cmds1.SetTutorialStep(20, (step) =>
            {
                UIDataManager.Instance.role.RoleInfo.TutorialStep = step;
            });
            DataSource.newguide = false;
        }
        #endregion
    }
    void ProgressCloseToMain()
    {
        AudioTool.musicVolume = musicVolume;//再次设置音乐
        AudioTool.PlayMusic("MainScene.mp3");
        UIManager.Instance.ShowMainUI(true);  //显示到场景
        NewGuildManager.Instance.Init();
        if (MainSceneManager.Instance != null)
        MainSceneManager.Instance.InitStart();
        // The previous dungeon view reopens only when a fight set openLastView and the guide
        // allows it. Boss, WeekDup and Start open nothing in that case; in every other case the
        // main menu opens.
        if (openLastView && NewGuildManager.Instance.needShowDup())
        {
            switch (battleType)
            {
                case BattleType.Level:
                    if (MapMessageMediator.Instance.lastMediator != null)
                    {
                        MapMessageMediator.Instance.lastMediator.isOpen = true;
                        BattleMediator.Instance.lastMediator = null;
                    }
                    break;
                case BattleType.Challenge:
                    Facade.Instance.SendNotification("OPEN_CHALLENGE");
                    break;
                case BattleType.TimeLimitDup:
                    Facade.Instance.SendNotification("OPEN_DUP", DupView.Tab.TimeLimitDup);
                    break;
                case BattleType.Experience:
                    Facade.Instance.SendNotification("OPEN_EXPERICENCE_VIEW");
                    break;
                case BattleType.FIELD:
                    Facade.Instance.SendNotification("OPEN_NATIONAL_VIEW");
                    break;
                case BattleType.PaTaDup:
                    // Two notifications are sent in this order: the tower tab, then the prize tab.
                    Facade.Instance.SendNotification("OPEN_DUP", DupView.Tab.PataDup);
                    Facade.Instance.SendNotification("OPEN_DUP", DupView.Tab.DupPrize);
                    break;
            }
        }
        else
        {
            Facade.Instance.SendNotification("OPEN_MAIN_MENU");
        }
    }
    /// <summary>
    /// 延时卸载
    /// </summary>
    /// <returns></returns>
    IEnumerator UnloadAssetBundle()
    {
        // The bundles in resList are released 0.5 s after SceneFightReady, so anything the scene
        // still needs from them must be instantiated by then.
        yield return new WaitForSeconds(0.5f);//延时释放资源
        ResManager.Instance.RemoveRes(resList.ToArray());//卸载资源( AssetBundle.MainAsset )，需要释放内存
    }
    void RealLoadLevel(bool loadAll)
    {
        // An empty target means nothing is loaded and the loading scene stays, as after
        // LoadStartLevel.
        if (string.IsNullOrEmpty(loadingLevel))
            return;
        Log.Wsy("LoadLevel: " + loadingLevel);
        Application.LoadLevel(loadingLevel);//赋值真正的场景     
    }
    private void BoxCallback(bool result)
    {
        // Only a confirming answer reloads the main UI scene.
        if (result)
        {
            LoadUILevel();
        }
    }

    #endregion
}
