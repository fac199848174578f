/*
 * Drives the bottom-right main menu panel by reacting to facade notifications. It opens and closes
 * the view, refreshes its red-dot tips and places new-guide markers on it. The needGuild flag
 * outlives the view: any of four guide notifications sets it, and both an open and Init use it to
 * place a marker. A click on the guided button clears it again. Button presses come back from the
 * view as item names through the delegate set in AddEvent. OnBtnClicked turns each name into a
 * notification that opens another panel, and it closes scene tips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;
using System.Linq;

public class MainMenuMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "MainMenuMediator";
    /// <summary>
    /// Assigned in the constructor, so it refers to the most recently constructed mediator.
    /// </summary>
    public static MainMenuMediator Instance;
    MainMenuView view;
    /// <summary>
    /// Set by any of the four guide notifications; only the guided Item0 and Item1 clicks reset it
    /// to false.
    /// </summary>
    bool needGuild = false;   //跳到其他界面时把这个显示写在Update后，未设置完Anchor

    /// <summary>
    /// Registers itself with UIManager on the MainUI layer as soon as it is constructed.
    /// </summary>
    public MainMenuMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;

        _uiLayer = UIManager.Layer.MainUI;

        UIManager.Instance.RegisterMainUI(this);
    }

    /// <summary>
    /// Only indices from 1 to Count-1 are applied; any other index, or a call before the view
    /// exists, does nothing. An alpha of 1 shows the red dot and 0 hides it.
    /// </summary>
    public void ShowNewsTips(int index, bool isShow)
    {
        if (this.view != null && index > 0 && index < this.view.tipsSprite.Count)
        {
            this.view.tipsSprite[index].alpha = isShow ? 1 : 0;
        }
    }

    #region IMediator implementation
    public override IList<string> ListNotificationInterests()
    {
        return new List<string>() { Facade.OPEN_MAIN_MENU, Facade.CLOSE_MAIN_MENU ,Facade.ADD_STRENGTH_GUILD,Facade.ADD_EVOlE_GUILD,Facade.ADD_MAINREWARD_GUILD,Facade.ADD_EQUIMENT_GUILD ,Facade.UPDATE_BAG, Facade.UPDATE_DEBRIS_BAG };
    }
    /// <summary>
    /// Calls that need the view check it for null first, because the view is only created in Init.
    /// </summary>
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            // addNewGuild also returns early unless the mediator reports itself open, so the
            // marker is placed only on a visible menu.
            case Facade.OPEN_MAIN_MENU:
                OpenView();
                if (view != null && needGuild )
                {
                    addNewGuild();
                }
                break;
            case Facade.CLOSE_MAIN_MENU:
                CloseView();
                break;
            // All four guide notifications share one flag, and addNewGuild picks the marker
            // position from the current GuideAction, not from which notification arrived.
            case Facade.ADD_STRENGTH_GUILD:
            case Facade.ADD_EVOlE_GUILD:
            case Facade.ADD_MAINREWARD_GUILD:
            case Facade.ADD_EQUIMENT_GUILD:
                needGuild = true;
                if (view != null)
                {
                    addNewGuild();
                }
                break;
            // Slot 0 is refreshed here; OnHeroItemChange also sends UPDATE_BAG after changing the
            // head card.
            case Facade.UPDATE_BAG:
                if (view != null)
                {
                    view.ChangeTips();
                }
                break;
            case Facade.UPDATE_DEBRIS_BAG:
                if (view != null)
                {
                    view.ChangeDebrisTips();
                }
                break;
            default:
                break;
        }
    }
    #endregion
    /// <summary>
    /// Assigning both baseView and view gives the base class and this mediator the same view.
    /// playUIAnimation is set before base.Init so it is already in place when the base
    /// initialisation runs.
    /// </summary>
    protected override void Init()
    {
        go = UITool.FindUIGameObject("MainMenu", UITool.PanelType.BottomRight);
        baseView = view = new MainMenuView(go);

        playUIAnimation = false;

        base.Init();

        // Covers guide notifications that arrived before the view existed.
        if (needGuild)
        {
            addNewGuild();
        }
    }
    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
    }

    /// <summary>
    /// Ignores null sources, non-hero items and the hero that is already the head card. On success
    /// the callback updates the role info and head card, sends UPDATE_BAG and shows a floating
    /// message for 2 seconds. No failure callback is passed.
    /// </summary>
    void OnHeroItemChange(BaseItem source)
    {
        if (source == null)
        {
            return;
        }
        HeroConfig heroC = source.itemVO as HeroConfig;
        if (heroC != null && UIDataManager.Instance.HeadCard != heroC)
        {
            Cmds1.SetHeadCard(heroC._id, (roleInfo) => 
                {
                    UIDataManager.Instance.role.RoleInfo = roleInfo;
            
                    UIDataManager.Instance.HeadCard = heroC;

                    SendNotification(Facade.UPDATE_BAG);
                    UITool.ShowFloatMsg(heroC.Name + "已设置为援助武将", 2f);
                },
                null);
        }
    }

    void OnClickHeroItem(BaseItem source)
    {
        // While the new-player guide flag is on, clicks on hero items are ignored.
        if (DataSource.newguide)
        {
            return;
        }
        SendNotification(Facade.OPEN_BAG_MENU ,source);
    }

    /// <summary>
    /// Item0 and Item1 check NewGuildManager.isGuilding, while Item2 to Item5 check
    /// DataSource.newguide. During a guide, Item0 reacts only to the three steps that addNewGuild
    /// marks with the first offset, and Item1 reacts only to MAIN_Awards2. Each guided click clears
    /// needGuild and removes the marker from the menu.
    /// </summary>
    void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Item0":
                if (NewGuildManager.isGuilding)
                {
                    if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step2 || NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EVOlE_Step2 || NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EQUIMENT_STEP1)
                    {
                        this.needGuild = false;
                        Facade.Instance.SendNotification(Facade.OPEN_CHARACTAR);
                        NewGuildManager.Instance.removeGuild(view.cachedGO, true);
                        MainSceneManager.Instance.CloseAllTips();
                    }
                }
                else
                {
                    Facade.Instance.SendNotification(Facade.OPEN_CHARACTAR);
                    MainSceneManager.Instance.CloseAllTips();
                }
                break;
            case "Item1":
                if (NewGuildManager.isGuilding)
                {
                    if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.MAIN_Awards2)
                    {
                        this.needGuild = false;
                        SendNotification(Facade.OPEN_TASK);
                        NewGuildManager.Instance.removeGuild(view.cachedGO, true);
                        MainSceneManager.Instance.CloseAllTips();
                    }
                }
                else
                {
                    SendNotification(Facade.OPEN_TASK);
                    MainSceneManager.Instance.CloseAllTips();
                }
                break;
            case "Item2":
                if (!DataSource.newguide)
                {
                    SendNotification(Facade.OPEN_NEWACTIVITY);
                    MainSceneManager.Instance.CloseAllTips();
                }
                break;
            case "Item3":
                if (!DataSource.newguide)
                {
                    // With a Friend limit entry, a value above 0 opens the friend panel and 0 or
                    // less shows the limit's description. With no entry, the panel opens
                    // unconditionally.
                    if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Friend))
                    {
                        int limitLv = UIDataManager.Instance.role.LimitDic[LimitIdEum.Friend];
                        if (limitLv > 0)
                        {
                            Facade.Instance.SendNotification(Facade.OPEN_FRIEND);
                            MainSceneManager.Instance.CloseAllTips();
                        }
                        else
                        {
                            UITool.ShowMsgBox(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.Friend).Discribe);
                        }
                    }else
                    {
                        Facade.Instance.SendNotification(Facade.OPEN_FRIEND);
                        MainSceneManager.Instance.CloseAllTips();
                    }
                }
                break;
            case "Item4":
                if (!DataSource.newguide)
                {
                    SendNotification(Facade.OPEN_EquipBag);
                    MainSceneManager.Instance.CloseAllTips();
                }
                break;
            case "Item5":
                if (!DataSource.newguide)
                {
                    SendNotification(Facade.OPEN_Compound);
                    MainSceneManager.Instance.CloseAllTips();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Does nothing for any other guide step. The three Item0 steps share one marker offset and
    /// MAIN_Awards2 uses a different one, matching the buttons that clear each step in
    /// OnBtnClicked.
    /// </summary>
    private void addNewGuild()
    {
        if (!this.isOpen)
        {
            return;
        }
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step2 || NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EVOlE_Step2 || NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EQUIMENT_STEP1)
        {
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(-580.5f, 150, 0), 2, 1.5f);
          
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.MAIN_Awards2)
        {
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(-454.9f, 150, 0), 2, 1.5f);
           
        }
    }
}
