/*
 * Holds the widgets of the VIP privilege page and passes on presses as the pressed object's name.
 * Clicks on the arrow and buy buttons and presses on the box go to onClickBtn; releases on the box
 * go to upClickBtn. Reward details are handed to a nested VipRewardView.
 */
using UnityEngine;
using System.Collections.Generic;

public class VipPrivilegesMallView : BaseView
{
    public StringDelegate onClickBtn;      //按钮事件
    public StringDelegate upClickBtn;      //按钮事件
    public GameObject leftBtn;
    public GameObject rightBtn;
    private GameObject buyBtn;
    public UILabel buyLab;
    public UILabel vipContentLabel;
    public UILabel listPriceLabel;
    public UILabel specialOfferLabel;
    public UILabel promptLabel;
    public UISprite spriteVIP1;
    public UISprite spriteVIP2;
    public GameObject sprite_Box;
    public GameObject spriteTip;
    public UISprite buySprite;
    private List<VipPrItem> rewards;
    private VipRewardView rewardView;
    public ClipView clipView;

    private List<VIPGiftConfig> mData;
    private List<VIPGiftConfig> _data;

    public List<VIPGiftConfig> dataSource
    {
        set
        {
            // Only a new list reference rebuilds the clip view; changing the same list in place
            // and assigning it again does nothing.
            if (mData != value)
            {
                mData = value;
                clipView.ResetAllItem(mData);
            }
        }
    }

    public VipPrivilegesMallView(GameObject go) : base(go)
    {
        
    }

    protected override void InitStatic()
    {
        rightBtn = mTrans.Find("Button_right").gameObject;
        leftBtn = mTrans.Find("Button_left").gameObject;        
        buyBtn = mTrans.Find("Button_buy").gameObject;
        buySprite = mTrans.Find("Button_buy/Sprite").GetComponent<UISprite>();
        buyLab = mTrans.Find("Button_buy/Label").GetComponent<UILabel>();
        vipContentLabel = mTrans.Find("Label_vipContent").GetComponent<UILabel>();
        listPriceLabel = mTrans.Find("Label_listPrice").GetComponent<UILabel>();
        specialOfferLabel = mTrans.Find("Label_specialOffer").GetComponent<UILabel>();
        promptLabel = mTrans.Find("Panel/ItemRoot/Label_content").GetComponent<UILabel>();
        sprite_Box = mTrans.Find("Sprite_Box").gameObject;
        spriteTip = mTrans.Find("SpriteTip").gameObject;
        // The left arrow starts hidden, so only the right arrow is visible at first.
        NGUITools.SetActive(leftBtn, false);
        spriteVIP1 = mTrans.Find("SpriteVIP/Sprite1").GetComponent<UISprite>();
        spriteVIP2 = mTrans.Find("SpriteVIP/Sprite2").GetComponent<UISprite>();
        rewardView = new VipRewardView(mTrans.Find("VipReward").gameObject);

    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(rightBtn).onClick = OnBtnClicked;//VIP1
        MouseClickEvent.Get(rightBtn).needCheckTime = false;
        MouseClickEvent.Get(leftBtn).onClick = OnBtnClicked;//VIP0
        MouseClickEvent.Get(leftBtn).needCheckTime = false;
        MouseClickEvent.Get(buyBtn).onClick = OnBtnClicked;
        // Press and release on the box go to different delegates, each receiving the box's name.
        MouseDownEvent.Get(sprite_Box).onDown = OnBtnClicked;
        MouseDownEvent.Get(sprite_Box).onUP = UpBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        // Nothing happens while no listener is attached; the listener gets the GameObject name,
        // such as Button_buy.
        if (onClickBtn != null)
            onClickBtn(source.name);
    }

    private void OnClickItem(BaseItem source)
    {
        // Items with no data have their toggle switched off again, and nothing else happens.
        if (source.itemVO == null)
        {
            source.toggleValue = false;
            return ;
        }
    }

    private void UpBtnClicked(GameObject source)
    {
        if (upClickBtn != null)
            upClickBtn(source.name);
    }

    public void SetRewardVO(RewardForShow vo,string name)
    {
        // A null reward is ignored and the reward view keeps what it showed before.
        if (vo == null)
            return;
        rewardView.SetVO(vo);
        RewardForShow re = vo;
    }
}
