/*
 * Lists the player's equipment fragments in a two-per-row ClipView. Supplied data is copied into a
 * private list, sorted by the current type and pushed to the grid. The filter button opens a sort
 * popup that calls back into the same sort. Tapping a cell opens the compound popup for that
 * equipment. The acquisition popup is created here and shared statically with PartEquipGridItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 碎片界面的碎片查看背景详情
/// </summary>
public class PartEquipView : BaseView
{
    public StringDelegate onClickBtn;
    public ClipView clipView;
    private List<EquipmentConfig> mData;
    private List<EquipmentConfig> _data;
    private GameObject filterBtn;
    private UILabel titleLabel;
    private GameObject item;
    // 装备碎片获取途径
    public static PartEquipGetView partGetFrom;
    /// <summary>
    /// Set on the first Show, which then sorts once by Count.
    /// </summary>
    private bool Init;
    //碎片合成面板
    private PartEquipCompoundView partEquipCompound;

    /// <summary>
    /// Every Show flips this flag, so successive Shows alternate between scrolling to the top and
    /// refreshing in place.
    /// </summary>
    private bool scrollToTop = true;
    private DebrisCardSortType currSortType = DebrisCardSortType.Count;

    public PartEquipView(GameObject go)
        : base(go)
    {
        _data = new List<EquipmentConfig>();
        mData = new List<EquipmentConfig>();
    }

    public List<EquipmentConfig> dataSource
    {
        set
        {

            // Both branches re-sort, so assigning the same list still refreshes the grid.
            if (mData != value)
            {
                mData = value;
                PartEquipSort(currSortType);
            }
            else
            {
                PartEquipSort(currSortType);
            }
        }
    }

    protected override void InitStatic()
    {
        filterBtn = mTrans.Find("Btn_Filter").gameObject;
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.onClickItem = OnClickItem;

        clipView.Padding = new Vector2(15, 10);
        clipView.MaxPerLine = 2;
        // Stored statically, so the most recently built PartEquipView owns the popup that every
        // PartEquipGridItem opens.
        partGetFrom = new PartEquipGetView(mTrans.Find("PartGetFrom").gameObject);
        partGetFrom.Show(false);

        partEquipCompound = new PartEquipCompoundView(mTrans.Find("Compound").gameObject);
    }

    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        PartEquipGridItem item = new PartEquipGridItem(itemGO, itemVO);
        return item;
    }

    private void OnClickItem(BaseItem source)
    {
        EquipmentConfig vo = source.itemVO as EquipmentConfig;
        // The compound popup is filled before it is shown, because confirming relies on the stored
        // vo.
        partEquipCompound.SetVO(vo);
        partEquipCompound.Show(true);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(filterBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        PopBoxMediator.Instance.OpenPartEquipSort(PartEquipSort, currSortType);
    }
    private void PartEquipSort(DebrisCardSortType type)
    {
        // Sorting a copy leaves the supplied list's order unchanged.
        _data.Clear();
        _data.AddRange(mData);
        currSortType = type;
        DataSort.SortPartEquip(_data, type);
        clipView.ResetAllItem(_data);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            if (scrollToTop)
            {
                scrollToTop = false;
                clipView.ScrollValue = 0f;
            }
            else
            {
                scrollToTop = true;
                clipView.Refresh();
            }
            // Runs after the scroll handling. The first display sorts whatever mData holds, which
            // is the empty initial list if nothing was assigned.
            if (!Init)
            {
                Init = true;
                PartEquipSort(DebrisCardSortType.Count);
            }
        }
    }
}
