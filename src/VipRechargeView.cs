/*
 * Lists charge options in a two-column ClipView and, on a click, checks the player's charge record
 * before starting a purchase. Item id "1" with reward days left, or item id "2" already bought,
 * gets a message instead. Otherwise sendCharge goes through the SDK controller when one exists, or
 * through Cmds1.Charge. The Cmds1.Charge reply and ChageCallBack, which refetches the role after
 * an SDK payment, both end in ChagerHander, which bumps the buy count, stores the record and
 * refreshes the list. focusVO and hargeRecordConfig carry the clicked item from the click to that
 * handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class VipRechargeView : BaseView
{
    public RoleChargeRecordConfig roleChargeRecordConfig;
	public StringDelegate onClickBtn;
	private List<ChargeConfig> mData;

	public ClipView clipView;

    public VipRechargeView(GameObject go) : base(go){}

	/// <summary>
	/// Setter only; assigning the same list reference again skips the reset, so changes made inside
	/// the same list are not pushed by this setter.
	/// </summary>
	public List<ChargeConfig> dataSource
	{
		set
		{
			if(mData != value)
			{
				mData = value;
				clipView.ResetAllItem(mData);
			}
		}
	}
	
	protected override void InitStatic()
	{
		clipView = new ClipView(mTrans.Find("ClipView").gameObject);


		clipView.createItem = CreateItem;

		clipView.onClickItem = OnClickItem;
		clipView.Padding = new Vector2(10, 15);
		// Two items per row, spaced by the padding above.
		clipView.MaxPerLine = 2;
	}
	private BaseItem CreateItem(GameObject itemGO, object itemVO)
	{
		VipReItem item = new VipReItem(itemGO, itemVO);
		return item;
	}
	private List<ChargeConfig> _data;
	protected override void AddEvent()
	{
		clipView.onClickItem = OnClickItem;
	}
    private ChargeConfig focusVO;
    private ChargeRecordConfig hargeRecordConfig;

	private void OnClickItem(BaseItem source)
	{
        // Empty cells have no itemVO; their toggle is turned back off and nothing else happens.
        if (source.itemVO == null)
        {
            source.toggleValue = false;
            return;
        }
        focusVO = (source as VipReItem).vo;

        // Records the diamond balance and a gold type for statistics before any purchase path
        // runs.
        StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
        StatisticsManager.Instance.GoldType = 4;
       
        if (UIDataManager.Instance.roleChargeRecordConfig.ChargeRecordDic.ContainsKey(focusVO._id))
        {
            hargeRecordConfig = UIDataManager.Instance.roleChargeRecordConfig.ChargeRecordDic[focusVO._id];

            // For example, a record for id "1" with RewardCounts 5 shows the remaining-days
            // message with 5 and starts no charge.
            if (focusVO._id == "1" && hargeRecordConfig.RewardCounts > 0)
            {
                UITool.ShowFloatMsg(string.Format("这个月已购买\n月卡特权剩余[CC0000]{0}[-]天", hargeRecordConfig.RewardCounts));
            }
            else if (focusVO._id == "2" && hargeRecordConfig.BuyCounts > 0)
            {
                UITool.ShowFloatMsg("已购买");
            }
            else
            {
                sendCharge();
            }
        }
        else
        {
            // No record yet; null tells ChagerHander to create one.
            hargeRecordConfig = null;
            sendCharge();
        }

    }

    private void sendCharge()
    {
        // With an SDK controller the result arrives later through ChageCallBack; without one, the
        // Cmds1.Charge callback finishes the purchase directly.
        if (GameStart.Instance.sdkControl != null)
        {
            TalkingDataFunc.RequestCharge(focusVO.Name,focusVO.money,focusVO.diamond);
            GameStart.Instance.sdkControl.QuasaliaBuyItem(focusVO.money, focusVO._id, focusVO.ItemInfo, focusVO.Name);
        }
        else
        {
            Cmds1.Charge(focusVO._id, (param) =>
            {
                UIDataManager.Instance.AddRewardData(param, false, true);
                UIDataManager.Instance.roleChargeRecordConfig.IsCharge = true;

                ChagerHander();
            });
        }
    }
    /// <summary>
    /// Called after an SDK payment; depends on focusVO and hargeRecordConfig still holding the item
    /// from the last click.
    /// </summary>
    public void ChageCallBack()
    {
        TalkingDataFunc.RecordCharge();
        Cmds1.GetNewRole((param) =>
        {
            UIDataManager.Instance.AddRewardData(param, false, true);
            UIDataManager.Instance.roleChargeRecordConfig.IsCharge = true;
            ChagerHander();
        }, null);
    }

    private void ChagerHander()
    {
        if (hargeRecordConfig == null)
        {
            hargeRecordConfig = new ChargeRecordConfig();
        }

        // The buy count grows by one per completed charge (a new record goes from 0 to 1). The
        // record is written back under the item id so the next click's checks see it.
        hargeRecordConfig.BuyCounts += 1;
        UIDataManager.Instance.roleChargeRecordConfig.ChargeRecordDic[focusVO._id] = hargeRecordConfig;

        if (focusVO.Name == "月卡")
        {
            // OnClickItem's id "1" check reads this RewardCounts value to block a repeat purchase.
            hargeRecordConfig.RewardCounts = 29;
            StatisticsManager.Instance.LogUserGold();
            clipView.Refresh();
        }
        if (focusVO.Name == "至尊终身卡")
        {
            clipView.Refresh();
        }
        if (!UIDataManager.Instance.roleChargeRecordConfig.IsGainFirstChargeReward)
        {
            // Notifies listeners while the first-charge reward is still unclaimed.
            PureMVC.Patterns.Facade.Instance.SendNotification("UPDATA_NEWACTIVITY");
        }
        if (!UIDataManager.Instance.roleChargeRecordConfig.IsCharge)
        {
            UIDataManager.Instance.roleChargeRecordConfig.IsCharge = true;
            clipView.Refresh();
        }
    }
}
