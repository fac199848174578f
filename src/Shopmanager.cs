/*
 * Once a second while enabled, works out for each of four shops the time left until its next
 * restock at 7, 12 or 18 o'clock after its last restock, and writes it to that shop's label. When
 * that time has passed it sends the shop's update notification once, then waits until the
 * countdown is positive again before another can be sent. The current time is the device's UTC
 * shifted by the stored server-minus-local tick difference. The button handlers open confirmation
 * boxes whose answers go to the private callbacks.
 */
using UnityEngine;
using System;
using PureMVC.Patterns;
using System.Collections.Generic;

public class Shopmanager : MonoBehaviour {

	public UILabel Gold_ReflashLabel; 
	public UILabel Lilian_ReflashLabel; 
	public UILabel Win_ReflashLabel; 
	public UILabel Friend_Label; 
	
	private GameObject shopMain;//商店
	private GameObject cangBao;//藏宝阁
	int itemCost;
	int costKind;
	/// <summary>
	/// Restock hours of the day in ascending order, which the FindIndex lookups rely on.
	/// </summary>
	List<int> flashtimes = new List<int>(){7,12,18};
	/// <summary>
	/// One sent-notification flag per shop: 0 Gold label, 1 Win, 2 Lilian, 3 Friend.
	/// </summary>
	private List<bool> refresh=new List<bool>(){false,false,false,false};
	void Awake()
	{
		// Shops whose config is null are skipped below, so their labels stay empty.
		Gold_ReflashLabel.text = string.Empty;
		Lilian_ReflashLabel.text = string.Empty;
		Win_ReflashLabel.text = string.Empty;
		Friend_Label.text = string.Empty;
	}
	
	void OnEnable()
	{
		// The first call runs right away and then every second; OnDisable cancels it so
		// re-enabling does not stack a second repetition.
		InvokeRepeating("AutoFlashTime", 0, 1);
	}


	private void AutoFlashTime()
	{   
		// Adds serverTicks minus localTicks to the device's UTC ticks to get server-aligned time,
		// then converts to local time for comparison with restock hours.
		DateTime now =new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks+UIDataManager.Instance.serverTicks).ToLocalTime();
			
		if(UIDataManager.Instance.ShopItemListConfig!=null)
		{
			DateTime NextTime = new DateTime(UIDataManager.Instance.ShopItemListConfig.LastGetNewItemTime[ShopItemType.DiamondNum]);
			// next is the first restock hour later than the last restock's hour; from 18:00 on
			// it wraps to 7:00 of the next day.
			int next=Math.Max(flashtimes.FindIndex(h=>h>NextTime.Hour),0);
			// Last restock at 13:25: FindIndex finds 18 at index 2, (18 - 13 + 24) % 24 = 5, so
			// the next restock is 18:25; the minutes and seconds of the last restock are kept.
			NextTime =NextTime.AddHours((flashtimes[next]-NextTime.Hour+24)%24);
			TimeSpan span=NextTime-now;
			// Hours ignores whole days, and for a past time every part is negative, hence the
			// fixed text below.
			Gold_ReflashLabel.text = string.Format("{0:00}:{1:00}:{2:00}",span.Hours,span.Minutes,span.Seconds);
			if(span.Ticks<0)
			{  
				Gold_ReflashLabel.text="0:00:00";
				if(refresh[0]==false)
				{
					//发送更新通知
					Facade.Instance.SendNotification("UPDATE_NEWSHOP_Gold");
					refresh[0]=true;
				}
			}
			else
			{
				// Rearms the flag once a fresh restock time lies ahead again.
				refresh[0]=false;
			}
		}
		if(UIDataManager.Instance.WinShopItemListConfig!=null)
		{
			DateTime WinTime = new DateTime(UIDataManager.Instance.WinShopItemListConfig.LastGetNewItemTime[ShopItemType.WinNum]);
			int next=Math.Max(flashtimes.FindIndex(h=>h>WinTime.Hour),0);
			WinTime=WinTime.AddHours((flashtimes[next]-WinTime.Hour+24)%24);
			TimeSpan span=WinTime-now;
			Win_ReflashLabel.text = string.Format("{0:00}:{1:00}:{2:00}",span.Hours,span.Minutes,span.Seconds);
			if(span.Ticks<0)
			{
				Win_ReflashLabel.text="0:00:00";
				if(refresh[1]==false)
				{
					//发送更新通知
					Facade.Instance.SendNotification("UPDATE_NEWSHOP_Win");
					refresh[1]=true;
				}
			}
			else
			{
				refresh[1]=false;
			}
		}
         if(UIDataManager.Instance.LilianShopItemListConfig!=null)
		{
			DateTime LilianTime =new DateTime(UIDataManager.Instance.LilianShopItemListConfig.LastGetNewItemTime[ShopItemType.LilianNum]);
			int next=Math.Max(flashtimes.FindIndex(h=>h>LilianTime.Hour),0);
			LilianTime =LilianTime.AddHours((flashtimes[next]-LilianTime.Hour+24)%24);
			TimeSpan span=LilianTime-now;
			Lilian_ReflashLabel.text = string.Format("{0:00}:{1:00}:{2:00}",span.Hours,span.Minutes,span.Seconds);
			if(span.Ticks<0)
			{
				Lilian_ReflashLabel.text="0:00:00";
				if(refresh[2]==false)
				{
					//发送更新通知
					Facade.Instance.SendNotification("UPDATE_NEWSHOP_LiLian");
					refresh[2]=true;
				}
			}
			else
			{
				refresh[2]=false;
			}
		}
		    if(UIDataManager.Instance.FriendShopItemListConfig!=null)
		{
			DateTime FriendTime = new DateTime(UIDataManager.Instance.FriendShopItemListConfig.LastGetNewItemTime[ShopItemType.PointNum]);
			int next=Math.Max(flashtimes.FindIndex(h=>h>FriendTime.Hour),0);
			FriendTime=FriendTime.AddHours((flashtimes[next]-FriendTime.Hour+24)%24);
			TimeSpan span=FriendTime-now;
			Friend_Label.text = string.Format("{0:00}:{1:00}:{2:00}",span.Hours,span.Minutes,span.Seconds);
			if(span.Ticks<0)
			{
				Friend_Label.text="0:00:00";
				if(refresh[3]==false)
				{
					//发送更新通知
					Facade.Instance.SendNotification("UPDATE_NEWSHOP_Friend");
					refresh[3]=true;
				}
			}
			else
			{
				refresh[3]=false;
			}
		}
	}
	
	void OnDisable()
	{
		CancelInvoke("AutoFlashTime");
	}


	/// <summary>
	/// Called by MsgBox with the user's choice; only a confirm asks for the role info update.
	/// </summary>
	void Buyitem(bool result)
	{
		if(result == true)
		{
			//假设购买道具成功
			//取到数据库中更新的服务器的数据
			Facade.Instance.SendNotification("UPDATE_ROLE_INFO");
			
		}
	}
	void Flashitem(bool result)
	{
		if(result == true){Debug.Log("刷新！");//显示刷新信息
		}
	}
	void Buytobuy_Vip5(bool result)
	{
		if(result == true){ Debug.Log("判断是否vip5，vip5可以购买专柜，购买专柜后显示vip5组，保存至服务器上");}
	}
	void Buytobuy_Vip8(bool result)
	{
		if(result == true){Debug.Log("判断是否vip8，vip8可以购买专柜，购买专柜后显示vip8组，保存至服务器上");}
	}

	public void FlashBtn()
	{
			MsgBox.Instance.Show(new BoolDelegate(Flashitem), "刷新", "刷新需要100元宝，是否刷新？", "刷新", "关闭",true);
	}
	public void BuyitemBtn()
	{
		MsgBox.Instance.Show(new BoolDelegate(Buyitem), "购买道具", "是否确定购买？", "购买", "关闭",true);
	}
	public void BuytobuyBtn1()
	{
		MsgBox.Instance.Show(new BoolDelegate(Buytobuy_Vip5), "购买VIP5专柜", "是否确定购买？", "购买", "关闭",true);
	}
	
	public void BuytobuyBtn2()
	{
		MsgBox.Instance.Show(new BoolDelegate(Buytobuy_Vip8), "购买VIP8专柜", "是否确定购买？", "购买", "关闭",true);
	}

	public void SetItemCost(int cost,int kind)
	{
		itemCost = cost;
		costKind = kind;
	}
}
