/*
 * Connects the notice panel to PureMVC notifications: OPEN_NOTICE_VIEW opens it and
 * CLOSE_NOTICE_VIEW closes it. Init builds the NoticeView from the NewNotice object, and the
 * view's button names drive closing or paging left and right.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;


public class NoticeMediator : BaseMediator {

	public const string MEDIATOR_NAME = "NoticeMediator";
    public static NoticeMediator Instance;
    NoticeView view;
    bool IsFirst = true;
    public NoticeMediator() : base(MEDIATOR_NAME)
    {
        // Instance points at the most recently constructed mediator.
        Instance = this;
	    _uiLayer = UIManager.Layer.Second;
	}

	override public IList<string> ListNotificationInterests ()
	{
		return new List<string>() {
            "OPEN_NOTICE_VIEW",
            "CLOSE_NOTICE_VIEW",
        };
	}
	override public void HandleNotification(INotification notification) 
	{
		switch (notification.Name) 
        {
            case "OPEN_NOTICE_VIEW":
                OpenView();
                break;
            case "CLOSE_NOTICE_VIEW":
                CloseView();
                break;
		} 
	}
    protected override void Init()
    {
        go = UITool.FindUIGameObject("NewNotice", UITool.PanelType.Center);
        baseView = view = new NoticeView(go);
        base.Init();
    }
	protected override void AddEvent()
	{	
		view.onClickBtn = OnClickBtn;
	}
	void OnClickBtn(string btnName)
	{  
		switch(btnName)
        {
            case "Btn_Close":
                Close();
                break;
            case "LeftBtn":
                view.MoveLeft();
                break;
            case "RightBtn":
                view.MoveRight();
                break;
        }
		
	}

    /// <summary>
    /// Opens the view on the first call only. Later calls do nothing, since nothing here sets
    /// IsFirst back to true.
    /// </summary>
    public void FirstShow()
    {
        if (IsFirst)
        {
            OpenView();
            IsFirst = false;
        }
    }
}
