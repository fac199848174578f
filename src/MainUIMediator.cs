/*
 * PureMVC mediator for the main UI's currency bar and side buttons. Its constructor sets the
 * static Instance and registers with UIManager on the main UI layer. Init wraps the MainUI panel
 * in a MainUIView, fills the coin, diamond and fatigue labels, and opens the notice once the local
 * guide step reaches 7. It handles three notifications and turns button names from the view into
 * notifications, calling MainSceneManager.CloseAllTips on several of them.
 * MainSceneManager.SetHasNews drives its badges through ShowNewsTips and ShowNewGuide.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;

public class MainUIMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "MainUIMediator";

    public static MainUIMediator Instance;

    public bool isloading;

    private MainUIView view;
    private RoleInfo roleInfo;
    private int limitConfig;

    public bool B_Qiangdi;

    static Dictionary<string, int> dft;
    static Dictionary<string, int> dfu;

    public MainUIMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.MainUI;
        UIManager.Instance.RegisterMainUI(this);
    }

    /// <summary>
    /// Every type uses tipsSprite[2]. isOpen 1 shows it and any other value hides it, so a value of
    /// 2 from CloseAllTips clears it. It does nothing before Init creates the view.
    /// </summary>
    public void ShowNewGuide(LimitIdEum type, int isOpen) {
        if (view!=null) {
            if (isOpen == 1) {
                view.tipsSprite[2].alpha = 1;
            } else {
                view.tipsSprite[2].alpha = 0;
            }
        }
    }

    /// <summary>
    /// Accepts indexes 1 to Count - 1 only. Index 0 is ignored, so SetHasNews(16) never shows a
    /// badge here.
    /// </summary>
    public void ShowNewsTips(int index,bool isShow) {
        if (view!=null&&index>0&&index<view.tipsSprite.Count) {
            view.tipsSprite[index].alpha = isShow ? 1 : 0;
        }
    }

    /// <summary>
    /// Only these three names reach HandleNotification.
    /// </summary>
    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            CommandConst.OPEN_MAIN_UI,
            CommandConst.UPDATE_ROLE_INFO,
            CommandConst.UPDATE_ROLE_ICON
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case CommandConst.OPEN_MAIN_UI:
                OpenView();
                break;
            case CommandConst.UPDATE_ROLE_INFO:
                UpdateData();
                // PreLoadData.CheckSystemOpen runs on every role update, after the labels refresh.
                PreLoadData.Instance.CheckSystemOpen();
                break;
            case CommandConst.UPDATE_ROLE_ICON:
                // view is used without a null check, so this case assumes Init has run.
                NGUITools.SetActive(view.firstRecharge,false);
                break;
            default:
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("MainUI", UITool.PanelType.Center);
        // baseView and view refer to the same object. UpdateData fills the labels before base.Init
        // runs.
        baseView = view = new MainUIView(go);
        playUIAnimation = false;

        UpdateData();
        base.Init();
        if (UIDataManager.Instance.localGuideStep>=7) {
            SendNotification(CommandConst.OPEN_NOTICE);
        }
    }

    /// <summary>
    /// Returns quietly while the view or the role is missing; otherwise copies coin, diamond,
    /// fatigue and max fatigue into the view.
    /// </summary>
    private void UpdateData()
    {
        Log.Fatlin("UPDATE_ROLE_INFO   UpdateData");
        if (view != null)
        {
            if (UIDataManager.Instance.role == null)
            {
                return;
            }
            roleInfo = UIDataManager.Instance.role.RoleInfo;
            view.SetData(roleInfo.Coin, roleInfo.Diamond, roleInfo.Fatigue, roleInfo.MaxFatigue);
            Log.Fatlin(string.Format("体力：{0}/{1}",roleInfo.Fatigue,roleInfo.MaxFatigue));

        }
    }

    protected override void AddEvent()
    {
        view.onClickBtn =    OnBtnClicked;
    }


    /// <summary>
    /// Reads role info before the guide check, so a loaded role is needed even while
    /// DataSource.newguide blocks every button. Strength returns without calling CloseAllTips,
    /// which leaves unlock markers as they are.
    /// </summary>
    void OnBtnClicked(string btnName)
    {
        int maxTime_gold = UIDataManager.Instance.role.RoleInfo.MaxBuyFatigueNum;
        int leftTime_gold = UIDataManager.Instance.role.RoleInfo.LeftBuyFatigueNum;
        int vipLevel = UIDataManager.Instance.role.RoleInfo.VIP;
        int maxTime_coin = UIDataManager.Instance.role.RoleInfo.MaxBuyMoneyNum;
        int leftTime_coin = UIDataManager.Instance.role.RoleInfo.LeftBuyMoneyNum;

        Log.Wsy("Click Btn:" + btnName);


        if (DataSource.newguide) {
            return;
        }

        switch (btnName)
        {
            case "SignIn":
                SendNotification(CommandConst.OPEN_LOGINAWARD);
                MainSceneManager.Instance.CloseAllTips();
                break;
            case "Coin":
                SendNotification(CommandConst.OPEN_BUYGOLD_VIEW);
                MainSceneManager.Instance.CloseAllTips();
                break;
            case "Gold":
                {
                    Facade.Instance.SendNotification(CommandConst.OPEN_VIP_VIEW);
                    MainSceneManager.Instance.CloseAllTips();
                }
                break;
            case "Strength":
                {
                    Facade.Instance.SendNotification(CommandConst.OPEN_BUYTILI_VIEW);
                    return;
                }
            case "Recharge":
                SendNotification(CommandConst.OPEN_VIP_VIEW);
                MainSceneManager.Instance.CloseAllTips();
                break;
            case "Boss":
                // Boss opens only when StrongeEnemy is present in LimitDic, and either stored
                // value opens it. When it is absent, the limit's description is shown for 2 s.
                if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.StrongeEnemy)) {
                    if (UIDataManager.Instance.role.LimitDic[LimitIdEum.StrongeEnemy] == 1)
                    {
                        MainSceneManager.Instance.CloseAllTips();
                        SendNotification(CommandConst.Open_Boss);
                    } else {
                        SendNotification(CommandConst.Open_Boss);
                        MainSceneManager.Instance.CloseAllTips();
                    }
                } else {
                    UITool.ShowFloatMsg(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.StrongeEnemy).Discribe,2);
                }
                break;
            case "FirstRecharge":
                SendNotification(CommandConst.OPEN_NEWACTIVITY);
                break;
            case "Rank":
                SendNotification(CommandConst.OPEN_Rank);
                break;
            case "Notice":
                SendNotification(CommandConst.OPEN_NOTICE_VIEW);
                break;
            case "BigWheel":
                SendNotification(CommandConst.OPEN_BIGWHEEL_VIEW);
                break;
            default:
                break;
        }

    }
   
    /// <summary>
    /// Opens the VIP view with VipType.TWO only when is_Click is true.
    /// </summary>
    void GoToVip(bool is_Click)
    {
        if(is_Click)
        Facade.Instance.SendNotification(CommandConst.OPEN_VIP_VIEW, VipView.VipType.TWO);
    }
    /// <summary>
    /// Shows a 2 s float message with the VIP level and the daily purchase limit.
    /// </summary>
    void VipShowTips(int Vip_Level, int MaxTime)
    {
        UITool.ShowFloatMsg("VIP" + Vip_Level.ToString() +"一天只能购买"+ MaxTime.ToString()+"次", 2f);
    }
}

public partial class CommandConst
{
    /// <summary>
    /// Each notification name is the constant's own text; MainUIMediator subscribes to all three.
    /// </summary>
    public const string OPEN_MAIN_UI = "OPEN_MAIN_UI";

    public const string UPDATE_ROLE_INFO = "UPDATE_ROLE_INFO";

    public const string UPDATE_ROLE_ICON = "UPDATE_ROLE_ICON";
}
