/*
 * Fills one shop entry's cost display: Start finds the direct children named Cost_num,
 * Item_buy_btn, Item_selloff_btn and Cost, hides the sell-off button and writes a single price
 * with its icon. ItemCost has to be called before Start to affect the display, as SetCost runs
 * only there.
 */
using UnityEngine;

public class Shop_Item : MonoBehaviour 
{
	public int Cost_Gold;
	public int Cost_Tong;
	public int Cost_Lilian;
	public int Cost_Win;
	private int Pic_ID;
	GameObject Selloff_Btn;
	GameObject BuyItem_Btn;
	UILabel Cost_num;
	UISprite Cost_pic;

	void Start () {
		foreach (Transform child in gameObject.transform)
		{
			if(child.gameObject.name == "Cost_num"){Cost_num = child.gameObject.GetComponent<UILabel>();}
			else if(child.gameObject.name == "Item_buy_btn"){BuyItem_Btn = child.gameObject;}
			else if (child.gameObject.name == "Item_selloff_btn"){Selloff_Btn = child.gameObject;}
			else if(child.gameObject.name == "Cost"){Cost_pic = child.gameObject.GetComponent<UISprite>();}
		}
		if(Selloff_Btn != null)
		{
			Selloff_Btn.SetActive(false);
		}
		SetCost();
	}
	public void ItemCost(int a,int b,int c,int d)
	{
		// The first argument sets Cost_Tong and the second Cost_Gold, unlike the declaration
		// order.
		Cost_Tong = a;
		Cost_Gold = b;
		Cost_Lilian = c;
		Cost_Win = d;
	}
	public void ItemID(int a)
	{
		Pic_ID = a;
	}
	void SetCost()
	{

		// Each nonzero cost overwrites the one before, so the last wins: Tong 50 with Gold 10
		// shows "gold" and 10; with all costs zero the label and sprite stay as they were.
		if (Cost_Tong != 0)
		{
			Debug.Log(1);
			Cost_pic.spriteName = "coin";
			Cost_num.text = Cost_Tong.ToString();
		}
		if (Cost_Gold != 0)
		{
			Debug.Log(2);
			Cost_pic.spriteName = "gold";
			Cost_num.text = Cost_Gold.ToString();
		}
		if (Cost_Lilian != 0)
		{
			Debug.Log(3);
			Cost_pic.spriteName = "lilian";
			Cost_num.text = Cost_Lilian.ToString();
		}
		if (Cost_Win != 0)
		{
			Debug.Log(4);
			Cost_pic.spriteName = "yingxiongziliao_gongji";
			Cost_num.text = Cost_Win.ToString();
		}
	}
	public void Buyitem()
	{

	}
	void BuyItemOK()
	{
		// Swaps the buy button for the sell-off button.
		Selloff_Btn.SetActive(true); 
		if(BuyItem_Btn != null)
		{
			BuyItem_Btn.SetActive(false);
		}
	}
	void BuyItemFiled()
	{
	}
}
