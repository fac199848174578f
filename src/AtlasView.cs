/*
 * Collection panel with four tab toggles. Each tab filters the card list by the base-config
 * country, where country = tab index + 1. The dataSource setter filters again at once for the
 * current tab. ShowTab filters and scrolls to the top only when the tab changes or dataChange is
 * set; otherwise it restores the scroll position saved on hide. The count label shows seen cards
 * over all cards in the tab.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class AtlasView : BasePanel
{

    public enum Tab
    {
        SHUGUO, WUGUO, WEIGUO, QUNYING,
    }

    /// <summary>
    /// When true, the next ShowTab rebuilds the list even for the same tab; ShowTab clears it
    /// again.
    /// </summary>
    public bool dataChange;
    public StringDelegate onClickBtn;
    public ClipView clipView;

    private GameObject closeBtn;
    public Dictionary<Tab, UIToggle> tabToggle;
    private List<CardItemConfig> mData;
    public UILabel count;
    private Tab _curtab;
    /// <summary>
    /// Saved when the panel hides, and restored when it is shown again on the same tab with
    /// unchanged data.
    /// </summary>
    float lastScrollValue;
    UIScrollBar myscrollBar;
    GameObject Panel;
    //筛选出的一列表
    List<CardItemConfig> currentList;
    int total;
    int cur;
    public AtlasView( GameObject go )
        : base( go )
    {
        mData = new List<CardItemConfig>( );
    }

    public Tab currTab
    {
        get { return _curtab; }
        // Only stores the tab; it does not rebuild the list.
        set
        {
            _curtab = value;
        }
    }

    public List<CardItemConfig> dataSource
    {
        get { return mData; }
        set
        {
            mData = value;
            // Filters again at once for the current tab, without resetting scroll or dataChange.
            showItemByTab( currTab );
        }
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        count = mTrans.Find("Bag/count/Label").gameObject.GetComponent<UILabel>();
        tabToggle = new Dictionary<Tab, UIToggle>();
        tabToggle.Add(Tab.SHUGUO, mTrans.Find("TabBtns/btn1").GetComponent<UIToggle>());
        tabToggle.Add(Tab.WUGUO, mTrans.Find("TabBtns/btn2").GetComponent<UIToggle>());
        tabToggle.Add(Tab.WEIGUO, mTrans.Find("TabBtns/btn3").GetComponent<UIToggle>());
        tabToggle.Add(Tab.QUNYING, mTrans.Find("TabBtns/btn4").GetComponent<UIToggle>());

        clipView = new ClipView( mTrans.Find( "Bag/ClipView" ).gameObject );
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2( 9f, 44f );
        // Six cells per row.
        clipView.MaxPerLine = 6;
        myscrollBar = mTrans.Find("Bag/ClipView/ScrollBar").GetComponent<UIScrollBar>();
        Panel = mTrans.Find("Bag/ClipView/Panel").gameObject;
    }

    private BaseItem CreateItem( GameObject itemGO,object itemVO){
        BaseItem bag = new AtlasGridItem(itemGO, itemVO);
		// Each new cell starts unselected.
		bag.toggleValue = false;
        return bag;
    }
    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        UIChangeEvent.Add(tabToggle[Tab.SHUGUO], ToggleTab, Tab.SHUGUO);
        UIChangeEvent.Add(tabToggle[Tab.WUGUO], ToggleTab, Tab.WUGUO);
        UIChangeEvent.Add(tabToggle[Tab.WEIGUO], ToggleTab, Tab.WEIGUO);
        UIChangeEvent.Add(tabToggle[Tab.QUNYING], ToggleTab, Tab.QUNYING);
        clipView.onClickItem = OnClickBagItem;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn( source.name );
    }

    /// <summary>
    /// Builds a level-1 HeroConfig at the card's quality. A card with IsShow 0 shows a floating
    /// message instead of the detail view.
    /// </summary>
    private void OnClickBagItem(BaseItem source)
    {
        if (source.itemVO == null)
        {
            return;
        }
        CardItemConfig card = source.itemVO as CardItemConfig;
        CardsConfig cardConfig = UIDataManager.Instance.GetHeroBaseConfigByName(card.Name);
        HeroSimpleConfig simConfig = cardConfig.CardsToSimple();
        simConfig.Quality = card.Quality;
        HeroConfig config = simConfig.GetHeroConfigFromSimple(true);
        config.Level = 1;
        if (card.IsShow == 0)
        {
            UITool.ShowFloatMsg("尚未投放，敬请期待", 2.0f);
            return;
        }
        UITool.ShowCardDetail(config, CardAttributelView.Tab.Atlas);
    }

    private void ToggleTab(object tab)
    {
        Tab key = (Tab)tab;
        // Acts only when a toggle turns on and the tab really changes, so the previous tab's off
        // event and a repeat selection are ignored.
        if (tabToggle[key].value && currTab != key)
        {
            moveToTop();
            ShowTab(key);
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            // ShowTab runs before the toggle is set, so the toggle's change handler finds currTab
            // already equal and does nothing.
            ShowTab(currTab);
            if (tabToggle.ContainsKey(currTab))
            {
                tabToggle[currTab].value = true;
            }
        }
        else
        {
            lastScrollValue = clipView.ScrollValue;
        }
    }

    void moveToTop()
    {
        clipView.ScrollValue = 0;
    }

    public void ShowTab(Tab tab)
    {
        // Same tab with unchanged data restores the scroll position saved on the last hide instead
        // of rebuilding.
        if (_curtab == tab && dataChange == false)
        {
            clipView.ScrollValue = lastScrollValue;
            return;
        }
        UnityEngine.Debug.Log("datachange " + dataChange);
        currTab = tab;
        showItemByTab( currTab );
        moveToTop();
        dataChange = false;
        switch (tab)
        {
            case Tab.SHUGUO:
                break;
            case Tab.WUGUO:
                break;
            case Tab.WEIGUO:
                break;
            case Tab.QUNYING:
                break;
            default:
                break;
        }
    }

    public void showItemByTab(Tab value)
    {
        // Country in the base config is 1-based: SHUGUO (0) matches 1 and QUNYING (3) matches 4.
        // cur counts cards with a non-zero CardSeen, e.g. 12 matching cards with 5 seen shows
        // "5/12".
        cur = total = 0;
        if (currentList != null)
        {
            currentList.Clear();
        }
        currentList = new List<CardItemConfig>();
        foreach (CardItemConfig card in mData)
        {
            CardsConfig cardConfig = UIDataManager.Instance.GetHeroBaseConfigByName(card.Name);
            if (cardConfig.BaseData.Country == ((int)value) +1)
            {
                currentList.Add(card);
                if (card.CardSeen != 0)
                {
                    cur++;
                }
            }
        }
        total = currentList.Count;
        // Passes the list view a separate copy of the filtered list.
        clipView.ResetAllItem<CardItemConfig>((currentList.ToList()));
        count.text = cur.ToString() + "/" + total.ToString();
    }

    /// <summary>
    /// Orders two entries with the same name by quality, highest first; different names, or either
    /// value null, compare as equal (0).
    /// </summary>
    private int SortHeroByCountry(CardItemConfig a, CardItemConfig b)
    {
        if (a != null && b != null && a.Name == b.Name)
        {
            if (a.Quality > b.Quality)
            {
                return -1;
            }
            else if (a.Quality < b.Quality)
            {
                return 1;
            }
        }
        return 0;
    }
}
