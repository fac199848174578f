/*
 * Card grid panel for BagSelectMediator. A ClipView lays out CardGridItem cells three per line,
 * and MultiModeView holds the multi-select list with its count label. Button clicks are forwarded
 * by GameObject name through onClickBtn. dataSource rebuilds the grid, and isMulti shows or hides
 * the multi-select part and switches each cell's toggle.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagSelectView : BasePanel
{
    public StringDelegate onClickBtn;
    public ClipView clipView;
    public MultiModeView multiModeView;

    List<HeroConfig> mData;

    GameObject closeBtn;
    GameObject filterBtn;
    GameObject confirmBtn;

    public UILabel titleLabel;
    UILabel multiBtnLabel;

    //现在列表显示的是否为多选模式
    private bool _isMulti = true;

    public BagSelectView(GameObject go) : base(go)
    {
        mData = new List<HeroConfig>();
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        titleLabel = mTrans.Find("Title").GetComponent<UILabel>();
        filterBtn = mTrans.Find("Btn_Filter").gameObject;
        confirmBtn = mTrans.Find("MultiMode/Btn_Confirm").gameObject;

        multiModeView = new MultiModeView(mTrans.Find("MultiMode").gameObject);

        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        // Each grid cell wraps its GameObject and the item object in a CardGridItem.
        clipView.createItem = (GameObject itemGO, object itemVO) =>
            {
                CardGridItem gridItem = new CardGridItem(itemGO, itemVO);
                return gridItem;
            };
        clipView.Padding = new Vector2(12, 12);
        clipView.MaxPerLine = 3;
    }

    protected override void AddEvent()
    {
        UIEventListener.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(filterBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(confirmBtn).onClick = OnBtnClicked;
    }

    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
    }

    public List<HeroConfig> dataSource
    {
        set
        {
            // The list is kept by reference, so later changes to it show up only after the next
            // assignment rebuilds the grid.
            mData = value;
            clipView.ResetAllItem(mData);
        }
    }

    public bool isMulti
    {
        get { return _isMulti; }
        set
        {
            // Only a change takes effect. Because _isMulti starts as true, a first assignment of
            // true does nothing, and only a change runs Show and retoggles the cells.
            if (_isMulti != value)
            {
                multiModeView.Show(value);
                _isMulti = value;

                // Only the cells that exist now are updated, so cells created by a later
                // dataSource assignment are not covered here.
                for (int i = 0, length = clipView.itemList.Count; i < length; i++)
                {
                    BaseItem cardItem = clipView.itemList[i];
                    cardItem.toggleEnabled = _isMulti;
                }
            }
        }
    }

    /// <summary>
    /// In multi mode, toggles are enabled only on cells with an item, and empty cells stay
    /// disabled; outside multi mode, nothing changes.
    /// </summary>
    public void ResetMulti()
    {
        if (!_isMulti) return;

        for (int i = 0, length = clipView.itemList.Count; i < length; i++)
        {
            BaseItem cardItem = clipView.itemList[i];
            if (cardItem.itemVO != null)
                cardItem.toggleEnabled = _isMulti;
            else
                cardItem.toggleEnabled = false;
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {
            clipView.Show(true);
            // Each show scrolls the grid back to the start.
            clipView.ScrollValue = 0f;
        }
    }

    /// <summary>
    /// Multi-select state: selectList is read and edited by BagSelectMediator, and countMax caps
    /// it.
    /// </summary>
    public class MultiModeView : BaseView
    {
        UILabel countLabel;

        public List<HeroConfig> selectList;
        public int countMax;

        public MultiModeView(GameObject go) : base(go)
        {
            selectList = new List<HeroConfig>();
        }

        protected override void InitStatic()
        {
            countLabel = mTrans.Find("Count").GetComponent<UILabel>();
        }

        public void UpdateCount()
        {
            // Shows the selection against the cap, for example "2/5".
            countLabel.text = selectList.Count + "/" + countMax;
        }

        /// <summary>
        /// Resets each selected card's tip and flags before emptying the list, so no card is left
        /// marked after closing.
        /// </summary>
        public void ClearSelect()
        {
            for (int i = 0, length = selectList.Count; i < length; i++)
            {
                HeroConfig heroVO = selectList[i];
                heroVO.tips = string.Empty;
                heroVO.isUsed = false;
                heroVO.isSelected = false;
            }
            selectList.Clear();
        }

        /// <summary>
        /// Copies the cards into its own list, so later edits here do not change the caller's list.
        /// </summary>
        public void ResetMulti(List<HeroConfig> selectList)
        {
            this.selectList.Clear();
            this.selectList.AddRange(selectList);

            UpdateCount();
        }
    }
}
