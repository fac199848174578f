/*
 * Runs the map message panel as a PureMVC mediator on the third UI layer. It opens the view when
 * OPEN_MAP_MESSAGE arrives and passes stage-record updates and three guide notifications on to the
 * view. Those only take effect once Init has created the view. The close button clears
 * MoveToLastChapter before closing.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class MapMessageMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "MapMessageMediator";
    /// <summary>
    /// Set by the constructor, so it points to the most recently constructed mediator.
    /// </summary>
    public static MapMessageMediator Instance;
    private MapMessageView view;

    public MapMessageMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.Third;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            "OPEN_MAP_MESSAGE",
            "ADD_BATTILE_GUILD",
            "ADD_FIGHT_GUILD",
            "ADD_EQUIMENT_GUILD",
            "UPDATA_STAGERECORD_INFO",
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "OPEN_MAP_MESSAGE":
                OpenView();
                break;
            case "ADD_BATTILE_GUILD":
            case "ADD_FIGHT_GUILD":
            case "ADD_EQUIMENT_GUILD":
                // These three notifications share one path, and nothing happens before the view
                // exists.
                if (view != null)
                    addNewGuild();
                break;
            case "UPDATA_STAGERECORD_INFO":
                if (view!=null)
                    view.UpdataStageRecod();
                break;
        }
        return;
    }

    private static Dictionary<string, int> dfw;
    private static Dictionary<string, int> dfx;

    protected override void Init()
    {
        go = UITool.FindUIGameObject("MapMessage", UITool.PanelType.Center);
        // Both baseView and view are assigned before base.Init runs.
        baseView = view = new MapMessageView(go);
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnClickBtn;
    }

    private void OnClickBtn(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                // The flag is cleared before Close is called.
                UIDataManager.Instance.MoveToLastChapter = false; 
                Close();
                break;
            case "Enter":

                break;
            default:
                break;
        }
    }

    private void addNewGuild()
    {
        // A guide marker is placed on the view only when the current guide step is one of these
        // three actions. Otherwise the notification is ignored.
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step3 ||
            NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EQUIMENT_STEP8 ||
            NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Fighting3)
            NewGuildManager.Instance.addGuild(view.cachedGO, new UnityEngine.Vector3(413f, -528f, 0f), 1, 1.5f, 0, string.Empty);
    }

}
