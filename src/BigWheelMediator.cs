/*
 * Connects the big-wheel panel to PureMVC notifications. An open notification shows the panel and
 * then hides the loading indicator. A close notification closes it, and the panel's close button
 * reports back here by name. Init finds the scene object, wraps it in the panel, and turns the
 * loading indicator on only the first time, tracked by isLoading.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// 大转盘
/// </summary>
public class BigWheelMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "BigWheelMediator";
    public static BigWheelMediator Instance;
    BigWheelPanel view;

    /// <summary>
    /// Set on the first Init and never cleared, so later Init calls skip showing the loading
    /// indicator.
    /// </summary>
    bool isLoading = false;

    public BigWheelMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.Third;
    }
    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            "OPEN_BIGWHEEL_VIEW",
            "CLOSE_BIGWHEEL_VIEW",
            "UPDATA_BIGWHEEL_VIEW"
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "OPEN_BIGWHEEL_VIEW":
                OpenView();
                UITool.ShowLoading(false, true);
                break;
            case "CLOSE_BIGWHEEL_VIEW":
                CloseView();
                break;
            case "UPDATA_BIGWHEEL_VIEW":
                if (view != null)
                {
                    
                }
                break;
            
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("BigWheel", UITool.PanelType.Center);
        // Both fields refer to the same panel: baseView for the base mediator, view for this
        // class's typed access.
        baseView = view = new BigWheelPanel(go);
        base.Init();
        if (isLoading)
		{
			return;
		}
		
		isLoading = true;
        UITool.ShowLoading(isLoading, true);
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
        }
    }
}
