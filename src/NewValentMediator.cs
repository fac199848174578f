/*
 * Opens the talent panel when asked, but only if the role's talent limit allows it. Otherwise it
 * shows the limit's description as a message box. On OPEN_NEWVALENT it reads the role's limit
 * table; a value of 1 first sends an activation request and then opens the view. UPDATE_ROLE_INFO
 * redraws the panel once it has been built. Button clicks from the panel either close it or ask
 * the duplicate screen to open on its PataDup tab.
 */
using System.Security.Cryptography;
using System.Collections;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class NewValentMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "NewValentMediator";
    public static NewValentMediator Instance;
    private NewValentPanel view;
    bool isLoading;
    int limitConfig;

    public NewValentMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.Second;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            GameNotify.OPEN_NEWVALENT,
            GameNotify.UPDATE_ROLE_INFO,
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case GameNotify.OPEN_NEWVALENT:
                // A missing Talent entry becomes -1, so it falls to the message box just like a
                // stored 0. For example, no key gives -1, which is not above 0, so the box shows.
                limitConfig = UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Talent)
                    ? UIDataManager.Instance.role.LimitDic[LimitIdEum.Talent] : -1;
                if (limitConfig > 0)
                {
                    // Only the value 1 sends the activation request. Any larger positive value
                    // opens the view directly.
                    if (limitConfig == 1)//未激活开启条件                    
                    {
                        Cmds1.SetLimitOpen(LimitIdEum.Talent, null); //增加激活
                    }
                    OpenView();                    
                }
                else {
                    UITool.ShowMsgBox(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.Talent).Discribe + "\nTips:完成任务能获得大量经验");
                }
                break;
            case GameNotify.UPDATE_ROLE_INFO:
                // The view is null until Init has run, so a role update before the first open is
                // ignored.
                if (view != null)
                {
                    view.showInfo();
                }
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("NewValent", UITool.PanelType.Center);
        // The same panel is stored as both baseView and view, so base code and this class drive
        // one object.
        baseView = view = new NewValentPanel(go);
        view.Variable = 1;
        view.showInfo();
        base.Init();
        UITool.ShowLoading(isLoading);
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
            case "getThePath":
                Facade.Instance.SendNotification(GameNotify.OPEN_DUP, DupView.Tab.PataDup);                
                break;
        }
    }
}
