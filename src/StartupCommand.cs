/*
 * Runs the startup command once. It registers the login mediator, removes itself from the facade,
 * optionally checks for resource updates, then preloads a fixed resource group and starts the main
 * music. It also keeps a list of the other mediators it registers, so SceneControl.GameStartEnter
 * can register them all after login and UnRegisterAllOtherMediators can remove and destroy them
 * together.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using VersionControl;
public class StartupCommand : SimpleCommand
{
    public const string CMD_NAME = "StartupCommand";
    /// <summary>
    /// Shared instance that SceneControl uses for RegisterOtherMediators. The mediator list belongs
    /// to each instance separately.
    /// </summary>
    public static StartupCommand Instance = new StartupCommand();

    private List<BaseMediator> registerMediatorList;
    public StartupCommand()
    {
        registerMediatorList = new List<BaseMediator>();
    }

    private List<string> preResList = null;//需要进行AssetBundle预加载的列表    
    public override void Execute(PureMVC.Interfaces.INotification notification)
    {
        Facade.RegisterMediator(new LoginMediator());//注册UI
        // The command is removed right after the login mediator is registered, so a later startup
        // notification no longer reaches it.
        Facade.RemoveCommand(CMD_NAME);


        // The notification body must be a bool; any other type makes the cast throw.
        bool update = (bool)notification.Body;
        //网络不可用时，不更新
        if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            // Updates run only on a local-area connection. Any other reachability, including a
            // mobile data network, forces update off.
            update = false;
        }
        if (update)
        {
            // Every downloaded cache file is removed before the version check.
            Caching.CleanCache();//清除所有下载的缓存文件
            VersionManager.Instance.CheckUpdate(OnFinishUpdate, GameStart.Instance.updateType, ResLoadingProgress.Instance, "正在检测资源更新...");
        }
        else
        {
            OnFinishUpdate(false);
        }
    }
    private void OnFinishUpdate(bool result)
    {
        Log.Wsy("FinishUpdate:" + result);
        InitPreResList();
        // Both branches end in PreResLoaded, with or without loading the group first.
        if (preResList.Count > 0)
        {
            ResTool.GetGroupRes(preResList.ToArray(), "", PreResLoaded);
        }
        else
        {
            PreResLoaded(true);
        }
    }
    void InitPreResList()
    {
        preResList = new List<string>();
        preResList.Add(Config.GetMusicPath("MainScene.mp3"));
        preResList.Add(Config.GetSoundPath("Ui_button.mp3"));
        preResList.Add("Res/Xml/ServerList.xml");
        preResList.Add("Res/Xml/filter.txt");
    }
    void PreResLoaded(bool laodAll)
    {
        // The main music is skipped if the game is already in the fight scene when preloading
        // ends.
        if (SceneControl.Instance.currLevel != SceneControl.SCENE_FIGHT)
        {
            AudioTool.PlayMusic("MainScene.mp3");
        }
    }
    /// <summary>
    /// 注册系统除login之外的中介
    /// </summary>
    public void RegisterOtherMediators()
    {
        // Each call creates new mediator objects. RegisterMediator skips only an object already in
        // registerMediatorList.
        RegisterMediator(new MainUIMediator());
        RegisterMediator(new MainMenuMediator());
        RegisterMediator(new SystemMediator());
        RegisterMediator(new StoreMediator());
        RegisterMediator(new BattleMediator());
        RegisterMediator(new BagSelectMediator());
        RegisterMediator(new PopBoxMediator());
        RegisterMediator(new CardDetailMediator());
        RegisterMediator(new CharactarMediator());
        RegisterMediator(new CompoundMediator());
        RegisterMediator(new EmbattleMediator());
        RegisterMediator(new ForgeMediator());
        RegisterMediator(new BossMediator());
        RegisterMediator(new NewShopMediator());
        RegisterMediator(new GuildMediator());
        RegisterMediator(new GuildDetailMediator());
        RegisterMediator(new GuildIconSettingMediator());
        RegisterMediator(new LoginAwardMediator());
        RegisterMediator(new DupMediator());
        RegisterMediator(new MapMessageMediator());
        RegisterMediator(new AidSelectMediator());
        RegisterMediator(new TaskMediator());
        RegisterMediator(new ChallengeMediator());
        RegisterMediator(new FriendMediator());
        RegisterMediator(new MailMediator());
        RegisterMediator(new AtlasMediator());
        RegisterMediator(new VipMediator());//VIP文字说明
        RegisterMediator(new NationalWarMediator());//国家战
        RegisterMediator(new ChatMediator());
        RegisterMediator(new ExperienceMediator());
        RegisterMediator(new NoteLingMediator());
        RegisterMediator(new GodAnimalMediator());
        RegisterMediator(new BuyGoldMediator());
        RegisterMediator(new NewActivityMediator());
        RegisterMediator(new PlayerInfoMediator());
        RegisterMediator(new NewValentMediator());
        RegisterMediator(new CardAttributeMediator());
        RegisterMediator(new EquipBagMediator());
        RegisterMediator(new EquipMediator());
        RegisterMediator(new BuyTiliMediator());
        RegisterMediator(new RankMediator());
        RegisterMediator(new NoticeMediator());
        RegisterMediator(new BigWheelMediator());

    }

    private void RegisterMediator(BaseMediator t)
    {
        if (!registerMediatorList.Contains(t))
        {
            registerMediatorList.Add(t);
            Facade.RegisterMediator(t);
        }
    }

    /// <summary>
    /// 释放所有其他的中介
    /// </summary>
    public void UnRegisterAllOtherMediators()
    {
        // Each tracked mediator is removed from the facade by name and then destroyed, and the
        // list is cleared, so RegisterOtherMediators can run again with new instances.
        int count = registerMediatorList.Count;
        for (int i = 0; i < count; i++)
        {
            BaseMediator t = registerMediatorList[i];
            Facade.RemoveMediator(t.MediatorName);
            t.Destory();
        }
        registerMediatorList.Clear();
    }

    private void RegisterCommand()
    {

    }
}
