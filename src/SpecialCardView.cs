/*
 * Shows three tabbed grids of featured hero cards, each filled from a comma-separated name list in
 * the show-card config. InitStatic binds the tab toggles and grid views, AddEvent wires the close
 * button and toggles, and Show opens on the first tab. If the show-card config is not loaded, Show
 * fetches it behind a loading overlay and builds the grids in the callback; otherwise the grids
 * are built only on the first show. Each card is shown at the highest quality in its level data,
 * and clicking one opens its detail on the atlas tab.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class SpecialCardView : BaseView
{
    public enum Tab
    {
        Tab1,
        Tab2,
        Tab3
    }

    public Dictionary<Tab, UIToggle> tabToggle;
    GameObject closeBtn;
    public ClipView tab1View;
    public ClipView tab2View;
    public ClipView tab3View;
    List<HeroConfig> tab1CardVOList;
    List<HeroConfig> tab2CardVOList;
    List<HeroConfig> tab3CardVOList;
    /// <summary>
    /// Set on the first Show so later shows reuse the built grids instead of rebuilding them.
    /// </summary>
    bool Init = false;
    public SpecialCardView(GameObject go) : base(go) { }

    public Tab currTab
    {
        get; set;
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;

        tabToggle = new Dictionary<Tab, UIToggle>();
        tabToggle.Add(Tab.Tab1, mTrans.Find("TabBtns/Tab1").GetComponent<UIToggle>());
        tabToggle.Add(Tab.Tab2, mTrans.Find("TabBtns/Tab2").GetComponent<UIToggle>());
        tabToggle.Add(Tab.Tab3, mTrans.Find("TabBtns/Tab3").GetComponent<UIToggle>());
        GameObject tabGO = mTrans.Find("Tab/Tab1").gameObject;
        tab1View = new ClipView(tabGO);
        tab1View.createItem = CreateItem;
        tab1View.onClickItem = OnClickCardItem;
        // The grid lays out three cards per row with this spacing; the other two grids use the
        // same settings.
        tab1View.Padding = new Vector2(10f, 15f);
        tab1View.MaxPerLine = 3;

        tabGO = mTrans.Find("Tab/Tab2").gameObject;
        tab2View = new ClipView(tabGO);
        tab2View.createItem = CreateItem;
        tab2View.onClickItem = OnClickCardItem;
        tab2View.Padding = new Vector2(10f, 15f);
        tab2View.MaxPerLine = 3;

        tabGO = mTrans.Find("Tab/Tab3").gameObject;
        tab3View = new ClipView(tabGO);
        tab3View.createItem = CreateItem;
        tab3View.onClickItem = OnClickCardItem;
        tab3View.Padding = new Vector2(10f, 15f);
        tab3View.MaxPerLine = 3;
    }

    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        return new CardGridItem(itemGO, itemVO) { toggleValue = false };
    }

    void OnClickCardItem(BaseItem source)
    {
        HeroConfig selectConfig = source.itemVO as HeroConfig;

        UITool.ShowCardDetail(source.itemVO, CardAttributelView.Tab.Atlas);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn, 1).onClick = OnBtnClicked;

        UIChangeEvent.Add(tabToggle[Tab.Tab1], ToggleTab, Tab.Tab1);
        UIChangeEvent.Add(tabToggle[Tab.Tab2], ToggleTab, Tab.Tab2);
        UIChangeEvent.Add(tabToggle[Tab.Tab3], ToggleTab, Tab.Tab3);
    }

    void OnBtnClicked(GameObject source)
    {
        Show(false);
    }

    void ToggleTab(object tab)
    {
        Tab curTab = (Tab)tab;
        // The view changes only when a toggle switches on for a tab other than the current one.
        // Toggles switching off are skipped, and so is the toggle that Show sets after calling
        // ShowTab.
        if (tabToggle[curTab].value && currTab != curTab)
        {
            ShowTab(curTab);
        }
    }

    public void ShowTab(Tab tab)
    {
        // Every grid is hidden first and then only the chosen one is shown, so one tab is visible
        // at a time.
        currTab = tab;
        tab1View.Show(false);
        tab2View.Show(false);
        tab3View.Show(false);
        switch (tab)
        {
            case Tab.Tab1:
                tab1View.Show(true);
                break;
            case Tab.Tab2:
                tab2View.Show(true);
                break;
            case Tab.Tab3:
                tab3View.Show(true);
                break;
        }
    }

    /// <summary>
    /// Reads ShowCardConfig, so it must run after that config is set, which Show ensures.
    /// </summary>
    public void GetSpCardConfig()
    {
        #region 导向牌展示
        // Names are split on both the ASCII comma and the full-width comma, and empty pieces are
        // dropped, so "A,,B，" yields A and B.
        List<string> tab1CardNameList = UIDataManager.Instance.ShowCardConfig.Point3Hero.Split(new string[] { ",", "，" }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
        List<string> tab2CardNameList = UIDataManager.Instance.ShowCardConfig.Point4Hero.Split(new string[] { ",", "，" }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
        List<string> tab3CardNameList = UIDataManager.Instance.ShowCardConfig.Point5Hero.Split(new string[] { ",", "，" }, System.StringSplitOptions.RemoveEmptyEntries).ToList();

        tab1CardVOList = new List<HeroConfig>();
        for (int i = 0, count = tab1CardNameList.Count; i < count; i++)
        {
            var cardName = tab1CardNameList[i];
            var cardConfig = UIDataManager.Instance.GetHeroBaseConfigByName(cardName);
            // The base config is looked up first to read its level data. The highest Quality found
            // there picks which HeroConfig to show; for example, qualities 0, 1 and 2 give quality
            // 2.
            HeroConfig heroConfig = UIDataManager.Instance.GetHeroBaseConfigByName(cardName,
                cardConfig.LvData.Max(a => a.Quality));
            tab1CardVOList.Add(heroConfig);
        }

        // ResetAllItem replaces the grid's items with this list. The next two blocks repeat the
        // same steps for the other tabs.
        tab1View.ResetAllItem(tab1CardVOList);

        tab2CardVOList = new List<HeroConfig>();
        for (int i = 0, count = tab2CardNameList.Count; i < count; i++)
        {
            var cardName = tab2CardNameList[i];
            var cardConfig = UIDataManager.Instance.GetHeroBaseConfigByName(cardName);
            HeroConfig heroConfig = UIDataManager.Instance.GetHeroBaseConfigByName(cardName,
                cardConfig.LvData.Max(a => a.Quality));
            tab2CardVOList.Add(heroConfig);
        }
        tab2View.ResetAllItem(tab2CardVOList);

        tab3CardVOList = new List<HeroConfig>();
        for (int i = 0, count = tab3CardNameList.Count; i < count; i++)
        {
            var cardName = tab3CardNameList[i];
            var cardConfig = UIDataManager.Instance.GetHeroBaseConfigByName(cardName);
            HeroConfig heroConfig = UIDataManager.Instance.GetHeroBaseConfigByName(cardName,
                cardConfig.LvData.Max(a => a.Quality));
            tab3CardVOList.Add(heroConfig);
        }
        tab3View.ResetAllItem(tab3CardVOList);
        #endregion
    }
    public override void Show(bool isShow)
    {

        base.Show(isShow);

        if (isShow)
        {
            // Every show resets to the first tab before the toggle is set, so the toggle callback
            // finds the tab already current.
            currTab = Tab.Tab1;
            ShowTab(currTab);
            if (tabToggle.ContainsKey(currTab))
            {
                tabToggle[currTab].value = true;
            }

            if (UIDataManager.Instance.ShowCardConfig == null)
            {

                UITool.ShowLoading(true, true);
                // The grids are filled only when the config arrives, and the loading overlay is
                // cleared in the same callback.
                Cmds1.GetShowCard(param =>
                {
                    UIDataManager.Instance.ShowCardConfig = param;
                    GetSpCardConfig();
                    UITool.ShowLoading(false, true);
                });
            }
            else if (!Init)
            {
                GetSpCardConfig();
            }

            // Init is set even while the fetch is pending. The else-if branch runs only when the
            // config was already loaded.
            Init = true;
        }
    }
}
