/*
 * Guild panel that owns every guild sub-view and switches between them on two tab levels: MainTab
 * picks one of three root objects, and Tab picks a page or opens a dialog within them. ShowTab
 * refuses pages not yet open and shows dialogs on top without changing currTab. Otherwise it hides
 * the ten page views and shows the chosen one, going through MainToggleTab for MyGuild and
 * GuildList. MainToggleTab refuses MyGuild without a guild config. Show reopens currTab and syncs
 * its toggle.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildView : BasePanel 
{
    /// <summary>
    /// Invoked by the close button only when set.
    /// </summary>
    public VoidDelegate onClickCloseBtn;
    public MyGuildView myGuildView;
    public GuildStoreView storeView;
    public GuildSkillView skillView;
    public GuildActivityView activityView;
    public GuildDesSettingView guilDdesView;
    public GuildMemberView memberView;
    public GuildEnrollCheckView enrollCheckView;
    public GuildContributionView contributionView;
    public GuildActivityViewContent activityViewContent;
    public GuildListView guildListView;
    public CreatGuildView creatGuildView;
    public SearchGuildView searchGuildView;
    public GuildIconSettingView guildIconSettingView;

    GameObject Myguild;
    GameObject GuildList;
    GameObject GuildIconSetting;
 
    /// <summary>
    /// Inner tab toggles. Only five tabs have one, so lookups for any other tab need ContainsKey.
    /// </summary>
    public Dictionary<Tab, UIToggle> tabToggle; 
    /// <summary>
    /// Left-side toggles for MyGuild and GuildList; GuildIconSetting has none.
    /// </summary>
    public Dictionary<MainTab, UIToggle> LeftTabToggle;

    GameObject closeBtn;

    public enum MainTab
    {
        MyGuild,
        GuildList,
        GuildIconSetting,
    }

    public enum Tab
    {
        MyGuild,
        GuildSkill,
        GuildStore,
        GuildActivity,
        GuildDesSetting,
        GuildList,
        Member,
        EnrollCheck,
        CreatGuild,
        SearchGuild,
        GuildIconSetting,
        Contribution,
        GuildActivityContent,

    }

    /// <summary>
    /// Last page shown by ShowTab; dialogs leave it unchanged. It starts as MyGuild, the enum's
    /// first member.
    /// </summary>
    public Tab currTab   { get; set; }

    public MainTab currMainTab { get; set; }

    public GuildView(GameObject go):base(go) { } 

    protected override void InitStatic()
    {
        Myguild = mTrans.Find("Tab/Myguild").gameObject;
        GuildList = mTrans.Find("Tab/GuildList").gameObject;
        GuildIconSetting = mTrans.Find("Tab/GuildIconSetting").gameObject;

        closeBtn = mTrans.Find("Btn_Close").gameObject;
        tabToggle = new Dictionary<Tab, UIToggle>();
        tabToggle.Add(Tab.MyGuild, mTrans.Find("Tab/Myguild/TabBtns/MyGuild").GetComponent<UIToggle>());
        tabToggle.Add(Tab.GuildStore, mTrans.Find("Tab/Myguild/TabBtns/GuildStore").GetComponent<UIToggle>());
        tabToggle.Add(Tab.GuildSkill, mTrans.Find("Tab/Myguild/TabBtns/GuildSkill").GetComponent<UIToggle>());
        tabToggle.Add(Tab.GuildActivity, mTrans.Find("Tab/Myguild/TabBtns/GuildActivity").GetComponent<UIToggle>());
        tabToggle.Add(Tab.Member, mTrans.Find("Tab/Myguild/TabBtns/GuildMeber").GetComponent<UIToggle>());


        myGuildView = new MyGuildView(mTrans.Find("Tab/Myguild/MyGuild").gameObject);
        storeView = new GuildStoreView(mTrans.Find("Tab/Myguild/GuildStore").gameObject);
        skillView = new GuildSkillView(mTrans.Find("Tab/Myguild/GuildSkill").gameObject);
        activityView = new GuildActivityView(mTrans.Find("Tab/Myguild/GuildActivity").gameObject);
        guilDdesView = new GuildDesSettingView(mTrans.Find("Tab/Myguild/GuildDesSetting").gameObject);
        memberView = new GuildMemberView(mTrans.Find("Tab/Myguild/Member").gameObject);
        enrollCheckView = new GuildEnrollCheckView(mTrans.Find("Tab/Myguild/EnrollCheck").gameObject);
        contributionView = new GuildContributionView(mTrans.Find("Tab/Myguild/GuildContribution").gameObject);
        activityViewContent = new GuildActivityViewContent(mTrans.Find("Tab/Myguild/ActivityContent").gameObject);
        guildListView = new GuildListView(mTrans.Find("Tab/GuildList/GuildList").gameObject);
        creatGuildView = new CreatGuildView(mTrans.Find("Tab/GuildList/CreateGuild").gameObject);
        searchGuildView = new SearchGuildView(mTrans.Find("Tab/GuildList/SearchGuild").gameObject);
        guildIconSettingView = new GuildIconSettingView(mTrans.Find("Tab/GuildIconSetting").gameObject);

        LeftTabToggle = new Dictionary<MainTab, UIToggle>();
        LeftTabToggle.Add(MainTab.MyGuild, mTrans.Find("TabBtns/TabBtn1").GetComponent<UIToggle>());
        LeftTabToggle.Add(MainTab.GuildList, mTrans.Find("TabBtns/TabBtn2").GetComponent<UIToggle>());
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn, 1f).onClick = OnCloseBtnClicked;

        // Four inner toggles report changes to ToggleTab with their tab as the argument; the
        // GuildStore toggle is not registered here.
        UIChangeEvent.Add(tabToggle[Tab.MyGuild], ToggleTab, Tab.MyGuild);
        UIChangeEvent.Add(tabToggle[Tab.GuildActivity], ToggleTab, Tab.GuildActivity);
        UIChangeEvent.Add(tabToggle[Tab.GuildSkill], ToggleTab, Tab.GuildSkill);
        UIChangeEvent.Add(tabToggle[Tab.Member], ToggleTab, Tab.Member);
        
        // Left tabs use clicks rather than change events and are routed by object name.
        MouseClickEvent.Get(mTrans.Find("TabBtns/TabBtn1").gameObject, 1f).onClick = MainTabClcik;
        MouseClickEvent.Get(mTrans.Find("TabBtns/TabBtn2").gameObject, 1f).onClick = MainTabClcik;
    }

    private void OnCloseBtnClicked(GameObject source)
    {
        if (onClickCloseBtn!=null)
        {
            onClickCloseBtn();
        }
    }


    private void MainTabClcik(GameObject source)
    {
        switch (source.name)
        {
            case "TabBtn1":
                MainToggleTab(MainTab.MyGuild);
                break;
            case "TabBtn2":
                MainToggleTab(MainTab.GuildList);
                break;
        }
    }

    /// <summary>
    /// The argument must be a MainTab. MyGuild is refused with a message when there is no guild
    /// config.
    /// </summary>
    private void MainToggleTab(object tab)
    {
        MainTab mTab = (MainTab)tab;
         if(mTab == MainTab.MyGuild)
         {
             if(UIDataManager.Instance.sociatyConfig == null)
             {
                 UITool.ShowFloatMsg("你没有公会",2);
                 return;
             }
         }
        // The icon-setting root opens over the current root without deactivating it, and returns
        // before the other roots are hidden.
        if (mTab == MainTab.GuildIconSetting)
        {
            GuildIconSetting.SetActive(true);
            guildIconSettingView.Show(true);
            return;
        }

        // All three roots are hidden before the chosen one is activated, so only one root is
        // active past this point.
        Myguild.SetActive(false);
        GuildList.SetActive(false);
        GuildIconSetting.SetActive(false);

        switch (mTab)
        {
            case MainTab.MyGuild:
                LeftTabToggle[MainTab.MyGuild].value = true;
                Myguild.SetActive(true);
                // The inner page shown is the first one, in this order, whose toggle is on. The
                // GuildStore toggle shows myGuildView, and with no toggle on no page is shown.
                if (tabToggle[Tab.MyGuild].value)
                {
                    myGuildView.Show(true);
                }
                else if (tabToggle[Tab.Member].value)
                {
                    memberView.Show(true);
                }
                else if (tabToggle[Tab.GuildStore].value)
                {
                    myGuildView.Show(true);
                }
                else if (tabToggle[Tab.GuildSkill].value)
                {
                    skillView.Show(true);
                }
                break;
            case MainTab.GuildList:
                LeftTabToggle[MainTab.GuildList].value = true;
                GuildList.SetActive(true);
                guildListView.Show(true);
                break;
        }
    }


    private void ToggleTab(object tab)
    {
        Tab mTab = (Tab)tab;
        // Acts only when the toggle turned on and the tab differs from currTab. Turning a toggle
        // off, or Show setting the toggle of the tab already shown, does not rerun ShowTab.
        if (tabToggle[mTab].value && currTab != mTab)
        {
           ShowTab(mTab);
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {
            // The page is shown before its toggle is set; since currTab already equals it,
            // ToggleTab ignores any change this causes.
            ShowTab(currTab);

            // currTab can be GuildList, which has no inner toggle.
            if (tabToggle.ContainsKey(currTab))
            {
                tabToggle[currTab].value = true;
            }
        }
    }

    public void ShowTab(Tab tab)
    {
        Log.Cly("curtab"+tab,string.Empty);
         // Store, skill and activity pages are refused with a not-yet-open message before anything
         // changes.
         if(tab == Tab.GuildStore
            || tab == Tab.GuildSkill
            || tab == Tab.GuildActivity)
         {
             UITool.ShowFloatMsg("该系统暂未开放",2);
             return;
         }
        // These open as dialogs over the current page, leaving currTab and the other views as they
        // are; GuildIconSetting goes through MainToggleTab to its own root.
        if (tab == Tab.GuildDesSetting
            || tab == Tab.CreatGuild
            || tab == Tab.SearchGuild
            || tab == Tab.GuildIconSetting
            || tab == Tab.EnrollCheck
            || tab == Tab.Contribution
            || tab == Tab.GuildActivityContent
            )
        {

            switch (tab)
            {
                case Tab.GuildDesSetting:
                    guilDdesView.Show(true);
                    break;
                case Tab.CreatGuild:
                    creatGuildView.Show(true);
                    break;
                case Tab.SearchGuild:
                    searchGuildView.Show(true);
                    break;
                case Tab.GuildIconSetting:
                    MainToggleTab(MainTab.GuildIconSetting);
                    break;
                case Tab.EnrollCheck:
                    enrollCheckView.Show(true);
                    break;
                case Tab.Contribution:
                    contributionView.Show(true);
                    break;
                case Tab.GuildActivityContent:
                    activityViewContent.Show(true);
                    break;
            }
            return;
        }

        // Without a guild the MyGuild tab cannot open, so the guild list is shown in its place.
        if (tab == Tab.MyGuild && UIDataManager.Instance.sociatyConfig == null)
        {
            tab = Tab.GuildList;
        }

        // Recorded before hiding, so Show and ToggleTab see the new page; a redirect is recorded
        // as GuildList.
        currTab = tab;

        // Hides the ten page views. contributionView, activityViewContent and guildIconSettingView
        // are not in this list and keep their state.
        myGuildView.Show(false);
        storeView.Show(false);
        skillView.Show(false);
        activityView.Show(false);
        guilDdesView.Show(false);
        memberView.Show(false);
        enrollCheckView.Show(false);
        guildListView.Show(false);
        creatGuildView.Show(false);
        searchGuildView.Show(false);


        switch (tab)
        {

            // MyGuild and GuildList switch roots through MainToggleTab, which picks the inner view
            // for MyGuild from the toggles.
            case Tab.MyGuild:
                MainToggleTab(MainTab.MyGuild);
                break;
            case Tab.GuildSkill:
                skillView.Show(true);
                break;
            case Tab.GuildStore:
                storeView.Show(true);
                break;
            case Tab.GuildActivity:
                activityView.Show(true);
                break;
            case Tab.Member:
                memberView.Show(true);
                break;
            case Tab.GuildList:
                MainToggleTab(MainTab.GuildList);
                break;
        }

    }
}
