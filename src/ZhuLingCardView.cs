/*
 * Shows a grid of ZhuLingStoneConfig entries, six per row, under a title that can be set. Data
 * assigned through dataSource goes straight to the ClipView without copying or sorting. Every Show
 * resets the scroll to the top. Cells are ZhuLingGridItem instances created by the ClipView
 * through CreateItem.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 碎片界面的碎片查看背景详情
/// </summary>
public class ZhuLingCardView : BaseView
{
    public StringDelegate onClickBtn;
    public ClipView clipView;
    private List<ZhuLingStoneConfig> mData;
    private List<ZhuLingStoneConfig> _data;
    private GameObject filterBtn;
    private UILabel titleLabel;
    private GameObject item;

    public ZhuLingCardView(GameObject go)
        : base(go)
    {
        _data = new List<ZhuLingStoneConfig>();
        mData = new List<ZhuLingStoneConfig>();
    }

    public List<ZhuLingStoneConfig> dataSource
    {
        set
        {
            // The supplied list is stored and rendered as given. clipView must already exist, so
            // this must follow InitStatic.
            mData = value;
            clipView.ResetAllItem(mData);
        }
    }

    protected override void InitStatic()
    {
        titleLabel = mTrans.Find("Title").GetComponent<UILabel>();
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.onClickItem = OnClickItem;

        clipView.Padding = new Vector2(33, 10);
        clipView.MaxPerLine = 6;
    }

    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        ZhuLingGridItem item = new ZhuLingGridItem(itemGO, itemVO);
        return item;
    }

    private void OnClickItem(BaseItem source)
    {
    }

    protected override void AddEvent()
    {
    }

    private void OnBtnClicked(GameObject source)
    {
        switch (source.name)
        {
            case "Btn_Filter":
                break;
        }
    }

    private void DebrisCardSort(DebrisCardSortType type)
    {
    }

    public void SetTitle(string title)
    {
        titleLabel.text = title;
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            clipView.Show(isShow);
            // Unlike the fragment views, this view scrolls to the top on every show.
            clipView.ScrollValue = 0f;
        }
    }
}
