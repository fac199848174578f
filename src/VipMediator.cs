/*
 * Mediator for the VIP window. It builds the view on Init and handles four notifications: it opens
 * the window on a given tab, closes it, refreshes the VIP display after role updates, and passes
 * recharge refreshes on to the recharge sub-view. It also routes the view's button names to
 * closing or switching tabs. Instance points at the most recently constructed mediator.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;

public class VipMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "VipMediator";//本身的名字
    public static VipMediator Instance;
    private VipView view;
    /// <summary>
    /// Guards Init so the loading indicator is switched on only once per mediator; the open handler
    /// switches it off.
    /// </summary>
    private bool isLoading = false;
    public VipView.VipType currTab;
    private List<VIPConfig> getAllVipList;
    public VipMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.Second;
    }

    /// <summary>
    /// 感兴趣的信息
    /// </summary>
    /// <returns></returns>
    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            GameEventKey.OPEN_VIP_VIEW,     //打开VIP界面
            GameEventKey.CLOSE_VIP_VIEW,    //关闭VIP界面

            GameEventKey.UPDATE_ROLE_INFO,

            GameEventKey.REFRESH_CHARGE, //刷新充值
       };
    }

    /// <summary>
    /// 事件处理
    /// </summary>
    /// <param name="notification"></param>
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case GameEventKey.OPEN_VIP_VIEW:
                OpenView();
                // A null body opens tab 0; otherwise the body must be a boxed int. currTab is set
                // after OpenView returns, so the view is switched to it explicitly below.
                currTab = (VipView.VipType)(notification.Body != null ? (int)notification.Body : 0);
                if (view != null)
                {
                    // Variables is the VIP level shown, never below 1: levels 0 and 1 both show
                    // level 1, and level 5 shows 5.
                    int vip = UIDataManager.Instance.role.RoleInfo.VIP;
                    if (vip > 1)
                    {
                        view.Variables = vip;
                    }
                    else
                    {
                        view.Variables = 1;
                    }
                    // Level 12 gets its own display: the tips label and the alternate background
                    // are shown, and the progress bar is full with Max/Max text.
                    if (vip == 12)
                    {
                        NGUITools.SetActive(view.label_Tips, true);
                        NGUITools.SetActive(view.sprite_bb, true);
                        NGUITools.SetActive(view.spritebg, false);
                        view.labelExe.text = ("Max/Max");
                        view.progressBar.value = 1;
                    }
                    else
                    {
                        NGUITools.SetActive(view.label_Tips, false);
                        NGUITools.SetActive(view.sprite_bb, false);
                        NGUITools.SetActive(view.spritebg, true);
                    }
                    view.setVO(view.Variables);
                    view.showVipTapy((int)currTab);
                }
                UITool.ShowLoading(false);
                break;
            case GameEventKey.CLOSE_VIP_VIEW:
                CloseView();
                break;
            case GameEventKey.UPDATE_ROLE_INFO:
                if (view != null)
                {
                    view.SetLordVipVO();
                }
                break;
            case GameEventKey.REFRESH_CHARGE:
                if (view != null)
                {
                    // A recharge refresh is only passed on while the view exists; before the first
                    // open it is dropped.
                    view.rechargeView.ChageCallBack();
                }
                break;
        }
    }


    /// <summary>
    /// 界面初始化
    /// </summary>
    protected override void Init()
    {
        go = UITool.FindUIGameObject("vip", UITool.PanelType.Center);
        baseView = view = new VipView(go);
        view.showVipTapy((int)currTab);
        view.rechargeView.dataSource = DataReader.chargeConfigList;
        base.Init();
        if (isLoading)
            return;
        isLoading = true;
        UITool.ShowLoading(isLoading);

    }

    /// <summary>
    /// 按钮事件添加
    /// </summary>
    protected override void AddEvent()
    {
        view.onClickBtn = OnClickBtn;
    }


    /// <summary>
    /// 关闭按钮
    /// </summary>
    /// <param name="btnName"></param>
    private void OnClickBtn(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
            // Button_Tab opens tab 1 and Button_Tab1 opens tab 0.
            case "Button_Tab":
                view.showVipTapy(1);
                break;
            case "Button_Tab1":
                view.showVipTapy(0);
                break;
        }
    }

}
