/*
 * Opens and manages the strong-enemy screen through PureMVC notifications. Opening first checks
 * the player's unlock state for this feature, then loads the enemy list from the server. The view
 * is built only when that list is non-empty. A detail notification switches an already built view
 * to one enemy's details. currTab is kept here and copied to the view on Open, and the close
 * button steps back from details to the list before closing.
 */
using System.Collections.Generic;

using PureMVC.Interfaces;

using UnityEngine;

public class BossMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "BossMediator";
    public static BossMediator Instance;
    BossView view;
    BossView.Tab currTab;

    public BossMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.Third;
    }

    /// <summary>
    /// Write-only; the value is dropped if the view has not been created yet.
    /// </summary>
    public bool refresh
    {
        set
        {
            if (view != null)
            {
                view.refresh = value;
            }
        }
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            "Open_Boss",
            "OPEN_BossDetail",
            "Close_Boss"
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "Open_Boss":
                // A missing entry counts as -1, so the feature is treated as locked.
                int limitState = UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.GoToEnemy) ? 
                    UIDataManager.Instance.role.LimitDic[LimitIdEum.GoToEnemy] : -1;
                if (limitState > 0)
                {
                    // Any positive state is allowed; state 1 also sends SetLimitOpen before the
                    // list is fetched.
                    if (limitState == 1)
                    {
                        Cmds1.SetLimitOpen(LimitIdEum.GoToEnemy, null, null);
                    }
                    currTab = BossView.Tab.BossList;
                    GetBossList();
                }
                else
                {
                    UITool.ShowMsgBox(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.GoToEnemy).Discribe+"\nTips:完成任务能获得大量经验");
                }
                break;
            case "OPEN_BossDetail":
                currTab = BossView.Tab.BossDetail;
                if (view != null)
                {
                    view.ShowTab(currTab);
                    // The body is cast with as, so a body of another type passes null to SetVO.
                    view.bossDetail.SetVO(notification.Body as StrongEnimyCreateConfig);
                }
                break;
            case "Close_Boss":
                CloseView();
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("Boss", UITool.PanelType.Center);
        view = new BossView(go);
        baseView = view;
        base.Init();
    }

    protected override void Open()
    {
        // Copies the tab chosen by the notification into the view before the base open runs.
        view.currTab = currTab;
        base.Open();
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
                // From the detail tab, the close button returns to the list instead of closing the
                // screen.
                if (currTab == BossView.Tab.BossList)
                {
                    Close();
                }
                else
                {
                    currTab = BossView.Tab.BossList;
                    view.ShowTab(currTab);
                }
                break;
        }
    }

    void GetBossList()
    {
        UITool.ShowLoading(true, true);
        Cmds1.GetEnemyList((list) =>
        {
            UITool.ShowLoading(false, true);

            // The list is stored in shared data for BossView to read, and OpenView runs only when
            // there is at least one enemy. Otherwise a message is shown and the SetHasNews entry
            // with id 18 is turned off.
            if (list != null && list.Count > 0)
            {
                UIDataManager.Instance.bossList = list;
                OpenView();
                view.ShowBossList(true);
            }
            else
            {
                UITool.ShowFloatMsg("尚未发现强敌");
                MainSceneManager.SetHasNews(18, false);
            }
        }, null);
    }
}
