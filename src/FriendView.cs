/*
 * Builds the friends panel with four tabs (friends, strangers, friend requests and a name search),
 * each tab a child view made over its own "Tab/..." object. InitStatic finds the toggles, labels
 * and child views, and AddEvent wires each toggle so that a toggle turning on calls ShowTab.
 * ShowTab hides all four child views and then shows the chosen one, recording it in currTab so the
 * next Show reopens the same tab. The panel and each tab report button clicks only through their
 * onClickBtn delegates, passing the clicked object's name. The friend and stranger tabs fill their
 * lists from UIDataManager, fetching through Cmds1 when nothing is cached.
 */
using UnityEngine;
using System.Collections.Generic;
public class FriendView : BasePanel
{
    /// <summary>
    /// Each value keys one toggle in tabToggle and selects one child view in ShowTab.
    /// </summary>
    public enum Tab
    {
        Friend,
        Stranger,
        FriendReq,
        FriendFind,
    }

    private Tab _currTab;
    /// <summary>
    /// 当前选中的Tab
    /// </summary>
    public Tab currTab
    {
        get
        {
            return _currTab;
        }
        set
        {
            _currTab = value;
        }
    }
    /// <summary>
    /// Gets the clicked object's name, e.g. "Btn_Close"; clicks are dropped while it is unset.
    /// </summary>
    public StringDelegate onClickBtn;
    public GameObject CloseBtn;

    public FriendTabView friendTab;
    public StrangerTabView strangerTab;
    public FriendReqTabView friendReqTab;
    public FriendFindView friendFindTab;
    /// <summary>
    /// Holds one toggle for each of the four Tab values, so indexing it with a Tab value from this
    /// enum cannot miss.
    /// </summary>
    public Dictionary<Tab, UIToggle> tabToggle;
    UILabel countLabel;

    public FriendView(GameObject go) : base(go)
    {
    }


    /// <summary>
    /// The child paths are fixed; a missing child makes Find return null and the following
    /// GetComponent or gameObject access throw.
    /// </summary>
    protected override void InitStatic()
    {
       
        tabToggle = new Dictionary<Tab, UIToggle>();
        tabToggle.Add(Tab.Friend, mTrans.Find("TabBtns/Friend").GetComponent<UIToggle>());
        tabToggle.Add(Tab.Stranger, mTrans.Find("TabBtns/Stranger").GetComponent<UIToggle>());
        tabToggle.Add(Tab.FriendReq, mTrans.Find("TabBtns/FriendReq").GetComponent<UIToggle>());
        tabToggle.Add(Tab.FriendFind, mTrans.Find("TabBtns/FriendFind").GetComponent<UIToggle>());
        countLabel = mTrans.Find("Label_Count").GetComponent<UILabel>();
        // Stays blank until SetCount is called.
        countLabel.text = string.Empty;
        CloseBtn = mTrans.Find("Btn_Close").gameObject;
        GameObject go = mTrans.Find("Tab/Friend").gameObject;
        friendTab = new FriendTabView(go);
        go = mTrans.Find("Tab/Stranger").gameObject;
        strangerTab = new StrangerTabView(go);
        go = mTrans.Find("Tab/FriendReq").gameObject;
        friendReqTab = new FriendReqTabView(go);
         go = mTrans.Find("Tab/FriendFind").gameObject;
        friendFindTab = new FriendFindView(go);
    }
    protected override void AddEvent()
    {
        MouseClickEvent.Get(CloseBtn).onClick = OnBtnClicked;
        // Each registration passes its own Tab value, which comes back boxed as the ToggleTab
        // argument.
        UIChangeEvent.Add(tabToggle[Tab.Friend], ToggleTab, Tab.Friend);
        UIChangeEvent.Add(tabToggle[Tab.Stranger], ToggleTab, Tab.Stranger);
        UIChangeEvent.Add(tabToggle[Tab.FriendReq], ToggleTab, Tab.FriendReq);
        UIChangeEvent.Add(tabToggle[Tab.FriendFind], ToggleTab, Tab.FriendFind);
    }
    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
    }
    void ToggleTab(object tab)
    {
        // Unboxes the enum passed at registration through its underlying int.
        Tab t = (Tab)(int)tab;
        // A toggle being switched off also raises a change, so only the toggle that became
        // selected opens its tab.
        if (tabToggle[t].value == true)
            ShowTab(t);
    }
    public void SetCount(int count, int countMax)
    {
        // For example, count 12 and countMax 50 show "12/50".
        countLabel.text = string.Format("{0}/{1}", count, countMax);
    }
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow == true)
        {
            // Shows the content first, then marks the matching toggle so the buttons agree with
            // what is shown.
            ShowTab(currTab);
            if (tabToggle.ContainsKey(currTab))
                tabToggle[currTab].value = true;
        }
    }
    public void ShowTab(Tab tab)
    {
        // Recorded first so Show and later reopenings use this tab.
        currTab = tab;
        // All four are hidden before one is shown, so two tabs are never visible together; a value
        // outside the enum leaves all of them hidden.
        friendTab.Show(false);
        strangerTab.Show(false);
        friendReqTab.Show(false);
        friendFindTab.Show(false);
        switch (tab)
        {
            case Tab.Friend:
                friendTab.Show(true);
                break;
            case Tab.Stranger:
                strangerTab.Show(true);
                break;
            case Tab.FriendReq:
                friendReqTab.Show(true);
                break;
            case Tab.FriendFind:
                friendFindTab.Show(true);
                break;
        }
    }
}
/// <summary>
/// Search tab with a name input and a confirm button; the click reports only the button's name, and
/// the typed text stays in InputName.
/// </summary>
public class FriendFindView : BaseView
{
    GameObject comfirmBtn;
    public UIInput InputName;
    public StringDelegate onClickBtn;

    public FriendFindView(GameObject go)
        : base(go)
    {
    }
    protected override void InitStatic()
    {
        comfirmBtn = mTrans.Find("Btn_Comfirm").gameObject;
        InputName = mTrans.Find("InputName").GetComponent<UIInput>();
    }
    protected override void AddEvent()
    {
        MouseClickEvent.Get(comfirmBtn).onClick = OnBtnClicked;
    }
    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
    }
}
/// <summary>
/// One list row showing a player's name, level, arena rank and head-hero card, reused by the
/// friend, stranger and request lists.
/// </summary>
public class FriendMemberItem : BaseItem
{
    UILabel nameLabel, guildlLabel, levelLabel, rankLabel;
    CardGridItem cardGrid;
    public FriendInfo vo;

    public FriendMemberItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {

    }

    protected override void InitStatic()
    {
        base.InitStatic();
        nameLabel = mTrans.Find("Name/Label").GetComponent<UILabel>();
        guildlLabel = mTrans.Find("Guild/Label").GetComponent<UILabel>();
        levelLabel = mTrans.Find("Level/Label").GetComponent<UILabel>();
        rankLabel = mTrans.Find("Rank/Label").GetComponent<UILabel>();
        cardGrid = new CardGridItem(mTrans.Find("Icon").gameObject, null);
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // Set before the base call so any refresh the base runs reads the new data; anything that
        // is not a FriendInfo gives null.
        vo = itemVO as FriendInfo;
        base.UpdateItemVO(itemVO);
    }
    public override void Update()
    {
        // With a null vo the labels keep whatever they showed before.
        if (vo != null)
        {
            rankLabel.text = vo.JjcRank.ToString();
            // A level of 30 shows as "LV.30"; the guild label is always cleared.
            levelLabel.text = "LV." + vo.Level.ToString();
            nameLabel.text = vo.Nick;
            guildlLabel.text = string.Empty;

            HeroConfig config = vo.HeadHero.GetHeroConfigFromSimple();
            cardGrid.ResetItemVO(config);
        }
    }
}
/// <summary>
/// Friend-request list with confirm and refuse buttons, one row per line, scrolled back to the top
/// on every show.
/// </summary>
public class FriendReqTabView : BaseView
{
    public ClipView clipView;
    GameObject confirmBtn, refuseBtn;
    public StringDelegate onClickBtn;

    public FriendReqTabView(GameObject go)
        : base(go)
    {

    }

    protected override void InitStatic()
    {
        confirmBtn = mTrans.Find("Btn_Confirm").gameObject;
        refuseBtn = mTrans.Find("Btn_Refuse").gameObject;
        // The list is built over the tab's own object, one row per line with 5-unit padding.
        clipView = new ClipView(mGO);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;
    }
    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        FriendMemberItem item = new FriendMemberItem(itemGO, itemVO);
        return item;
    }
    protected override void AddEvent()
    {
        clipView.onClickItem = OnClickItem;
        MouseClickEvent.Get(confirmBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(refuseBtn).onClick = OnBtnClicked;
    }

    void OnClickItem(BaseItem source)
    {

    }
    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow == true)
        {
            clipView.Show(isShow);
            clipView.ScrollValue = 0;
        }
    }
}
/// <summary>
/// Friend list with delete, connect and detail buttons; on show it refetches the friend data when
/// nothing is cached or the friend news flag is raised.
/// </summary>
public class FriendTabView : BaseView
{
    public ClipView clipView;
    GameObject deleteBtn, connectBtn, detailBtn;
    public StringDelegate onClickBtn;
    /// <summary>
    /// Flips on every show: the first show scrolls to the top and clears it, the next keeps the
    /// scroll and sets it again, so the reset happens on every other show.
    /// </summary>
    public bool scrollToTop = true;

    /// <summary>
    /// 好友列表
    /// </summary>
    /// <param name="go"></param>
    public FriendTabView(GameObject go)
        : base(go)
    {

    }

    protected override void InitStatic()
    {

        deleteBtn = mTrans.Find("Btn/Delete").gameObject;
        connectBtn = mTrans.Find("Btn/Connect").gameObject;
        detailBtn = mTrans.Find("Btn/Detail").gameObject;
        clipView = new ClipView(mGO);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;
    }
    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        FriendMemberItem item = new FriendMemberItem(itemGO, itemVO);
        return item;
    }
    protected override void AddEvent()
    {
        clipView.onClickItem = OnClickItem;
        MouseClickEvent.Get(deleteBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(connectBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(detailBtn).onClick = OnBtnClicked;
    }

    void OnClickItem(BaseItem source)
    {

    }
    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow == true)
        {
            // ContainsKey is checked first so a missing news entry does not throw; either a null
            // cache or a set flag leads to a refetch.
            if (UIDataManager.Instance.friendBag == null || (MainSceneManager.HasNews.ContainsKey(MainSceneIDEnum.Friend) && MainSceneManager.HasNews[MainSceneIDEnum.Friend]))
            {
                GetFriendList();
                // Cleared right after the request is sent, so the next show does not refetch
                // unless the flag is raised again.
                MainSceneManager.SetHasNews(MainSceneIDEnum.Friend, false);
            }

            clipView.Show(isShow);
            if (scrollToTop)
            {
                scrollToTop = false;
                clipView.ScrollValue = 0;
            }
            else
            {
                scrollToTop = true;
            }
        }
    }
    void GetFriendList()
    {
        // The callback only stores the result in UIDataManager.
        Cmds1.GetFriendList((FriendBag data) =>
        {
            UIDataManager.Instance.friendBag = data;
        });
    }
}
/// <summary>
/// List of other players with add, connect and detail buttons; the list is requested once and then
/// kept in UIDataManager.strangers.
/// </summary>
public class StrangerTabView : BaseView
{
    public ClipView clipView;
    GameObject addBtn, connectBtn, detailBtn;
    public StringDelegate onClickBtn;
    public bool scrollToTop = true;

    public StrangerTabView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        addBtn = mTrans.Find("Btn/Add").gameObject;
        connectBtn = mTrans.Find("Btn/Connect").gameObject;
        detailBtn = mTrans.Find("Btn/Detail").gameObject;
        clipView = new ClipView(mGO);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;
    }
    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        FriendMemberItem item = new FriendMemberItem(itemGO, itemVO);
        return item;
    }
    protected override void AddEvent()
    {
        MouseClickEvent.Get(addBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(connectBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(detailBtn).onClick = OnBtnClicked;
    }
    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow == true)
        {
            clipView.Show(isShow);
            if (scrollToTop)
            {
                scrollToTop = false;
                clipView.ScrollValue = 0;
            }
            else
            {
                scrollToTop = true;
            }
            // Only a null cache starts a request; an empty list counts as loaded.
            if (UIDataManager.Instance.strangers == null)
            {
                // The loading overlay stays up until the callback hides it.
                UITool.ShowLoading(true,true);
                Cmds1.RandomHelpRoles((List<FriendInfo> roleList) =>
                {
                    UITool.ShowLoading(false,true);
                    UIDataManager.Instance.strangers = roleList;
                    // The fetched list both fills the cache and rebuilds the rows.
                    clipView.ResetAllItem(roleList);
                });
            }
        }
    }
}
