/*
 * Mediator for the Battle panel. OPEN_BATTLE first makes sure UIDataManager.RewardChapterList is
 * loaded, fetching it with a loading indicator when null, and then opens the view. Star and
 * role-info notifications refresh the level view's progress when the view exists. Guide
 * notifications set NeedGuild, so the pointer is placed at once or later when Init builds the
 * view. hasGuild records that a pointer was placed, and Open uses it to show the guide again
 * except during three guide steps.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using System.Xml.Serialization;

public class BattleMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "BattleMediator";

    public static BattleMediator Instance;

    public BattleView view;
	/// <summary>
	/// Cleared when the close button is pressed.
	/// </summary>
	public bool hasRespvpList=false;//主场景王者挑战按鈕开关
    /// <summary>
    /// Set during the SamsungReward1 guide step.
    /// </summary>
    public bool needBackTofirst = false;
    /// <summary>
    /// Never cleared in this class, so once set, every later Init calls addNewGuild again.
    /// </summary>
    private bool NeedGuild;
    /// <summary>
    /// True once addNewGuild has matched a guide step; the close button clears it.
    /// </summary>
    public bool hasGuild = false;
    public BattleMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            "OPEN_BATTLE",
            "CLOSE_BATTLE",

            "UPDATE_BATTLE_LEVEL_STAR",

            "UPDATE_ROLE_INFO",
            
			"ADD_STRENGTH_GUILD",
            "ADD_BATTILE_GUILD",
            "ADD_EVOlE_GUILD",
            "ADD_FIGHT_GUILD",
            "ADD_MAINREWARD_GUILD",
			"ADD_START_GUILD",
            "ADD_HARDDUP_GUILD",
            "ADD_EQUIMENT_GUILD"
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "OPEN_BATTLE":
                {
                    // A null result is replaced with an empty list, so later opens find the list
                    // set and do not fetch again.
                    if (UIDataManager.Instance.RewardChapterList == null)
                    {
                        UITool.ShowLoading(true, true);
                        Cmds1.GetRoleStarRewRec((List<int> data) =>
                        {
                            UITool.ShowLoading(false, true);
                            if (data == null) data = new List<int>();

                            UIDataManager.Instance.RewardChapterList = data;
                            StartOpen();
                        });
                    }
                    else
                    {
                        StartOpen();
                    }
                }
                break;
            case "CLOSE_BATTLE":
                CloseView();
                break;
            case "UPDATE_BATTLE_LEVEL_STAR":
                {
                    if (view != null)
                        view.levelView.RecordUpdateProgress((int)notification.Body);
                }
                break;
            case "UPDATE_ROLE_INFO":
                UpdateData();
                break;
            // Every guide notification is handled the same way, and addNewGuild picks the pointer
            // from the current GuideAction.
            case "ADD_STRENGTH_GUILD":
            case "ADD_BATTILE_GUILD":
            case "ADD_EVOlE_GUILD":
            case "ADD_FIGHT_GUILD":
            case "ADD_MAINREWARD_GUILD":
            case "ADD_START_GUILD":
            case "ADD_HARDDUP_GUILD":
            case "ADD_EQUIMENT_GUILD":
                NeedGuild = true;
                if (view != null)
                    addNewGuild();
                break;
        }
    }

    /// <summary>
    /// Refreshes the level progress with 0 when the view exists.
    /// </summary>
    void UpdateData()
    {
        if (view != null)
        {
            view.levelView.RecordUpdateProgress(0);
        }
    }

    void StartOpen()
    {
        OpenView();
    }

    /// <summary>
    /// Builds the view, refreshes progress, runs base.Init, and only then places any pending guide
    /// pointer.
    /// </summary>
    protected override void Init()
    {
        go = UITool.FindUIGameObject("Battle", UITool.PanelType.Center);
        baseView = view = new BattleView(go);

        UpdateData();

        base.Init();

        if(NeedGuild)
            addNewGuild();
    }

    protected override void Open()
    {
        base.Open();
        // NeedCloseGuild returns false for Strength_Step1, EVOlE_Step1 and MAIN_Awards1, so for
        // those steps the guide visibility is not forced on.
        if (hasGuild && !NeedCloseGuild())
        {
            NewGuildManager.Instance.SetGuldVisibed = true;
        }
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
    }

    void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            // Closes the panel, removes the guide pointer from this view and clears hasGuild, so
            // the next Open does not re-show the guide.
            case "Btn_Close":
                hasRespvpList = false;
                Close();
                NewGuildManager.Instance.removeGuild(view.cachedGO);
                hasGuild = false;
                break;
        }
    }

    /// <summary>
    /// At most one branch matches the current GuideAction. The first three place the pointer on the
    /// panel root and the rest on the level view; hasGuild is set only when a branch matches.
    /// </summary>
    void addNewGuild()
    {
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step1)
        {
            hasGuild = true;
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(360.5889f, 124.2f, 0), 4, 1.5f, 0, string.Empty);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step2)
        {
            hasGuild = true;
            NewGuildManager.Instance.addGuild(view.levelView.cachedGO, new Vector3(-178f, -249, 0), 1, 1.5f, 0, string.Empty);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EVOlE_Step1)
        {
            hasGuild = true;
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(360.5889f, 124.2f, 0), 4, 1.5f, 0, string.Empty);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.MAIN_Awards1)
        {
            hasGuild = true;
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(360.5889f,124.2f,0), 4, 1.5f, 0, string.Empty);
        }

        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Fighting2)
        {
            hasGuild = true;
            NewGuildManager.Instance.addGuild(view.levelView.cachedGO, new Vector3(-180, -388, 0), 1, 1.5f, 0, string.Empty);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.SamsungReward1)
        {
            needBackTofirst = true;
            hasGuild = true;
            NewGuildManager.Instance.addGuild(view.levelView.cachedGO, new Vector3(196,-75, 0), 1, 1.5f, 0, string.Empty);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.SamsungReward2)
        {
            hasGuild = true;
            NewGuildManager.Instance.addGuild(view.levelView.cachedGO, new Vector3(184, -135, 0), 2, 1.5f, 0, string.Empty);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.HARDDUP_STEP1)
        {
            hasGuild = true;
            NewGuildManager.Instance.addGuild(view.levelView.cachedGO, new Vector3(441, -87, 0), 1, 1.5f, 0, string.Empty);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EQUIMENT_STEP7)
        {
            hasGuild = true;
            NewGuildManager.Instance.addGuild(view.levelView.cachedGO, new Vector3(142, -321, 0), 1, 1.5f, 0, string.Empty);
        }
    }

    /// <summary>
    /// Returns false only for Strength_Step1, EVOlE_Step1 and MAIN_Awards1, and true for every
    /// other step.
    /// </summary>
    private bool NeedCloseGuild()
    {
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step1
            || NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EVOlE_Step1
            || NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.MAIN_Awards1)
        {
            return false;
        }
        return true;
    }
}
