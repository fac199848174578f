/*
 * Runs the panel that buys fatigue with gold, and reacts to the OPEN_BUYTILI_VIEW and
 * CLOSE_BUYTILI_VIEW notifications. Init finds the "BuyTili" UI object, creates BuyTliPanel and
 * fills it. The panel passes button names back through onClickBtn. BuyFatigue checks the remaining
 * purchases and gold, then sends BuyShopItem with the selected chapter and stage. On success it
 * merges the reward and refreshes the panel's counts, which are computed as the maximum minus the
 * remaining purchases from RoleInfo.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class BuyTiliMediator : BaseMediator
{
	public const string MEDIATOR_NAME = "BuyTiliMediator";
	/// <summary>
	/// Set in the constructor, so it refers to the most recently constructed mediator.
	/// </summary>
	public static BuyTiliMediator Instance;
	private BuyTliPanel view;
	/// <summary>
	/// Set to true in Init and not reset here, so Init shows the loading indicator only on its
	/// first run.
	/// </summary>
	private bool isLoading = false;
	private List<VIPConfig> getAllVipList;






	
	public BuyTiliMediator() : base(MEDIATOR_NAME)
	{
		Instance = this;
		_uiLayer = UIManager.Layer.Second;
	}

	
	public override IList<string> ListNotificationInterests()
	{
		return new List<string>()
		{
			"OPEN_BUYTILI_VIEW", "CLOSE_BUYTILI_VIEW"
		};
	}
	
	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
			
			
		case "OPEN_BUYTILI_VIEW":
			OpenView();

			// setVO runs only when the panel exists; afterwards the loading indicator shown by
			// Init is hidden.
			if (view != null) {
				view.setVO();
			} 
			UITool.ShowLoading(false,true,string.Empty);
			break;
			
		case "CLOSE_BUYTILI_VIEW":
			CloseView();
			break;
		
			
			
		}
	}
	
	protected override void Init()
	{
		go = UITool.FindUIGameObject("BuyTili", UITool.PanelType.Center);
		baseView = view = new BuyTliPanel(go);

		base.Init();

		view.setVO ();
		if (isLoading)
			return;
		isLoading = true;
		UITool.ShowLoading(isLoading, true,string.Empty);

	}
	
	protected override void AddEvent()
	{

		view.onClickBtn = OnClickBtn;
	}
	
	void OnClickBtn(string btnName)
	{
		switch (btnName)
		{
			
		// The cases are the panel's button GameObject names, forwarded by
		// BuyTliPanel.OnBtnClicked.
		case "Button_close":
			
			Close();
			
			break;
		case "Button_buy":
			//调用购买体力方法
			BuyFatigue ();


			break;
			
		}
	}

	/// <summary>
	/// 购买体力处理
	/// </summary>
	void BuyFatigue()
	{
		ShopConfig bagGridProp = DataReader.GetShopConfig (BuyShopItemType.BuyFatigue.ToString());
		
		// The request carries the shop item's _id together with the currently selected chapter and
		// section.
		BuyData buy = new BuyData{BuyShopItemType = bagGridProp._id, chapter = UIDataManager.Instance.chapterSelected, 
			stage = UIDataManager.Instance.sectionSelected};



		int leftBuyFatigueNum = UIDataManager.Instance.role.RoleInfo.LeftBuyFatigueNum;
		int maxBuyFatigueNum = UIDataManager.Instance.role.RoleInfo.MaxBuyFatigueNum;

		// For example, a maximum of 10 and 3 remaining means 7 bought today.
		int currBuyFatigueNum = maxBuyFatigueNum - leftBuyFatigueNum;


		// The purchase-count check runs only when no purchases remain.
		if (leftBuyFatigueNum <=0 && UITool.CheckFrequencyLack(currBuyFatigueNum,maxBuyFatigueNum, "亲，购买次数不足，提高VIP等级，可获得更多购买次数！")) {
			
			return;
		}

		//判断购买元宝
		if (UITool.CheckGoldLack(bagGridProp.currPrice,"额，元宝有点不足，要不小充来一发")) {
			return;
		}

		
		

		Cmds1.BuyShopItem(buy, (RewardConfig param) =>
		                  {
			
			// The message appends the shop item's effect and effectValue after the success text.
			UITool.ShowFloatMsg("购买成功, "+bagGridProp.effect + "+" + bagGridProp.effectValue, 2f);
			
			UIDataManager.Instance.AddRewardData(param, false, true);

			UITool.ShowLoading(false, true,string.Empty);
			// Redraws the counts after AddRewardData has updated RoleInfo.
			view.setVO();
		}, null);
	}
	
}
public class BuyTliPanel : BasePanel
{
	
	public StringDelegate onClickBtn;

	public GameObject  closeBtn,buyBtn;

	UILabel label_Num,label_tili,Label_gold;
	
	public BuyTliPanel(GameObject go) : base(go)
	{
		
	}
	
	protected override void InitStatic()
	{
		
		closeBtn = mTrans.Find("Button_close").gameObject;
		buyBtn = mTrans.Find ("Button_buy").gameObject;
		label_Num = mTrans.Find ("Label_Num").GetComponent<UILabel> ();
		Label_gold = mTrans.Find ("Label_gold").GetComponent<UILabel> ();
		label_tili = mTrans.Find ("Label_tili").GetComponent<UILabel> ();
		
	}
	
	protected override void AddEvent()
	{
		
		MouseClickEvent.Get(closeBtn, 1f).onClick = OnBtnClicked;
		MouseClickEvent.Get (buyBtn, 1f).onClick = OnBtnClicked;
	}
	

	void OnBtnClicked(GameObject source)
	{
		if (onClickBtn != null)
		{
			onClickBtn.Invoke(source.name);
		}
	}

	/// <summary>
	/// Shows purchases made out of the maximum, for example "7/10", along with the item's price and
	/// effectValue.
	/// </summary>
	public void setVO()
	{
		int leftBuyFatigueNum = UIDataManager.Instance.role.RoleInfo.LeftBuyFatigueNum;
		int maxBuyFatigueNum = UIDataManager.Instance.role.RoleInfo.MaxBuyFatigueNum;
		int currBuyFatigueNum = maxBuyFatigueNum - leftBuyFatigueNum;
		ShopConfig  bb =DataReader.GetShopConfig (BuyShopItemType.BuyFatigue.ToString ());
		label_Num.text = "(今日购买次数:"+currBuyFatigueNum+"/"+maxBuyFatigueNum+")";
		Label_gold.text = bb.currPrice.ToString ();
		label_tili.text = bb.effectValue.ToString ();
	}
}
