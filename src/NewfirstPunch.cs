/*
 * First-recharge gift panel. SetVO stores the config, fills the reward slots and calls upData.
 * upData shows one of two button sprites depending on whether the role has recharged, and swaps
 * the button for the claimed sprite once IsRewardCanGet is 1. A click while the not-recharged
 * sprite is visible sends OPEN_VIP_VIEW instead of claiming. Otherwise the reward is requested,
 * and the reply adds the rewards, hides the button and sends UPDATE_ROLE_ICON.
 */
using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;

public class NewfirstPunch : BaseView
{
    public StringDelegate onClickBtn;
    public GameObject btnReceive;

    private List<UISprite> dropFrameList;
    private List<UISprite> awardList;
    private List<UILabel> frameLabelList;
    private List<GameObject> dropFrameGO;

    private ActivityConfig config;

    UISprite sprite;
    UISprite sprite1;

    UISprite sprite2;

    private RewardSlotView rewardView;

    public NewfirstPunch(GameObject go)
        : base(go)
    {

    }

    protected override void InitStatic()
    {
        btnReceive = mTrans.Find("Button_firstPunch").gameObject;
        sprite = mTrans.Find("Button_firstPunch/Sprite").GetComponent<UISprite>();
        sprite1 = mTrans.Find("Button_firstPunch/Sprite1").GetComponent<UISprite>();
        sprite2 = mTrans.Find("Sprite2").GetComponent<UISprite>();

        rewardView = new RewardSlotView(mTrans.Find("Rewards").gameObject);
    }

    public void upData()
    {
        if (UIDataManager.Instance.roleChargeRecordConfig.IsCharge)
        {
            sprite.alpha = 0;
            sprite1.alpha = 1;
        }
        else 
        {
            sprite.alpha = 1;
            sprite1.alpha = 0;
        }

        // This only hides the button; nothing in this class shows btnReceive again.
        if (config.IsRewardCanGet == 1)
        {
            NGUITools.SetActive(btnReceive, false);
            sprite2.alpha = 1;
        }
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(btnReceive).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        // The sprite alpha set by upData decides between opening the VIP view and claiming, so
        // SetVO must run before any click.
        if (sprite.alpha == 1)
        {
            Facade.Instance.SendNotification("OPEN_VIP_VIEW");
        }
        else
        {           
            Cmds1.AcitivtyReward(config._id, (RewardConfig list) => {
                UITool.ShowLoading(false, true);
                UIDataManager.Instance.AddRewardData(list, false);
                UITool.ShowFloatMsg("首充礼包领取成功", 2f);
                upData();
                NGUITools.SetActive(btnReceive, false);
                Facade.Instance.SendNotification("UPDATE_ROLE_ICON");
                sprite2.alpha = 1;
            });
        }
    }

    public void SetVO(ActivityConfig vo)
    {
        config = vo;
        rewardView.SetVO(vo.Rewards);
        upData();
    }

}
