/*
 * Mediator for the equipment detail panel on the third UI layer. The open notification carries an
 * EquipmentConfig body, which goes to the view after OpenView. Any button click from the view
 * closes the panel.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class EquipMediator : BaseMediator
{
	public const string MEDIATOR_NAME = "EquipMediator";
	public static EquipMediator Instance;
	EquipView view;
	EquipmentConfig vo;

	public EquipMediator():base(MEDIATOR_NAME)
	{
		Instance = this;
		this._uiLayer = UIManager.Layer.Third;
	}
	public override IList<string> ListNotificationInterests()
	{
		return new List<string>()
		{
			MsgConst.OPEN_EquipDetail,
			MsgConst.CLOSE_EquipDetail,
		};
	}

	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
		case MsgConst.OPEN_EquipDetail:
			// A body that is not an EquipmentConfig becomes null, and the view's SetVO ignores
			// null.
			this.vo = notification.Body as EquipmentConfig;
			this.OpenView();
			this.view.SetVO(this.vo);
			break;
		case MsgConst.CLOSE_EquipDetail:
			this.CloseView();
			break;
		}
	}

	protected override void Init()
	{
		go = UITool.FindUIGameObject("Equip", UITool.PanelType.Center);
		baseView = view = new EquipView(go);
		base.Init();
	}

	protected override void AddEvent()
	{
		view.onClickBtn = this.OnClickBtn;
	}

	void OnClickBtn(string btnName)
	{
		Close();
	}
}
