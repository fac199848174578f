/*
 * Shows a grid of bag cards, two per line, to pick from. Show(true) refills it from the bag.
 * Clicking a card closes the grid and sends UPDATE_NOTELING_VIEW with that card's data, and the
 * close button reports its name through onClickBtn.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

public class NoteLingItemView : BaseView {

    public StringDelegate onClickBtn;//按钮点击

	private List<HeroConfig> mData;
	
	public GameObject closeBtn;//关闭按钮
    public GameObject spriteBg;
	public ClipView clipView;
	
	public NoteLingItemView(GameObject go) : base(go) {

		mData = new List<HeroConfig>();
	}
	
    public List<HeroConfig> dataSource {
		// Rebuilds the grid only when a different list instance is assigned; assigning the same
		// list again does nothing.
		set {
			if (mData != value) {
				mData = value;
				clipView.ResetAllItem<HeroConfig>(mData);
			}
		}
	}

	protected override void InitStatic()
	{
		closeBtn = mTrans.Find("Sprite/Sprite_BG/Button_close").gameObject;//关闭按钮
		spriteBg = mTrans.Find("Sprite/Sprite_BG/spriteBg").gameObject;
		clipView = new ClipView(mTrans.Find("Sprite/Sprite_BG/ClipView").gameObject);
		clipView.createItem = CreateItem;
		clipView.Padding = new Vector2(5, 5);
		clipView.MaxPerLine = 2;		//每行个数
	}
	
	private BaseItem CreateItem(GameObject itemGO, object itemVO) { 
		// Grid cells start with their toggle off.
		return new CardGridItem(itemGO, itemVO) { toggleValue = false };
	}
	 
	protected override void AddEvent()
	{
		MouseClickEvent.Get(closeBtn).onClick = OnClickBtn;
		clipView.onClickItem = OnClickBagItem;
	}
	
	private void OnClickBtn(GameObject source)
	{
		if (onClickBtn != null) onClickBtn(source.name);
	}
	
	public override void Show(bool isShow)
	{
		base.Show(isShow);

		if (isShow == true)
		{
            // Keeps cards whose Leadership is below 900 and not equal to 2. FindAll returns a new
            // list, so every Show(true) passes the setter's check and rebuilds the grid.
            List<HeroConfig> heros = UIDataManager.Instance.Bag.FindAll(a => a.LvData.Leadership < 900 && a.LvData.Leadership != 2);
            dataSource = heros;
        }
	}

	private void OnClickBagItem(BaseItem source)
	{
		Show(false);

		Facade.Instance.SendNotification("UPDATE_NOTELING_VIEW", source.itemVO);//选择的伙伴升级的弹出框
	}
}
