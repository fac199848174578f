/*
 * Shows a bag of cards as a grid of three per line and switches it between a browsing mode and a
 * selling mode. Assigning dataSource splits the cards into used and unused lists and sorts them.
 * It then builds two display lists: _data, with used cards first, for browsing, and sellData,
 * holding only unused unlocked cards, for selling. The isSell property picks which list the
 * ClipView draws and shows the nested SellView. SellView owns the selection list and the running
 * price, which item clicks and one-key select update. Every button goes through one handler keyed
 * on the GameObject name, including a confirm-then-buy flow for more bag slots.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class BagCardView : BaseView
{
    public StringDelegate onClickBtn;
    #region 组件
    public SellView sellDetail;
    public ClipView clipView;
    #endregion

    #region 数据
    /// <summary>
    /// Full card list as last assigned through dataSource; FindUsedCard reads it to rebuild the
    /// used and unused lists.
    /// </summary>
    private List<HeroConfig> mData = new List<HeroConfig>();
    private List<HeroConfig> unUsedCards = new List<HeroConfig>();
    private List<HeroConfig> usedCards = new List<HeroConfig>();
    /// <summary>
    /// Browsing order: used cards followed by unused cards, rebuilt by HeroCardSort.
    /// </summary>
    private List<HeroConfig> _data = new List<HeroConfig>();
    /// <summary>
    /// Cards offered in sell mode: the unused cards without any Locked card, in the current sort
    /// order.
    /// </summary>
    private List<HeroConfig> sellData = new List<HeroConfig>();
    #endregion
    #region 按钮
    private GameObject filterBtn;
    private GameObject sellBtn;
    private GameObject cancelBtn;
    private GameObject selectBtn;
    private GameObject addGridBtn;
    #endregion
    #region Label
    private UILabel titleLabel;
    private UILabel countLabel;
    #endregion
    #region 变量
    private bool _isSell;
    public bool isSell
    {
        get { return _isSell; }
        // Does nothing when the value is unchanged, so Show can set false without resetting a sell
        // panel that is already closed. On a change, ResetSell clears the selection before the
        // redraw, so no card stays marked selected across modes.
        set
        {
            if (_isSell != value)
            {
                _isSell = value;
                sellBtnSp.spriteName = isSell ? "确定出售" : "出售卡牌";
                countGO.SetActive(!_isSell);
                sellDetail.Show(_isSell);

                ResetSell();
                if (_isSell)
                    clipView.ResetAllItem(sellData);
                else
                    clipView.ResetAllItem(_data);
            }
        }
    }

    public List<HeroConfig> dataSource
    {
        set
        {
            mData = value;
            // Relies on countLabel and clipView from InitStatic. Over capacity the count is
            // wrapped in colour tags, e.g. 52 cards with CountMax 50 gives "[ff0000]52[-]/50"; 50
            // cards gives "50/50".
            countLabel.text = (mData.Count <= clipView.CountMax ? mData.Count.ToString() : "[ff0000]" + mData.Count + "[-]") + "/" + clipView.CountMax;

            UpdateData();
            // Runs after UpdateData has rebuilt the lists, dropping any selection whose cards may
            // not be in the new list.
            ResetSell();
        }
    }
    /// <summary>
    /// 仓库格子数量
    /// </summary>
    public int bagGridCount
    {
        set
        {
            clipView.CountMax = value;
            // Rebuilt here because the over-capacity colouring depends on the new maximum.
            countLabel.text = (mData.Count <= clipView.CountMax ? mData.Count.ToString() : "[ff0000]" + mData.Count + "[-]") + "/" + clipView.CountMax;
        }
    }
    #endregion

    public BagCardView(GameObject go)
        : base(go)
    {

    }
    #region 界面初始化
    private GameObject itemGO;
    private GameObject countGO;
    private UISprite sellBtnSp;
    /// <summary>
    /// Looks up children by fixed paths, so renaming nodes in the hierarchy breaks these lookups.
    /// The last three lines apply the current mode's visuals directly, because the isSell setter
    /// only acts on a change.
    /// </summary>
    protected override void InitStatic()
    {
        countGO = mTrans.Find("Count").gameObject;
        countLabel = mTrans.Find("Count/Label").GetComponent<UILabel>();
        addGridBtn = mTrans.Find("Count/Btn_Add").gameObject;
        filterBtn = mTrans.Find("Btn_Filter").gameObject;
        sellBtn = mTrans.Find("Btn_Sell").gameObject;
        sellBtnSp = sellBtn.transform.Find("Sprite").GetComponent<UISprite>();
        cancelBtn = mTrans.Find("SellDetails/Btn_Cancel").gameObject;
        selectBtn = mTrans.Find("SellDetails/Btn_Select").gameObject;

        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(15, 20);
        clipView.MaxPerLine = 3;

        sellDetail = new SellView(mTrans.Find("SellDetails").gameObject);
        itemGO = this.mTrans.Find("ClipView/Item").gameObject;

        sellBtnSp.spriteName = _isSell ? "确定出售" : "出售卡牌";
        countGO.SetActive(!_isSell);
        sellDetail.Show(_isSell);
    }
    /// <summary>
    /// ClipView factory for each grid cell; every new cell starts unticked.
    /// </summary>
    BaseItem CreateItem(GameObject itemGO, object itemVO)
    { return new CardGridItem(itemGO, itemVO) { toggleValue = false }; }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(addGridBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(filterBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(sellBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(cancelBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(selectBtn).onClick = OnBtnClicked;
        clipView.onClickItem = OnClickBagItem;

        itemGO.GetComponent<UIToggle>().enabled = false;
    }

    /// <summary>
    /// Dispatches on the clicked GameObject's name, so the case strings must match the node names
    /// found in InitStatic.
    /// </summary>
    private void OnBtnClicked(GameObject source)
    {
        switch (source.name)
        {
            case "Btn_Add":
                UIDataManager.Instance.BuyShopItem(BuyShopItemType.BuyMaxBag);
                ShopConfig con = DataReader.GetShopConfig(BuyShopItemType.BuyMaxBag.ToString());
                // The purchase happens only if the player confirms, since MsgBox passes the choice
                // to EnterRefrashBtn.
                MsgBox.Instance.Show(EnterRefrashBtn, string.Empty,
                    "确定花费 [ff0000]" + con.currPrice + "[-]元宝购买 [00ff00]" + con.effectValue + "[-]个" + con.effect + "吗？", "确定", "取消", true);
                break;
            case "Btn_Filter":
                PopBoxMediator.Instance.OpenHeroCardSort(HeroCardSort, sortType);
                break;
            case "Btn_Sell":
                // The first press enters sell mode; a second press opens the sell confirmation
                // with sellDetail as the body, but only when something is selected.
                if (isSell)
                {
                    if (sellDetail.selectList.Count > 0)
                        Facade.Instance.SendNotification(UINotice.OPEN_SELLCARD, sellDetail);
                    else
                        UITool.ShowFloatMsg("请选择要出售的卡牌", 2);
                }
                else
                    isSell = true;
                break;
            case "Btn_Cancel":
                isSell = false;
                break;
            case "Btn_Select":
                OneKeySelect();
                break;
        }
    }
    /// <summary>
    /// 一键选择
    /// </summary>
    private void OneKeySelect()
    {
        // Picks every sellable card whose ShowValue is below 3 and replaces any earlier selection:
        // old selections are unmarked and the price restarts at zero before the new ones are
        // summed.
        List<HeroConfig> allCards = sellData.FindAll(a => a.BaseData.ShowValue < 3);
        for (int i = 0, imax = sellDetail.selectList.Count; i < imax; i++)
            sellDetail.selectList[i].isSelected = false;
        sellDetail.selectList.Clear();
        sellDetail.Price = 0;
        for (int i = 0, imax = allCards != null ? allCards.Count : 0; i < imax; i++)
        {
            HeroConfig card = allCards[i];
            int quality = card.LvData.Quality;
            // For example Worth 20, Level 4, Quality 2 gives 20 * 4 * 3 = 240.
            int gold = card.LvData.Worth * card.Level * (quality + 1);
            card.isSelected = true;
            sellDetail.selectList.Add(card);
            sellDetail.Price += gold;
        }
        // Redraws so the grid shows the new isSelected flags.
        clipView.ResetAllItem(sellData);
        sellDetail.Count = sellDetail.selectList.Count;
    }
    private void EnterRefrashBtn(bool isClick)
    {
        if (isClick)
            RefreshData();
    }
    private void RefreshData()
    {
        ShopConfig con = DataReader.GetShopConfig(BuyShopItemType.BuyMaxBag.ToString());
        // Returns early when CheckGoldLack reports true, so no purchase request is sent.
        if (UITool.CheckGoldLack(con.currPrice, "额，元宝有点不足，要不小充来一发？"))
            return;
        BuyData data = new BuyData()
        {
            BuyShopItemType = con._id,
        };
        
        // On success the reward is applied, the loading indicator is hidden and a message is
        // shown.
        Cmds1.BuyShopItem(data, delegate(RewardConfig param)
        {
            UIDataManager.Instance.AddRewardData(param, false, true);
            UITool.ShowLoading(false, true, string.Empty);
            UITool.ShowFloatMsg("购买成功", 2);
        }, null);
    }
    #endregion
    #region 事件
    private void OnClickBagItem(BaseItem source)
    {
        // Empty cells carry no card; their toggle is switched back off and nothing else happens.
        if (source.itemVO == null)
        {
            source.toggleValue = false;
            return;
        }

        HeroConfig heroConfig = source.itemVO as HeroConfig;

        //出售状态
        if (isSell)
        {
            int quality = heroConfig.LvData.Quality;
            // Same formula as OneKeySelect, so adding and removing cards keeps Price equal to the
            // sum over selectList.
            int score = heroConfig.LvData.Worth * heroConfig.Level * (quality + 1);
            //已包含，取消响应
            if (sellDetail.selectList.Contains(heroConfig))
            {
                heroConfig.isSelected = false;
                sellDetail.selectList.Remove(heroConfig);
                sellDetail.Price -= score;
            }
            else
            {
                heroConfig.isSelected = true;
                sellDetail.selectList.Add(heroConfig);
                sellDetail.Price += score;
                // Quality 7 or higher triggers a warning, but the card stays selected.
                if (quality >= 7)
                    UITool.ShowFloatMsg("您选择了一张品级为四星以上的卡", 2);
            }
            sellDetail.Count = sellDetail.selectList.Count;
        }
        else
        {
            // Outside sell mode, quality below 3 only shows a message, and Leadership of 900 or
            // more does nothing.
            if (heroConfig.LvData.Quality < 3)
            {
                UITool.ShowFloatMsg("战斗力只有5的渣渣卡没必要查看详情", 2);
            }
            else if (heroConfig.LvData.Leadership < 900)
            {
                UITool.ShowCardDetail(source.itemVO, CardAttributelView.Tab.Equipment);
                // Clearing scrollToTop makes the next Show refresh in place instead of jumping to
                // the top, so returning from the detail view keeps the scroll position.
                scrollToTop = false;
                //这里有遗漏，否则导致有英雄升阶时新手引导错乱的问题
                NewGuildManager.Instance.removeGuild(cachedGO, true);
            }
        }
    }





    /// <summary>
    /// Last chosen sort; 镶嵌 is the default and the only type that reclassifies used and unused
    /// cards.
    /// </summary>
    private HeroCardSortType sortType = HeroCardSortType.镶嵌;
    private bool scrollToTop = true;    //切换界面时刷新滚动条，否则滚动条不变
    /// <summary>
    /// 排序，筛选功能
    /// </summary>
    /// <param name="type"></param>
    private void HeroCardSort(HeroCardSortType type)
    {
        sortType = type;
        // Other types sort the lists left by the previous FindUsedCard.
        if (type == HeroCardSortType.镶嵌)
            FindUsedCard();
        DataSort.SortHeroCard(unUsedCards, type);
        DataSort.SortHeroCard(usedCards, type);

        sellData.Clear();
        sellData.AddRange(unUsedCards);
        // The i-- revisits the index after RemoveAt shifts the next card into it, so consecutive
        // locked cards are all removed.
        for (int i = 0; i < sellData.Count; i++)
        {
            if (sellData[i].Locked)
            {
                sellData.RemoveAt(i);
                i--;
                continue;
            }
        }
        _data.Clear();
        _data.AddRange(unUsedCards);
        // Used cards are placed before the unused ones.
        _data.InsertRange(0, usedCards);
        if (_isSell)
            clipView.ResetAllItem(sellData);
        else
            clipView.ResetAllItem(_data);
    }
    #endregion
    public void SetTitle(string title)
    {
    }

    private void UpdateData()
    {
        // Reclassifies cards here even when sortType is not 镶嵌, so new data is always split again.
        FindUsedCard();
        HeroCardSort(sortType);

        for (int i = 0, imax = clipView.itemList.Count; i < imax; i++)
        {
            BaseItem item = clipView.itemList[i];
            // Cells accept toggling only while in sell mode.
            item.toggleEnabled = _isSell;
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {
            // Tips on used cards are reset first and the head card is relabelled afterwards, so
            // the head card ends as 援助 even though it is in usedCards.
            for (int i = 0, imax = usedCards.Count; i < imax; i++)
            {
                HeroConfig card = usedCards[i];
                card.isUsed = false;
                card.tips = "已上阵";
            }
            UIDataManager.Instance.HeadCard.tips = "援助";
            // The flag flips on every Show: one opening scrolls to the top and the next refreshes
            // at the current position, unless OnClickBagItem has already cleared it.
            if (scrollToTop)
            {
                scrollToTop = false;
                clipView.ScrollValue = 0;
            }
            else
            {
                scrollToTop = true;
                clipView.Refresh();
            }

            // Leaves any open sell mode whenever the view is shown; if sell mode was already off,
            // the setter does nothing.
            isSell = false;
        }
    }


    /// <summary>
    /// 重置出售状态
    /// </summary>
    public void ResetSell()
    {
        // Used both by the mode switch and by new data: toggles follow the current mode and the
        // selection is emptied.
        for (int i = 0, imax = clipView.itemList.Count; i < imax; i++)
        {
            BaseItem item = clipView.itemList[i];
            item.toggleEnabled = _isSell;
        }
        sellDetail.ResetSell();
    }

    private void FindUsedCard()
    {
        unUsedCards.Clear();
        usedCards.Clear();

        for (int i = 0, imax = mData.Count; i < imax; i++)
        {
            HeroConfig card = mData[i];
            card.isUsed = false;
            // A card counts as used if OnZhen is non-zero or it is the head card; the head card is
            // inserted at the front of usedCards and other used cards are added after it.
            if (card.OnZhen != 0)
            {
                if (UIDataManager.Instance.HeadCard == card)
                {
                    card.tips = "援助";
                    usedCards.Insert(0, card);
                }
                else
                {
                    card.tips = "已上阵";
                    usedCards.Add(card);
                }
            }
            else if (UIDataManager.Instance.HeadCard._id == card._id)
            {
                card.tips = "援助";
                usedCards.Insert(0, card);
            }
            else
            {
                card.tips = string.Empty;
                unUsedCards.Add(card);
            }
        }
    }

    /// <summary>
    /// Tracks the cards picked for selling and shows their count and total price; the outer view
    /// edits selectList and Price directly and sets Count to refresh the label.
    /// </summary>
    public class SellView : BaseView
    {
        public List<HeroConfig> selectList = new List<HeroConfig>();
        #region Label
        private UILabel countLabel;

        private UILabel priceLabel;
        #endregion
        #region 变量
        private int _price = 0;

        /// <summary>
        /// Write-only; it sets only the label, while the real count is selectList.Count.
        /// </summary>
        public int Count
        {
            set { countLabel.text = value.ToString(); }
        }
        public int Price
        {
            get { return _price; }
            set
            {
                _price = value;
                priceLabel.text = value.ToString();
            }
        }
        #endregion

        public SellView(GameObject go)
            : base(go)
        {

        }

        protected override void InitStatic()
        {
            countLabel = mTrans.Find("Count").GetComponent<UILabel>();
            priceLabel = mTrans.Find("Price").GetComponent<UILabel>();
        }
        public override void Show(bool isShow)
        {
            base.Show(isShow);
            if (isShow)
                ResetSell();
        }
        public void ResetSell()
        {
            Count = 0;
            Price = 0;
            // Flags are cleared before the list is emptied; otherwise the cards would stay marked
            // selected in the grid.
            for (int i = 0, imax = selectList.Count; i < imax; i++)
                selectList[i].isSelected = false;
            selectList.Clear();
        }
    }
}
