/*
 * Opens and closes the god-beast panel in response to PureMVC notifications. On open it picks the
 * tab from the notification body, Detail when there is none, and passes it to the view at once or,
 * when the view is built later, in Init. The view's close button is routed through OnClickBtn to
 * Close.
 */
using UnityEngine;
using PureMVC.Interfaces;
using System.Collections;
using System.Collections.Generic;

public class GodAnimalMediator : BaseMediator
{
    new public const string MEDIATOR_NAME = "GodAnimalMediator";

    /// <summary>
    /// Set by the constructor, so it points to the most recently built instance.
    /// </summary>
    public static GodAnimalMediator Instance;

    GodAnimalView view;
    GodAnimalView.Tab currTab;
    bool isLoading=false;
    public GodAnimalMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.Second;
    }
    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
            {
                "OPEN_GODANIMAL_VIEW",
                "CLOSE_GODANIMAL_VIEW",
            };
    }
	
	public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        switch (notification.Name)
        {
            case "OPEN_GODANIMAL_VIEW":
                // A null body means Detail; any other body must be a boxed Tab or int.
                currTab = notification.Body == null ? GodAnimalView.Tab.Detail : (GodAnimalView.Tab)(int)notification.Body;	
                // The view is built lazily, so Init copies currTab when this is the first open.
                if (view != null)
                    view.currTab = currTab;
                OpenView();
                break;
            case "CLOSE_GODANIMAL_VIEW":
                CloseView();
                break;
        }
    }
    protected override void Init()
    {
        go = UITool.FindUIGameObject("GodAnimal", UITool.PanelType.Center);
        baseView = view = new GodAnimalView(go);
        view.currTab = currTab;
		// Set before base.Init so the panel is not recorded as the previous screen.
		recordLast=false;
        base.Init();
    }


    void Getdata()
    {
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
