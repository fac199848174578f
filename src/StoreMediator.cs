/*
 * Drives the store panel through PureMVC notifications. OPEN_STORE records the requested tab and,
 * if the role's card-draw record is not loaded, fetches it behind a loading overlay before opening
 * the view. UPDATE_ROLE_INFO refreshes the draw view. ADD_ZHAOMU_GUILD places a tutorial pointer
 * on the view right away if it exists, or once Init builds it.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Patterns;
using System.Collections.Generic;
using PureMVC.Interfaces;


public class StoreMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "StoreMediator";
    /// <summary>
    /// Points to the most recently constructed mediator.
    /// </summary>
    public static StoreMediator Instance;
    StoreView view;
    StoreView.Tab currTab;
    private bool needAddnewGuild;
	
    public StoreMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.First;
    }
	
    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            "OPEN_STORE",
            "UPDATE_ROLE_INFO",
            "ADD_ZHAOMU_GUILD"
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "OPEN_STORE":
                // When present, the body is the tab's integer index; a null body opens GetCard,
                // the first tab.
                currTab = (StoreView.Tab) (notification.Body != null ? (int) notification.Body : 0);
                if (UIDataManager.Instance.roleGetCardRecordConfig == null)
                {
                    UITool.ShowLoading(true, true);
                    Cmds1.GetRoleGetCardRec(data =>
                    {
                        UITool.ShowLoading(false, true);
                        UIDataManager.Instance.roleGetCardRecordConfig = data;
						
                        OpenView();
                    });
                }
                else
                {
                    OpenView();
                }
                break;
            case "UPDATE_ROLE_INFO":
                UpdateData();
                break;

            case "ADD_ZHAOMU_GUILD":
                // Kept so Init can apply the guide if the view does not exist yet.
                needAddnewGuild = true;
                if (view != null)
                {
                    addNewGuild();
                }
                break;
        }
    }

    /// <summary>
    /// Does nothing until Init has created the view.
    /// </summary>
    public void UpdateData()
    {
        if (view != null)
        {
            view.cardView.ReSetFriPoint();
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("Store", UITool.PanelType.Center);
        // The same view is stored in baseView for the base class and in view for this mediator's
        // typed calls.
        baseView = view = new StoreView(go);
        UpdateData();
        base.Init();
        if (needAddnewGuild)
        {
            addNewGuild();
        }
    }

    protected override void Open()
    {
        // The tab is handed to the view before base.Open, so the view already holds it when shown.
        view.currTab = currTab;
        base.Open();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
    }

    void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
        }
    }

    void addNewGuild()
    {
        // Each recruit guide step points at a different spot on the draw view. Steps 2 and 4 also
        // hide CardBuyShow first, and any other step adds nothing.
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.ZHAOMU_Step2)
        {
            view.cardView.CardBuyShow.SetActive(false);
            NewGuildManager.Instance.addGuild(view.cardView.cachedGO, new Vector3(262,-189,0), 2, 1.5f);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.ZHAOMU_Step4)
        {
            view.cardView.CardBuyShow.SetActive(false);
            NewGuildManager.Instance.addGuild(view.cardView.cachedGO, new Vector3(608, -192, 0), 2, 1.5f);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.ZHAOMU_Step5)
        {
            NewGuildManager.Instance.addGuild(view.cardView.cachedGO, new Vector3(102, -87, 0), 2, 1.5f);
        }
    }
}
