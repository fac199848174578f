/*
 * Connects the character panel to PureMVC notifications: it opens and closes the panel, selects
 * its tab, and keeps the bag view's card list and slot count in step with UIDataManager. Init
 * builds the view and pushes the bag list, the current tab, the last notification body and the
 * slot maximum before base.Init. Guide notices add a guide marker to the bag view when the guide
 * is at one of three steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;

public class CharactarMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "CharactarMediator";
    /// <summary>
    /// Set to the most recently constructed instance.
    /// </summary>
    public static CharactarMediator Instance;

    private CharactarView view;
    private CharactarView.Tab currTab = CharactarView.Tab.Package;

    public CharactarMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            UINotice.OPEN_CHARACTAR, 
            UINotice.CLOSE_CHARACTAR, 
            UINotice.UPDATE_BAG, 
            UINotice.UPDATE_ROLE_INFO, 
            NewGuildConfig.Notice.ADD_STRENGTH_GUILD,
            NewGuildConfig.Notice.ADD_BATTILE_GUILD,
            NewGuildConfig.Notice.ADD_EVOlE_GUILD,
            NewGuildConfig.Notice.ADD_EQUIMENT_GUILD,
            UINotice.UPDATE_ZHULING_BAG
        };
    }

    /// <summary>
    /// Body of the latest notification of any name, handed to the view in Init.
    /// </summary>
    private object vo;
    public override void HandleNotification(INotification notification)
    {
        vo = notification.Body;
        switch (notification.Name)
        {
            case UINotice.OPEN_CHARACTAR:
                // A null body selects tab value 0; otherwise the body must be a CharactarView.Tab,
                // or the cast throws.
                currTab = notification.Body == null ? 0 : (CharactarView.Tab)notification.Body;
                // Before the view exists only currTab is stored, and Init applies it.
                if (view != null)
                    view.currTab = currTab;
                OpenView();
                break;
            case UINotice.CLOSE_CHARACTAR:
                CloseView();
                break;
            case UINotice.UPDATE_BAG:
                // The bag data is refreshed first, so dataSource receives the updated list; the
                // view is redrawn only while it is open.
                UIDataManager.Instance.BagDataChange();
                if (view != null && isOpen)
                    view.bagView.dataSource = UIDataManager.Instance.Bag;
                break;
            case UINotice.UPDATE_ROLE_INFO:
                UpdateData();
                break;
            case NewGuildConfig.Notice.ADD_STRENGTH_GUILD:
            case NewGuildConfig.Notice.ADD_BATTILE_GUILD:
            case NewGuildConfig.Notice.ADD_EVOlE_GUILD:
            case NewGuildConfig.Notice.ADD_EQUIMENT_GUILD:
                if (view != null)
                    addNewGuild();
                break;
        }
    }

    /// <summary>
    /// 更新格子数量
    /// </summary>
    private void UpdateData()
    {
        if (view != null)
            view.bagView.bagGridCount = UIDataManager.Instance.role.RoleInfo.MaxBag;
    }
    protected override void Init()
    {
        go = UITool.FindUIGameObject("Charactar", UITool.PanelType.Center);
        this.baseView = view = new CharactarView(go);
        view.bagView.dataSource = UIDataManager.Instance.Bag;
        view.currTab = currTab;
        view.vo = vo;

        UpdateData();

        base.Init();
    }

    protected override void Open()
    {
        base.Open();
        // Reassigns the bag each time the package tab opens, so the grid, the count and the sell
        // state are rebuilt.
        if (currTab == CharactarView.Tab.Package)
            view.bagView.dataSource = UIDataManager.Instance.Bag;
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
    }

    void OnBtnClicked(String btnName)
    {
        // Any button name closes the panel.
        Close();
    }

    //检测是否新手强化结束引导
    void addNewGuild()
    {
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step3 ||
            NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EVOlE_Step3 ||
            NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EQUIMENT_STEP2)
        {
            NewGuildManager.Instance.addGuild(view.bagView.cachedGO, new Vector3(36, -15, 0), 3, 1.5f, 0, string.Empty);
        }
    }
}
