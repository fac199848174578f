/*
 * Mediates the dungeon screen under PureMVC. It reacts to open, close and role-update
 * notifications, and on open it decides from the role's unlock table whether the screen may be
 * shown. An open request carries a tab index. The tower and time-limited tabs go through an unlock
 * check that either opens the view or shows the unlock description, while any other tab is only
 * switched on a view that already exists. Init builds the DupView, Open pushes the chosen tab into
 * it before the base opening runs, and AddEvent routes its close button back here.
 */
using System.Collections.Generic;

/// <summary>
/// 副本界面
/// </summary>
public class DupMediator : BaseMediator
{
    #region const

    public new const string MEDIATOR_NAME = "DupMediator";
    #endregion

    #region static
    // 唯一对象
    public static DupMediator Instance;
    #endregion

    #region internal
    // 本界面对应的操作脚本
    private DupView view;
    /// <summary>
    /// 初始切换页签
    /// </summary>
    private DupView.Tab currTab;
    /// <summary>
    /// 限开检验配置表获取(大于0可进入，-1没有这个配置项)
    /// </summary>
    private int limitConfig;
    #endregion

    public DupMediator()
        : base("DupMediator")
    {
        // Each new instance overwrites the static handle, so the last one built is the one other
        // code reaches.
        Instance = this;
        _uiLayer = UIManager.Layer.Second;
    }

    #region PureMVC

    /// <summary>
    /// 重载关注消息
    /// </summary>
    /// <returns></returns>
    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            "OPEN_DUP",
            "CLOSE_DUP",
            "UPDATE_ROLE_INFO"
        };
    }

    /// <summary>
    /// 接收到的消息处理
    /// </summary>
    /// <param name="notification"></param>
    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        switch (notification.Name)
        {
            case "OPEN_DUP":
                // A null body means tab 0; any other body must be a boxed int, or the unboxing
                // cast throws.
                currTab = (DupView.Tab)(notification.Body == null ? 0 : (int)notification.Body);
                HandleOpen();
                break;
            case "CLOSE_DUP":
                CloseView();
                break;
            case "UPDATE_ROLE_INFO":
                // A role update only refreshes the tower sub-view's left label, and only once the
                // view has been created.
                if (view != null)
                {
                    view.newPataDupView.UpdateLeftLab();
                }
                break;
        }
    }
    /// <summary>
    /// 处理开启UI
    /// </summary>
    private void HandleOpen()
    {
        switch (currTab)
        {
            case DupView.Tab.PataDup:
                // A missing entry becomes -1. Both 0 and negative values fall through to the
                // message box below.
                limitConfig = UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Floor)
                    ? UIDataManager.Instance.role.LimitDic[LimitIdEum.Floor] : -1;
                if (limitConfig > 0)//说明找到了
                {
                    // A value of exactly 1 also calls Cmds1.SetLimitOpen for this limit id before
                    // the view opens.
                    if (limitConfig == 1)
                    {
                        Cmds1.SetLimitOpen(LimitIdEum.Floor);
                    }
                    OpenView();
                }
                else
                {
                    UITool.ShowMsgBox(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.Floor).Discribe + "\nTips:完成任务能获得大量经验");
                }
                break;
            case DupView.Tab.TimeLimitDup:
                limitConfig = UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.LimitStage)
                    ? UIDataManager.Instance.role.LimitDic[LimitIdEum.LimitStage] : -1;
                if (limitConfig > 0)//说明找到了
                {
                    if (limitConfig == 1)
                    {
                        Cmds1.SetLimitOpen(LimitIdEum.LimitStage);
                        // The time-limited tab additionally hides entry 2 of the main scene's
                        // guide list.
                        MainSceneManager.Instance.newGuideList[2].SetActive(false);
                    }
                    OpenView();
                }
                else
                {
                    UITool.ShowMsgBox(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.LimitStage).Discribe + "\nTips:完成任务能获得大量经验");
                }
                break;
        }
        // Other tabs skip the unlock check, and HandleOpen opens nothing for them; they only
        // change the tab of a view that already exists.
        if (currTab != DupView.Tab.PataDup && currTab != DupView.Tab.TimeLimitDup && view != null)//，是否打开的切换到相应的页签，此时若副本界面本已打开，将不会再遍历打开逻辑
        {
            view.currTab = currTab;
            view.ShowTab(currTab);
        }
    }
    /// <summary>
    /// 逻辑类的初始化
    /// </summary>
    protected override void Init()
    {
        // 选取界面
        go = UITool.FindUIGameObject("Dup", UITool.PanelType.Center);
        // 需要赋初值
        baseView = view = new DupView(go);
        // 子类初始化
        base.Init();
    }

    /// <summary>
    /// 界面打开，需要给操作变量赋值
    /// </summary>
    protected override void Open()
    {
        // The tab chosen by the last OPEN_DUP is copied in before the base open runs.
        view.currTab = currTab;
        base.Open();
    }

    /// <summary>
    /// 界面打开时的事件关联
    /// </summary>
    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;
    }

    /// <summary>
    /// 按钮的点击响应
    /// </summary>
    /// <param name="btnName"></param>
    private void OnBtnClicked(string btnName)
    {
        // Only Btn_Close is handled; other button names are ignored.
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
        }
    }
    #endregion
}
