/*
 * Popup for one daily sign-in reward. LoginAwardView calls Show(LoginAwardItem) with the clicked
 * grid item; Show copies that item's icon and picks the button state and tips from the reward
 * record, keyed by the item's parsed id. The sign-in button claims the reward from the server. On
 * success it marks the record Rewarded and updates the same grid item's tick, icon tint and buff,
 * so the grid matches without a reload. Clicking the mask closes the popup, and clicking the icon
 * opens a card detail.
 */
using UnityEngine;
using System;

public class LoginAwardDetialView : BaseView
{
	/// <summary>
	/// Set by Show(LoginAwardItem) and read by the click handlers, so those handlers rely on Show
	/// having run first.
	/// </summary>
	private LoginAwardItem currAwardItem;

    private GameObject btnSignIn;

    private GameObject maskSprite;

    private GameObject iconGO;

	private UISprite iconSprite;

	private UILabel labelName;

	private UILabel labelNum;

	private UILabel labelTips1;

	private UILabel labelTips2;

	private RoleInfo roleInfo;

	private VIPConfig vipConfig;

	public LoginAwardDetialView(GameObject go) : base(go)
	{
	}

    protected override  void InitStatic ()
	{
        labelName = mTrans.Find("Label_Name").GetComponent<UILabel>();
        labelNum = mTrans.Find("Label_Num").GetComponent<UILabel>();
        labelTips1 = mTrans.Find("Label_Tips1").GetComponent<UILabel>();
        labelTips2 = mTrans.Find("Label_Tips2").GetComponent<UILabel>();
        maskSprite = mTrans.Find("Sprite_Mask").gameObject;
        btnSignIn = mTrans.Find("Btn_SignIn").gameObject;
        iconGO = mTrans.Find("Grid").gameObject;
        iconSprite = mTrans.Find("Grid/Icon").GetComponent<UISprite>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(maskSprite).onClick = OnMaskSpriteClicked;
        MouseClickEvent.Get(btnSignIn).onClick = OnBtnSignInClicked;
        MouseClickEvent.Get(iconGO).onClick = OnIconClicked;
    }

    private void OnIconClicked(GameObject source)
    {
        // Only fragment and hero rewards open a detail view; clicks on other reward types do
        // nothing.
        if (currAwardItem.rewardGrid.rewardType == RewardGrid.Type.Fragment)
        {
            UITool.ShowCardDetail(currAwardItem.fragmentConfig, global::CardDetailView.Tab.BagDebris);
        }
        else if (currAwardItem.rewardGrid.rewardType == RewardGrid.Type.Hero)
        {
            UITool.ShowCardDetail(currAwardItem.heroConfig, CardAttributelView.Tab.Atlas);
        }
    }

    private void OnMaskSpriteClicked(GameObject source)
    {
        Show(false);
    }

    private void OnBtnSignInClicked(GameObject source)
    {
			//statistics-----
			StatisticsManager.Instance.remain_Coin = UIDataManager.Instance.role.RoleInfo.Coin;
			StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
			StatisticsManager.Instance.CoinType = 7;
			StatisticsManager.Instance.GoldType = 5;
			//----------

        UITool.ShowLoading(true,true,string.Empty);
		// On success the returned role is merged into the UI data. The local record for this day
		// is then set to Rewarded, so reopening the popup shows the claimed state without fetching
		// again.
		Cmds1.GainDailyLoginRewards(role =>
		{
            UITool.ShowLoading(false, true, string.Empty); 
			
			UIDataManager.Instance.AddRewardData(role, false, true);
			// The key is vo._id parsed as int, the same key Show uses for its lookup; a
			// non-numeric id makes int.Parse throw FormatException.
			UIDataManager.Instance.roleDailyLoginRewRecordConfig.DailiyRewRecordsDic[int.Parse(currAwardItem.vo._id)] = DailyRewardType.Rewarded;
            UITool.ShowFloatMsg("签到成功", 2);

            MainSceneManager.SetHasNews((int)MainSceneManager.System.RightLine02, false);

            currAwardItem.tick.SetActive(true);
            // Tints the grid icon dark grey (64,64,64) at full alpha to mark the day as claimed.
            currAwardItem.rewardGrid.iconSprite.color = new Color32((byte)64, (byte)64, (byte)64, (byte)255);

            NGUITools.SetActive(currAwardItem.buff, false);
			Show(false);
			
			//statistics-----
			StatisticsManager.Instance.exper = DataReader.GetVipConfig(UIDataManager.Instance.role.RoleInfo.VIP).AddVipExp;
			StatisticsManager.Instance.Signin();	
			StatisticsManager.Instance.LogUserCoin();
			StatisticsManager.Instance.LogUserGold();
			//----------
		}, null);
	}

	public void Show(LoginAwardItem item)
	{

		roleInfo = UIDataManager.Instance.role.RoleInfo;
		vipConfig = DataReader.GetVipConfig(roleInfo.VIP);
		currAwardItem = item;
		iconSprite.atlas = item.rewardGrid.iconSprite.atlas;
		iconSprite.spriteName = item.rewardGrid.iconSprite.spriteName;
		Show(true);

        // There are three cases. With no record for this id, the button is hidden and the second
        // tip shows voIndex plus one, so voIndex 4 displays 5. UnReward shows the button. Rewarded
        // hides the button and the buff and sets the claimed text.
        int vipIndex = int.Parse(currAwardItem.vo._id);
		if (UIDataManager.Instance.roleDailyLoginRewRecordConfig.DailiyRewRecordsDic.ContainsKey(vipIndex))
		{
            var at = UIDataManager.Instance.roleDailyLoginRewRecordConfig.DailiyRewRecordsDic[vipIndex];

			if (at == DailyRewardType.UnReward)
			{

                NGUITools.SetActive(btnSignIn, true);


				SetInfo(
						currAwardItem.showNum,
                        "签到成功可获得" + vipConfig.AddVipExp + "点Vip经验",
						string.Empty
						);
			}else if(at == DailyRewardType.Rewarded)
            {
				NGUITools.SetActive(btnSignIn, false);
                NGUITools.SetActive(currAwardItem.buff, false);
                SetInfo(
                        currAwardItem.showNum,
                        "签到成功可获得" + vipConfig.AddVipExp + "点Vip经验",
                        "已经获得奖励"
                        );
            }

		}
		else
		{
            NGUITools.SetActive(btnSignIn, false);
			SetInfo(
					currAwardItem.showNum,
                    "签到成功可获得" + vipConfig.AddVipExp + "点Vip经验",
					"本月累计签到第" + (currAwardItem.voIndex+1)  + "次可以获得"
					);
		}
		
	}
	
    /// <summary>
    /// Writes the same text into both the name label and the number label; every caller here passes
    /// showNum.
    /// </summary>
    public void SetInfo(string name, string tip1, string tip2)
	{
		labelName.text = name;
		labelNum.text = name;
		labelTips1.text = tip1;
		labelTips2.text = tip2;
	}

}
