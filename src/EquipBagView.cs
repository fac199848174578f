/*
 * Equipment bag panel with six tab pages, one per Tab value. Each page is a ClipView grid, five
 * items per row, built from EquipGridItem cells. Toggle buttons switch the visible page. Clicking
 * a filled cell sends OPEN_EquipDetail with that cell's data. The close button passes its
 * GameObject name to onClickBtn for the mediator to handle.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

public class EquipBagView : BasePanel
{
    public StringDelegate onClickBtn;
    public GameObject closeBtn;

    private Dictionary<EquipmentType, List<EquipmentConfig>> configData;

    public enum Tab
    {
        Weapon,
        Armor,
        Headwear,
        Necklace,
        Shoes,
        Ring
    }

    public Tab currTab { get; set; }

    private Dictionary<Tab, UIToggle> tabToggle;
    private List<ClipView> tabList;

    public EquipBagView(GameObject go)
        : base(go)
    {
        currTab = EquipBagView.Tab.Weapon;
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        tabToggle = new Dictionary<Tab, UIToggle>();
        tabList = new List<ClipView>();
        // Child names "Tab/0" to "Tab/5" and "TabBtns/0" to "TabBtns/5" must exist. Their indices
        // must match the order of the Tab enum.
        for (int i = 0; i < 6; i++)
        {
            ClipView item = new ClipView(mTrans.Find("Tab/" + i).gameObject);
            item.createItem = CreateItem;
            item.onClickItem = OnClickItem;
            item.Padding = new Vector2(5, 5);
            item.MaxPerLine = 5;
            tabList.Add(item);
            Tab tab = (Tab)i;
            var toggle = mTrans.Find("TabBtns/" + i).GetComponent<UIToggle>();
            // The tab value is bound as the handler's argument, so ToggleTab can tell which toggle
            // changed.
            UIChangeEvent.Add(toggle, ToggleTab, tab);
            tabToggle.Add(tab, toggle);
        }
    }

    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        EquipGridItem item = new EquipGridItem(itemGO, itemVO);
        return item;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    private void OnClickItem(BaseItem source)
    {
        if (source.itemVO == null)
        {
            return;
        }
        Facade.Instance.SendNotification(NotiConst.OPEN_EquipDetail, source.itemVO);
    }

    private void ToggleTab(object tab)
    {
        Tab tp = (Tab)tab;
        // A tab switch fires events on both toggles. Only the toggle that turned on and is not
        // already the current tab reacts, and the page's scroll is reset to the top.
        if (tabToggle[tp].value && currTab != tp)
        {
            ShowTab(tp, true);
        }    
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {
            if (tabToggle.ContainsKey(currTab))
            {
                // Setting the toggle value can raise ToggleTab. It returns early because currTab
                // already equals the tab.
                tabToggle[currTab].value = true;
            }
            // Called without toTop, so reopening keeps the page's earlier scroll position.
            ShowTab(currTab);
        }
    }

    /// <summary>
    /// Show Tab
    /// </summary>
    public void ShowTab(Tab tab, bool toTop = false)
    {
        currTab = tab;
        int t = (int)tab;
        for (int i = 0,iMax = tabList.Count; i<iMax; i++)
        {
            ClipView item = tabList[i];
            // Only the page whose index equals the tab's enum value is shown; all other pages are
            // hidden.
            if (i == t)
            {
                item.Show(true);
                if (toTop)
                {
                    item.ScrollValue = 0;
                }
            }
            else
            {
                item.Show(false);
            }
        }
    }

    /// <summary>
    /// The index must be between 0 and 5, because it selects both the equipment type and the
    /// ClipView page.
    /// </summary>
    public void UpdateData(int i)
    {
        List<EquipmentConfig> list = DataReader.GetAllEquipByType((EquipmentType)i);
        tabList[i].ResetAllItem(list);
    }
}
