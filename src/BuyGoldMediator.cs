using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// 购买金币: opens the gold purchase panel (BuyGoldView) and redraws it after each purchase.
/// </summary>
public class BuyGoldMediator : BaseMediator
{
	public const string MEDIATOR_NAME = "BuyGoldMediator";
	public static BuyGoldMediator Instance;
	private BuyGoldView view;

	public BuyGoldMediator() : base(MEDIATOR_NAME)
	{
		Instance = this;
		_uiLayer = UIManager.Layer.Second;
	}

	public override IList<string> ListNotificationInterests()
	{
		return new List<string>()
		{
			"OPEN_BUYGOLD_VIEW", "UPDATE_BUYGOLD_VIEW"
		};
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
		case "OPEN_BUYGOLD_VIEW":
			OpenView();
			// Refreshes the counts on every open, since Init only runs on the first build.
			view.setinfo();
			break;
		case "UPDATE_BUYGOLD_VIEW":
			if (view != null && isOpen)
				view.setinfo();
			break;
		}
	}

	protected override void Init()
	{
		go = UITool.FindUIGameObject("BuyGold", UITool.PanelType.Center);
		baseView = view = new BuyGoldView(go);
		base.Init();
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
