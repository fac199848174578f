/*
 * Runs the panel that trades gold for coins and keeps a scrolling log of each purchase.
 * BuyGoldItem wraps one log line cloned from a hidden template. setinfo reads today's purchase
 * count and derives the base coin amount from the shop config, and buyGold depends on both.
 * buyGold checks the purchase limit and gold, sends BuyShopItem, and on success adds a line
 * positioned by Index and scrolls the clipped panel. It then divides the coin gain by the base
 * amount to choose a crit display of x2, x5 or x10. Show(true) destroys earlier lines and resets
 * Index.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using System;
public class BuyGoldItem : BaseView
{
	
	public UILabel lab1;
	public UILabel lab2;
	/// <summary>
	/// Activates the clone, because the template it is copied from is hidden in
	/// BuyGoldView.InitStatic.
	/// </summary>
	public BuyGoldItem(GameObject go) : base(go)
	{
		go.SetActive (true);
	}
	
	protected override void InitStatic()
	{
		lab1 = mTrans.Find ("Label_Gold1").GetComponent<UILabel>();
		lab2 = mTrans.Find ("Label_Gold3").GetComponent<UILabel>();
	}
	
}


public class BuyGoldView : BasePanel
{
	/// <summary>
	/// Receives the name of the close button's GameObject.
	/// </summary>
	public StringDelegate onClickBtn;
	
	public GameObject closeBtn,btn;
	public UILabel availableCoins,currentLab,fornowLab;
	
	
	public ShopConfig bagGridProp;
	public UISprite critSprite;

	/// <summary>
	/// One line per successful purchase during this opening; cleared on Show(true).
	/// </summary>
	private List<BuyGoldItem> itemList = new List<BuyGoldItem> ();

	private BuyGoldItem item;
	public GameObject  itemSprite,light;


	/// <summary>
	/// The base coin amount as text, cut from GitSt in setinfo and parsed as an int in the buy
	/// callback.
	/// </summary>
	public string value;


	/// <summary>
	/// Coins gained by the last purchase: the balance after it minus the balance before it.
	/// </summary>
	public int jingbi;

	/// <summary>
	/// Crit multiplier, derived as jingbi divided by the base amount.
	/// </summary>
	public int iNum;




	

	public GameObject tab;

	private bool isLoading = false;

	UIScrollBar  scrollBar;
	GameObject   panel;
	UIPanel  uipanel;

	BuyTimesRecord    currentTime;

	/// <summary>
	/// Number of lines added since the last Show(true); it drives each line's position and the
	/// scroll offset.
	/// </summary>
	int  Index;

	
	public BuyGoldView(GameObject go) : base(go)
	{

	}
	
	protected override void InitStatic()
	{
		closeBtn = mTrans.Find("Btn_Close").gameObject;
		btn = mTrans.Find("Sprite/Button").gameObject;
		availableCoins = mTrans.Find ("Sprite/availableCoins").GetComponent<UILabel>();
		currentLab = mTrans.Find ("Sprite/Label_Current").GetComponent<UILabel>();
		fornowLab = mTrans.Find ("Sprite/Label_Fornow").GetComponent<UILabel>();
		critSprite = mTrans.Find ("Sprite/Crit").GetComponent<UISprite>();
		light = mTrans.Find ("Sprite/Light").gameObject;
		itemSprite = mTrans.Find ("Sprite/Sprite/Item").gameObject;
		// The template stays hidden, and BuyGoldItem activates each clone.
		itemSprite.SetActive (false);
		tab = mTrans.Find ("Sprite/Sprite/Panel/ItemRoot").gameObject;
		critSprite.alpha = 0f;
		NGUITools.SetActive (light, false);
		bagGridProp = DataReader.GetShopConfig (BuyShopItemType.BuyCoin.ToString ());

		scrollBar=mTrans.Find ("Sprite/Sprite/ScrollBar").GetComponent<UIScrollBar>();
		panel =  mTrans.Find ("Sprite/Sprite/Panel").gameObject;
		uipanel= mTrans.Find ("Sprite/Sprite/Panel").GetComponent<UIPanel>();
		
	}
	
	protected override void AddEvent()
	{
		MouseClickEvent.Get(closeBtn, 1f).onClick = OnBtnClicked;
		MouseClickEvent.Get(btn, 1f).onClick = OnClickBtn;
		
	}
	void OnBtnClicked(GameObject source)
	{
		if (onClickBtn != null)
		{
			onClickBtn.Invoke(source.name);
		}
	}
	
	
	void OnClickBtn(GameObject source)
	{
		switch (source.name)
		{
		case "Button":
			
			
			// The shop config's _id is sent as the BuyShopItemType string.
			buyGold(bagGridProp._id.ToString());
			break;
			
			
			
		}
	}

	public override void Show (bool isShow)
	{

		base.Show (isShow);

		if (isShow) {
			// Destroys the lines from the previous opening so the log starts empty.
			foreach(var tttp in itemList) 
			{
				GameObject.Destroy(tttp.cachedGO);
			}
			itemList.Clear();
			Index =0;
		}

	}

	public void setinfo()
	{
		// Indexing throws KeyNotFoundException if the role has no BuyCoin record.
		currentTime= UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.BuyCoin];
		availableCoins.text = "(今日已购[82e855]"+ currentTime.CurrentTime+"[-][82e855]/"+ currentTime.MaxTime+"[-])";
		currentLab.text = bagGridProp.currPrice.ToString();
		// Drops the first three characters and the last one. For example, "abc1000d" leaves
		// "1000", and int.Parse later needs the remainder to be a number.
		value = bagGridProp.GitSt.Remove(0,3);
		value = value.Remove(value.Length-1, 1);

		fornowLab.text = value;
	}
	
	public void buyGold(string lad)
	{
		// The balance before the purchase, kept to measure the gain in the callback.
		int cion = UIDataManager.Instance.role.RoleInfo.Coin;
		StatisticsManager.Instance.remain_Coin = UIDataManager.Instance.role.RoleInfo.Coin;
		StatisticsManager.Instance.CoinType = 9;
		
		BuyData buy = new BuyData{BuyShopItemType = lad};
		//判断购买次数
		if (UITool.CheckFrequencyLack(currentTime.CurrentTime,currentTime.MaxTime, "亲，购买次数不足，提高VIP等级，可获得更多购买次数！")) {
			return;
		}
		
		//判断元宝数量
		if (UITool.CheckGoldLack(bagGridProp.currPrice,"额，元宝有点不足，要不小充来一发？")) {
			return;
		}
		
		
		UITool.ShowLoading(true, true,string.Empty);
		
		Cmds1.BuyShopItem(buy, (RewardConfig param) =>
		{
			UITool.ShowLoading(false, true,string.Empty);
			UITool.ShowFloatMsg("购买成功", 2f);
			
			
			
			// Clones the hidden template; the BuyGoldItem constructor activates it.
			item = new BuyGoldItem (GameObject.Instantiate (itemSprite) as GameObject);
			
			
			
			
			itemList.Add (item);
			
			UITool.AddChild(item.cachedGO,tab);
			
			
			// Each purchase moves the line up by 50 and the panel by -54 and adds 55 to the clip
			// offset. At Index 0 the line is at y -20, the panel at 6 and the offset at -15; at
			// Index 2 they are 80, -102 and 95.
			item.cachedGO.transform.localPosition = new Vector3(270,50*Index-20,0);
			
			panel.transform.localPosition = new Vector3(-22,-54*Index+6.0f,0);
			uipanel.clipOffset = new Vector2(0,55*Index-15.0f);
			
			
			item.lab1.text = bagGridProp.currPrice.ToString()+"获得";
			// For example, a base amount of 1000 and a gain of 5000 give iNum 5 and the x5
			// display. Any multiplier other than 1, 2, 5 or 10 leaves lab2 and the crit sprite
			// untouched.
			jingbi =param.roleInfo.Coin - cion;
			iNum = jingbi / int.Parse(value);
			if (iNum == 2)
			{
				item.lab2.text = jingbi.ToString ()+"  [ff0000]暴击X2[-]";
				critSprite.spriteName = "暴击X2";
				critSprite.alpha = 1f;
				NGUITools.SetActive (light, true);
				
				
				
			}
			else if (iNum == 5)
			{
				item.lab2.text = jingbi.ToString ()+"  [ff00ff]暴击X5[-]";
				critSprite.spriteName = "暴击X5";
				critSprite.alpha = 1f;
				NGUITools.SetActive (light, true);
				
				
			}
			else if (iNum == 10)
			{
				item.lab2.text = jingbi.ToString ()+"  [99cc33]暴击X10[-]";
				critSprite.spriteName = "暴击X10";
				critSprite.alpha = 1f;
				NGUITools.SetActive (light, true);
				
				
			}
			else if (iNum == 1)
			{
				item.lab2.text = jingbi.ToString ();
				
				critSprite.alpha = 0f;
				NGUITools.SetActive (light, false);
				
			}
			// Index advances only after a successful purchase.
			Index ++;
			
			StatisticsManager.Instance.LogUserCoin();
			// The reward is merged into local data before the refresh notification is sent.
			UIDataManager.Instance.AddRewardData(param, false, true);
			Facade.Instance.SendNotification("UPDATE_BUYGOLD_VIEW");
			
		}, null);
		
		
		
		
	}
	
}
