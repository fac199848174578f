/*
 * Mediator for the experience (LiLian) screen. It opens the view only when the role's LiLian limit
 * entry is positive; otherwise it shows the limit description. It keeps the stage, remaining
 * resets and LiLian currency labels in step with role data on every UPDATE_ROLE_INFO. Button names
 * are routed to the rule panel, a confirmed server reset and the LiLian shop.
 */
using System.Collections;
using PureMVC.Interfaces;
using System.Collections.Generic;

public class ExperienceMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "ExperienceMediator";

    public static ExperienceMediator Instance;

    BuyTimesRecord record;
    ExperienceView view;

    bool isLoading;//是否正在加载中
    public ExperienceMediator() : base(ExperienceMediator.MEDIATOR_NAME)
    {
        Instance = this;

        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            NotiConst.OPEN_EXPERICENCE_VIEW,
            NotiConst.CLOSE_EXPERICENCE_VIEW,
            NotiConst.UPDATE_ROLE_INFO,
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotiConst.OPEN_EXPERICENCE_VIEW:
                HandleOpen();
                break;

            case NotiConst.CLOSE_EXPERICENCE_VIEW:
                {
                    CloseView();
                }
                break;

            case NotiConst.UPDATE_ROLE_INFO:
                // A role update can arrive before the view exists, so refreshing is skipped until
                // Init has run.
                if (view != null)
                {
                    updataView();
                }
                break;

        }
    }
    /// <summary>
    /// 处理打开界面
    /// </summary>
    void HandleOpen()
    {
        // A missing limit entry counts as -1 and ends in the message box. A value of 1 first calls
        // SetLimitOpen and then opens the view, and larger values open it directly.
        int isOpen = UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.LiLian) ? UIDataManager.Instance.role.LimitDic[LimitIdEum.LiLian] : -1;
        if (isOpen > 0)
        {
            if (isOpen == 1)//提示
            {
                Cmds1.SetLimitOpen(LimitIdEum.LiLian, null, null);
            }
            OpenView();
        }
        else
        {
            UITool.ShowMsgBox(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.LiLian).Discribe + "\nTips:完成任务能获得大量经验");
        }
    }

    #region Functions

    protected override void Init()
    {
        go = UITool.FindUIGameObject(UIConst.Experience, UITool.PanelType.Center);
        baseView = view = new ExperienceView(go);
        recordLast = false;
        base.Init();
        // The first refresh runs after base.Init, so the view is already built and shown.
        updataView();
    }
    private void updataView()
    {
        view.setStage(UIDataManager.Instance.role.RoleInfo.MaxLiLian);
        record = UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.LiLian];
        // Remaining resets are the maximum minus the number used; for example, with MaxTime 3 and
        // CurrentTime 1 the view shows 2.
        view.setExperienceNum(this.record.MaxTime - this.record.CurrentTime);
        view.setExperienceCoin(UIDataManager.Instance.role.RoleInfo.Lilian);
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnClickBtn;
    }

    void OnClickBtn(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":               
                Close();
                break;

            case "Button_Close":
                view.showRule(false);
                break;
            case "Button_Rule":
                view.showRule(true);
                break;
            case "Button_Restart":
                BuyTimesRecord btr = UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.LiLian];
                // The confirmation box is skipped once the used count reaches the maximum.
                if (btr.CurrentTime >= btr.MaxTime)
                {
                    UITool.ShowFloatMsg("历练秘境重置次数不足", 2f);
                }
                else
                {
                    MsgBox.Instance.Show(resetHande, "提示", "是否初始化当前历练进度？", "确定", "取消");
                }
                break;
            case "Button_Change"://跳转商店
                SendNotification(NotiConst.OPEN_NEWSHOP, NewShopView.Tab.LilianShop);
                break;
        }
    }

    private void resetHande(bool value)
    {
        if (value)
        {
            // Runs only after the server returns the new stage data. The local progress is set to
            // 0 and one reset is counted before updataView, so the labels show the new stage and
            // the lower remaining count.
            Cmds1.ReStartLiLian((List<ZhenConfig> data) =>
            {
                this.view.setData = data;
                UIDataManager.Instance.role.RoleInfo.MaxLiLian = 0;
                UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.LiLian].CurrentTime++;
                view.ResetPanelPos();
                updataView();
            });
        }
    }

    public void showStageTip(int stage)
    {
        if (this.view != null)
        {
            this.view.setTips(stage);
        }
    }

    /// <summary>
    /// Unlike showStageTip, there is no view null check, so the view must already exist.
    /// </summary>
    public void Win()
    {
        this.view.setTips(DataSource.CurrentEnemyZhen.Stage);
    }
    #endregion
}
