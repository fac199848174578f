/*
 * Two views for card fragments. PartCardView shows the player's fragments in a two-per-row
 * ClipView. It re-sorts a private copy of the supplied list whenever the data or the sort type
 * changes, and keeps the catch-all fragment first. Tapping a cell opens card details, and the
 * filter button opens a sort popup that calls back into the sort. PartCardGetView is a popup,
 * created once by PartCardView and exposed through the static partGetFrom, that shows one fragment
 * with its acquisition routes; DebrisGridItem's check button opens it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 碎片界面的碎片查看背景详情
/// </summary>
public class PartCardGetView : BaseView
{
    #region 内部字段
    // 碎片信息
    private FragmentConfig _vo;
    // 关闭按钮
    private GameObject CloseBtn;
    // 关闭按钮
    private GameObject SureBtn;
    // 碎片item
    private GameObject Item;
    // 碎片item的父级
    private GameObject ItemParent;
    // 碎片
    private DebrisGridItem partGrid;
    /// <summary>
    /// 获取途径的clipView
    /// </summary>
    private PropGetFromView gainPath;
    #endregion

    public PartCardGetView(GameObject go) : base(go)
    {

    }

    protected override void InitStatic()
    {
        CloseBtn = mTrans.Find("Button_Close").gameObject;
        SureBtn = mTrans.Find("Button_Confirm").gameObject;

        // The preview cell starts empty and is filled by ShowGet.
        partGrid = new DebrisGridItem(mTrans.Find("PartGrid").gameObject, null);
        gainPath = new PropGetFromView(mTrans.Find("ClipView").gameObject);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(CloseBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(SureBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        // Close and confirm both just hide the popup.
        Show(false);
    }

    #region 外部接口
    /// <summary>
    /// 设置显示
    /// </summary>
    /// <param name="vo"></param>
    public void ShowGet(FragmentConfig vo)
    {
        _vo = vo;
        partGrid.ResetItemVO(vo);
        // Two fixed routes, shop purchase and extraction, are rebuilt on every call and passed to
        // the route list together with the fragment's own drop list.
        List<PropGetFromVO> typeList = new List<PropGetFromVO>();
        PropGetFromVO via;
        via = new PropGetFromVO();
        via.type = PropGetFromVO.Type.GoldShop;
        via.location = "商店购买";
        typeList.Add(via);
        via = new PropGetFromVO();
        via.type = PropGetFromVO.Type.Extraction;
        via.location = "宝物抽取";
        typeList.Add(via);
        gainPath.SetFrom(vo.DropFromList, typeList);
        Show(true);
    }
    #endregion
}

public class PartCardView : BaseView
{
    public StringDelegate onClickBtn;
    public ClipView clipView;
    private List<FragmentConfig> mData;
    private List<FragmentConfig> _data;
    private GameObject filterBtn;
    private GameObject item;
    // 碎片获取途径
    public static PartCardGetView partGetFrom;

    /// <summary>
    /// Decides whether the next Show scrolls to the top or refreshes in place; Show flips it each
    /// time.
    /// </summary>
    private bool scrollToTop = true;
    /// <summary>
    /// Count is the sort used until the popup picks another.
    /// </summary>
    private DebrisCardSortType currSortType = DebrisCardSortType.Count;

    public PartCardView(GameObject go) : base(go)
    {
        _data = new List<FragmentConfig>();
        mData = new List<FragmentConfig>();
    }

    public List<FragmentConfig> dataSource
    {
        set
        {

            // Both branches re-sort, so assigning the same list again still refreshes the grid
            // with the current sort type.
            if (mData != value)
            {
                mData = value;
                DebrisCardSort(currSortType);
            }
            else
            {
                DebrisCardSort(currSortType);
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

        // Stored in a static field, so the most recently built PartCardView owns the popup that
        // every DebrisGridItem opens.
        partGetFrom = new PartCardGetView(mTrans.Find("PartGetFrom").gameObject);
        partGetFrom.Show(false);
    }

    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        DebrisGridItem item = new DebrisGridItem(itemGO, itemVO);
        return item;
    }

    private void OnClickItem(BaseItem source)
    {
        FragmentConfig vo = source.itemVO as FragmentConfig;
        CardsConfig cardConfig = UIDataManager.Instance.GetHeroBaseConfigByName(vo.CardsName);
        // When the card config's first level entry has Leadership 997, a float message is shown
        // instead of the detail view.
        if (cardConfig.LvData[0].Leadership == 997)
        {
            UITool.ShowFloatMsg("万能碎片无法查看详情", 2f);
        }
        else
        {
            // The flag is cleared before details open, so the next Show refreshes rather than
            // jumping to the top.
            scrollToTop = false;
            UITool.ShowCardDetail(source.itemVO, CardDetailView.Tab.BagDebris);
        }
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(filterBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        // The popup receives DebrisCardSort as its callback, together with the current type.
        PopBoxMediator.Instance.OpenPartCardSort(DebrisCardSort, currSortType);
    }

    private void DebrisCardSort(DebrisCardSortType type)
    {
        // Sorting works on _data, so the caller's list keeps its order.
        _data.Clear();
        _data.AddRange(mData);
        // The catch-all fragment is taken out before sorting and put back at index 0, so it always
        // leads the grid when the player holds it.
        FragmentConfig unOwnConfig = _data.Find(a => a.Name == "万能碎片");
        _data.Remove(unOwnConfig);
        DataSort.SortDebrisCard(_data, type);
        if (unOwnConfig != null)
            _data.Insert(0, unOwnConfig);
        // The type is stored only after sorting, and later data assignments reuse it.
        currSortType = type;
        clipView.ResetAllItem(_data);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            clipView.Show(isShow);
            // Trace from the start: the first Show scrolls to the top and clears the flag, the
            // next Show refreshes and sets it again. Without a detail tap, the two behaviours
            // alternate.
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
        }
    }
}
