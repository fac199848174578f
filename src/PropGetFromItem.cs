/*
 * List row for one way of obtaining an item. It shows the source's name and location. Clicking its
 * confirm control jumps to that source, either by sending a shop or store notification or by
 * opening the level map at the stored chapter and stage.
 */
using System;
using UnityEngine;

public class PropGetFromItem : BaseItem
{
	public PropGetFromVO vo;
	UILabel nameLabel;
	UILabel locationLabel;
	GameObject confirmBtn;

	public PropGetFromItem(GameObject go, object itemVO) : base(go, itemVO)
	{}

	protected override void InitStatic()
	{
		base.InitStatic();
		Transform tTrans = mTrans.Find("Label_Name");
		if (tTrans != null)
		{
			nameLabel = tTrans.GetComponent<UILabel>();
		}
		tTrans = mTrans.Find("Label_Location");
		if (tTrans != null)
		{
			locationLabel = tTrans.GetComponent<UILabel>();
		}
		tTrans = mTrans.Find("Btn_Confirm");
		if (tTrans != null)
		{
			confirmBtn = tTrans.gameObject;
		}
		else
		{
			// Without a Btn_Confirm child, the whole row acts as the button.
			confirmBtn = cachedGO;
		}
	}

	protected override void AddEvent()
	{
		if (confirmBtn != null)
		{
			MouseClickEvent.Get(confirmBtn).onClick = this.OnConfirmBtnClicked;
		}
	}
	void OnConfirmBtnClicked(GameObject source)
	{
		GetTo();
	}
	void GetTo()
	{
		switch (this.vo.type)
		{
		case PropGetFromVO.Type.GoldShop:
			Facade.Instance.SendNotification(MsgConst.OPEN_NEWSHOP, NewShopView.Tab.GoldShop);
			break;
		case PropGetFromVO.Type.LiLianShop:
			Facade.Instance.SendNotification(MsgConst.OPEN_NEWSHOP, NewShopView.Tab.LilianShop);
			break;
		case PropGetFromVO.Type.Extraction:
			Facade.Instance.SendNotification(MsgConst.OPEN_STORE);
			break;
		case PropGetFromVO.Type.Level:
			UITool.ToLevelMap(vo.chapter, vo.stage);
			break;
		}
	}
	protected override void UpdateItemVO(object itemVO)
	{
		// A value that is not a PropGetFromVO leaves vo null, and Update then leaves the labels
		// unchanged.
		vo = itemVO as PropGetFromVO;
		base.UpdateItemVO(itemVO);
	}
	public override void Update()
	{
		if (vo != null)
		{
			locationLabel.text = vo.location;
			nameLabel.text = vo.name;
		}
	}
}
