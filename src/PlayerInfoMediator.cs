/*
 * Drives the main-screen player panel and answers four notifications. On first open it builds the
 * view, and on UPDATE_ROLE_INFO it refills nickname, experience, level, VIP and fighting power
 * from UIDataManager. It also links the panel's head card item to the server. Tapping the item
 * opens the PopBox hero menu, and changing its card asks the server to set a new head card.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// 个人信息
/// </summary>
public class PlayerInfoMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "PlayerInfoMediator";

    public static PlayerInfoMediator Instance;
    private PlayerInfoView view;

    /// <summary>
    /// 扫荡消耗体力枚举
    /// </summary>
    public LimitIdEum LimitIdEum;

    public PlayerInfoMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.MainUI;

        UIManager.Instance.RegisterMainUI(this);
    }
    public override IList<string> ListNotificationInterests()
    {
        return (new List<string> 
        {
            "OPEN_PLAYERINFO_VIEW",
            "CLOSE_PLAYERINFO_VIEW",
            "UPDATE_ROLE_INFO",
            "UP_FIGHT"
        });
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "OPEN_PLAYERINFO_VIEW":
                OpenView();
                break;
            case "CLOSE_PLAYERINFO_VIEW":
                CloseView();
                break;
            case "UPDATE_ROLE_INFO":
                UpdateData();
                break;
            case "UP_FIGHT":
                // UP_FIGHT redraws only the fighting-power label.
                view.upFight();
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("PlayerInfo", UITool.PanelType.Center);
        baseView = view = new PlayerInfoView(go);
        playUIAnimation = false;
        base.Init();
        // The panel is filled as soon as the view exists, so a freshly built panel shows current
        // data.
        UpdateData();
    }

    protected void UpdateData()
    {
        if (UIDataManager.Instance.role != null)
        {
            Log.Fenmetro(("TutorialStep=" + UIDataManager.Instance.role.RoleInfo.TutorialStep));
        }
        if (view != null)
        {
            // Both the view and the role must exist; otherwise nothing is redrawn.
            if (UIDataManager.Instance.role == null)
            {
                return;
            }
            RoleInfo rInfo = UIDataManager.Instance.role.RoleInfo;
            view.SetData(UIDataManager.Instance.role.Nick, rInfo.Exp, rInfo.LvExp, rInfo.Level, rInfo.VIP);

            // 头像
            UIDataManager.Instance.HeadCard = UIDataManager.Instance.Bag.Find(dan =>
            {
                return dan._id == rInfo.HeadCardId;
            });
            // HeadCard is assigned before ResetItemVO. If that reset raises onVOChange, the
            // identity check in OnHeroItemChange sees the same object and sends no request.
            view.heroItem.ResetItemVO(UIDataManager.Instance.HeadCard);
        }
    }

    protected override void AddEvent()
    {
        view.heroItem.onClick = OnClickHeroItem;
        view.heroItem.onVOChange = OnHeroItemChange;
    }

    //当为援助武将时改变会调用服务器接收通知
    private void OnHeroItemChange(BaseItem source)
    {
        if (source == null)
        {
            return;
        }

        var tvo = source.itemVO as HeroConfig;
        // Only a HeroConfig that differs from the current head card is sent to the server. Role
        // info, HeadCard and the UPDATE_BAG notice change only in the success callback.
        if (tvo != null && UIDataManager.Instance.HeadCard != tvo)
        {
            Cmds1.SetHeadCard(tvo._id, (roleInfo) =>
            {
                UIDataManager.Instance.role.RoleInfo = roleInfo;
                UIDataManager.Instance.HeadCard = tvo;
                SendNotification("UPDATE_BAG");
                UITool.ShowFloatMsg(tvo.Name + "已设置为援助武将", 2f);
            }, null);
        }
    }

    private void OnClickHeroItem(BaseItem source)
    {
        // 新手引导特殊处理
        if (DataSource.newguide)
        {
            // During the new-player guide the tap is ignored. Otherwise the item becomes the
            // OPEN_BAG_MENU body, which PopBoxView reads back as the CardGridItem for its hero
            // menu.
            return;
        }

        // 其他处理
        SendNotification("OPEN_BAG_MENU", source);
    }
}
