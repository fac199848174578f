/*
 * Builds the guild screens of a Unity NGUI client and wires them together with PureMVC
 * notifications. Each view finds its child widgets by hierarchy path in InitStatic and hooks
 * clicks in AddEvent. Server requests go through Cmds1 with callbacks that write shared state on
 * UIDataManager.Instance and then redraw. GuildDetailMediator opens the GuildDetailView panel on a
 * notification and picks which sub-view it shows. MyGuildView shows the player's own guild and
 * drives leaving, dissolving and icon or description edits through chains of MsgBox confirmations.
 * GuildSkillView lists science cards whose levels live in a dictionary that server callbacks
 * update.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// One card in the science grid: it shows a science's level, current and next-level effect and
/// upgrade cost, and sends an upgrade request when its button is clicked.
/// </summary>
public class GuildSkillItem : BaseItem
{
    private GameObject buyBtn;
    private UILabel nameLabel;
    public UILabel CostLabel;

    public UILabel CurLab; //当前
    public UILabel NextLab;//下级
    public UILabel TimeLabel;//升级时间
    public UISprite Icon;
    public UILabel lvLabel;


    /// <summary>
    /// Config drawn by this card; it stays null until UpdateItemVO receives a SociatyScienceConfig,
    /// and Update draws nothing while it is null.
    /// </summary>
    private SociatyScienceConfig vo;

    public GuildSkillItem(GameObject go, object itemVO) : base(go, itemVO)
    {
        
    }
    protected override void InitStatic()
    {
        base.InitStatic();
        this.buyBtn = this.mTrans.Find("BuyBtn").gameObject;
        this.nameLabel = this.mTrans.Find("Name").GetComponent<UILabel>();
        this.CostLabel = this.mTrans.Find("Cost").GetComponent<UILabel>();
        this.CurLab = base.mTrans.Find("CurLab").GetComponent<UILabel>();
        this.NextLab = base.mTrans.Find("NextLab").GetComponent<UILabel>();
        this.TimeLabel = base.mTrans.Find("time").GetComponent<UILabel>();
        this.Icon = base.mTrans.Find("Icon").GetComponent<UISprite>();
        this.lvLabel = base.mTrans.Find("Lv").GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(this.buyBtn, 1f).onClick = new MouseClickEvent.MouseClick(this.OnBtnClicked);
    }

    /// <summary>
    /// Sends an upgrade request for this card's science id; the callback receives the new level and
    /// stores it in the shared dictionary before redrawing.
    /// </summary>
    private void OnBtnClicked(GameObject source)
    {
        Cmds1.SociatyUpdateScience(vo._id, delegate(int data)
        {
            // Insert or overwrite, so the dictionary keeps one level per science id; Update reads
            // the level back from here rather than from the callback.
            if (!UIDataManager.Instance.sociatyConfig.SociatyScience.ContainsKey(vo._id))
            {
                UIDataManager.Instance.sociatyConfig.SociatyScience.Add(vo._id, data);
            }
            else
            {
                UIDataManager.Instance.sociatyConfig.SociatyScience[vo._id] = data;
            }

            // Redraws only this card; other cards keep their text until they are updated
            // themselves.
            this.Update();
        });
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // An "as" cast, so a VO of any other type leaves vo null instead of throwing.
        this.vo = itemVO as SociatyScienceConfig;
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo != null)
        {
            // Level comes from the shared dictionary keyed by science id; an id with no entry
            // counts as level 0.
            int lvValue = UIDataManager.Instance.sociatyConfig.SociatyScience.ContainsKey(vo._id) ? UIDataManager.Instance.sociatyConfig.SociatyScience[vo._id] : 0;
            this.lvLabel.text = "LV." + lvValue;
            nameLabel.text = vo.Name;
            Log.Cly(vo.Desc);
            if (lvValue == 0)
            {
                // Level 0 shows "0%" directly, so SociatyParame is never looked up with key 0.
                this.CurLab.text = "当前:" + vo.Desc.Replace("%ld%", "0%");
            }
            else
            {
                // The "%ld%" token in Desc is replaced by Per times 100 plus a percent sign; for
                // example, Per 0.05 gives "当前:" followed by Desc with "5%" in place of the token.
                this.CurLab.text = "当前:" + vo.Desc.Replace("%ld%", (vo.SociatyParame[lvValue].Per * 100d) + "%");
            }
            // A level equal to the parameter count is treated as the top level: the next-level and
            // cost labels are emptied and lvValue + 1 is never looked up.
            if (lvValue == vo.SociatyParame.Count)
            {
                this.NextLab.text = string.Empty;
                this.CostLabel.text = string.Empty;
            }
            else
            {
                // Next level is lvValue + 1; at level 2, for example, both the preview and the
                // contribution cost come from entry 3.
                this.NextLab.text = "下级:" + vo.Desc.Replace("%ld%", (vo.SociatyParame[lvValue + 1].Per * 100d) + "%");
                this.CostLabel.text = "消耗"+vo.SociatyParame[lvValue+1].NeedContribution+"贡献值";
            }
            
        }
    }
}
/// <summary>
/// Grid of science cards, one GuildSkillItem per SociatyScienceConfig from DataReader.
/// </summary>
public class GuildSkillView : BaseView
{
    
    public ClipView clipView;
    
    public GuildSkillView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        this.clipView = new ClipView(this.mTrans.Find("ClipView").gameObject);
        this.clipView.createItem = new BaseItem.Create(this.CreateItem);
        // Three cards per row with 5-unit padding; ClipView calls CreateItem for each entry it
        // needs to build.
        this.clipView.Padding = new Vector2(5, 5f);
        this.clipView.MaxPerLine = 3;
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        this.clipView.Show(isShow);
        // Rebuilds the items only when showing and the configs are loaded; hiding keeps the
        // existing items.
        if (isShow && DataReader.SociatyScienceConfigs != null)
        {
            this.clipView.ResetAllItem<SociatyScienceConfig>(DataReader.SociatyScienceConfigs);
        }
    }
    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        GuildSkillItem guildSkillItem = new GuildSkillItem(itemGO, itemVO);
        return guildSkillItem;
    }
}
/// <summary>
/// Forwards a click as the clicked GameObject's name through onClickBtn, and does nothing when no
/// listener is set.
/// </summary>
public class GuildStoreView : BaseView
{
    public StringDelegate onClickBtn;
    public GuildStoreView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        
    }

    protected override void AddEvent()
    {
    }

    private void OnBtnClicked(GameObject source)
    {
        if (this.onClickBtn != null)
            this.onClickBtn(source.name);
    }
}
/// <summary>
/// Panel for the player's own guild: name, description, rank, member count, chairman, the player's
/// job, the guild icon and a rolling announcement label, plus buttons for the guild list, leaving
/// or dissolving, and editing the icon or description.
/// </summary>
public class MyGuildView : BaseView
{
    public StringDelegate onClickBtn;
    private GameObject leaveBtn;
    private GameObject guildListBtn;
    private GameObject memberBtn;
    private GameObject ContributionBtn;

    private GameObject changeBtn;

    private UILabel guildName;
    private UILabel guildDetail;
    private UILabel guildCount;
    private UILabel guildJob;
    private UILabel guildLevel;
    private UILabel guildContribute;
    private UILabel ContributionLab;
    private UILabel FightLab;

    private UISprite guildColor;
    private UISprite guildShade;
    private UISprite guildIcon;
    private UISprite myIcon;
    private UILabel mainCharLab;
    public UILabel winersLab;
    private GameObject TipsObj;
    /// <summary>
    /// Kept from SetVO so that ShowMyMemberConfig, which runs later in a server callback, can read
    /// MaxMember.
    /// </summary>
    private SociatyConfig mySociatyConfig;
    private int iconCode = 101205;

    /// <summary>
    /// Rolling buffer of announcement lines, capped at maxCount entries by addTxt.
    /// </summary>
    List<string> winsStrArr = new List<string>();
    private int maxCount = 10;

    public MyGuildView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        leaveBtn = mTrans.Find("Btns/Leave").gameObject;
        guildListBtn = mTrans.Find("Btns/GuildList").gameObject;
        ContributionBtn = mTrans.Find("Btns/Contribution").gameObject;
        changeBtn = mTrans.Find("Btns/Change").gameObject;

        guildName = mTrans.Find("GuildInfo/Name").GetComponent<UILabel>();
        guildDetail = mTrans.Find("GuildInfo/Detail").GetComponent<UILabel>();
        guildCount = mTrans.Find("GuildInfo/Count/Label").GetComponent<UILabel>();

        guildColor = mTrans.Find("GuildInfo/Icon/Color").GetComponent<UISprite>();
        guildShade = mTrans.Find("GuildInfo/Icon/Shade").GetComponent<UISprite>();
        guildIcon = mTrans.Find("GuildInfo/Icon/Icon").GetComponent<UISprite>();
        winersLab = mTrans.Find("GuildMsg/Conent").GetComponent<UILabel>();

        mainCharLab = mTrans.Find("GuildInfo/MainChar").GetComponent<UILabel>();
        guildJob = mTrans.Find("MyInfo/Job").GetComponent<UILabel>();
        guildLevel = mTrans.Find("MyInfo/Level").GetComponent<UILabel>();
        myIcon = mTrans.Find("MyInfo/Icon/Sprite").GetComponent<UISprite>();
        TipsObj = mTrans.Find("MyInfo/Tips").gameObject;

        this.ContributionLab = mTrans.Find("GuildInfo/Contribution").GetComponent<UILabel>();


        this.FightLab = mTrans.Find("MyInfo/Fight").GetComponent<UILabel>();

    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(mTrans.Find("GuildInfo/Icon").gameObject, 1f).onClick = new MouseClickEvent.MouseClick(this.OnBtnClicked);
        MouseClickEvent.Get(leaveBtn, 1f).onClick = new MouseClickEvent.MouseClick(this.OnBtnClicked);
        MouseClickEvent.Get(guildListBtn, 1f).onClick = new MouseClickEvent.MouseClick(this.OnBtnClicked);
        MouseClickEvent.Get(ContributionBtn, 1f).onClick = new MouseClickEvent.MouseClick(this.OnBtnClicked);
        MouseClickEvent.Get(TipsObj, 1f).onClick = new MouseClickEvent.MouseClick(this.OnBtnClicked);
        MouseClickEvent.Get(changeBtn, 1f).onClick = new MouseClickEvent.MouseClick(this.OnBtnClicked);
    }

    /// <summary>
    /// On show, redraws from the cached guild config if there is one, then always requests the
    /// announcement list again.
    /// </summary>
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            if (UIDataManager.Instance.sociatyConfig != null)
            {
                this.SetVO(UIDataManager.Instance.sociatyConfig);
            }
           
            
            showGainRewadMenbers();
        }
    }



    /// <summary>
    /// Dispatches on the clicked GameObject's name, so the case strings must match the names in the
    /// hierarchy; "Icon" is the GuildInfo/Icon object.
    /// </summary>
    private void OnBtnClicked(GameObject source)
    {
        switch (source.name)
        {
            case "Icon":
                ChoiceSettingGuildHander(false);
                break;
            case "Leave":
                // A chairman first chooses between dissolving and leaving through dismissGuild;
                // other members go straight to a leave confirmation that calls LeaveGuild.
                if (UIDataManager.Instance.mSociatyMemberConfig.Job == SociatyMemberJob.Chairman)
                {
                    dismissGuild();
                }
                else
                {
                    string msg = UIDataManager.Instance.mSociatyMemberConfig.Job == SociatyMemberJob.Chairman ? "确定要解散公会？" : "确定要离开公会？";
                    MsgBox.Instance.Show(LeaveGuild, "提 示", msg, "确 定", "取 消", true);
                }
                break;
            case "GuildList":
                Facade.Instance.SendNotification(GuildMediator.OPEN_GUID, GuildView.Tab.GuildList);
                break;
            case "Member":
                break;
            case "Contribution":
                UITool.ShowFloatMsg("功能暂未开放", 2);
                break;
            case "Tips":
                Log.Cly("显示公会描述");
                break;
            case "Change":
                ChoiceSettingGuildHander(true);
                break;
        }
    }
    //设置描述和图标
    private void settingGuild()
    {
        string msg = "请你选择设置描述或者图标？";
        MsgBox.Instance.Show(ChoiceSettingGuildHander, "提 示", msg, "设置描述", "设置图标", false);
    }

    /// <summary>
    /// The flag comes from MsgBox or a direct call: true opens the description-setting tab, and
    /// false opens the icon editor in Setting mode seeded with the guild's current IcoInfo string.
    /// </summary>
    private void ChoiceSettingGuildHander(bool param)
    {
        if (param)
        {
            Facade.Instance.SendNotification(GuildMediator.OPEN_GUID, GuildView.Tab.GuildDesSetting);
        }
        else
        {
            SetGuildIconVO vo = new SetGuildIconVO();
            vo.type = GuildIconSettingView.OpenType.Setting;
            vo.iconStr = UIDataManager.Instance.sociatyConfig.IcoInfo;
            Facade.Instance.SendNotification(OpenMediatorEvent.OPEN_GUILD_ICON_SETTING, vo);
        }
        
    }
    //解散公会
    private void dismissGuild()
    {
        string msg = "请你选择解散或者离开帮会？";
        MsgBox.Instance.Show(dissMissGuidhander, "提 示", msg, "解散帮会", "离开帮会", false);
    }

    /// <summary>
    /// Set only by dissMissGuidhander and read by LeaveGuild; it is true only after a chairman
    /// chooses dissolve, and the non-chairman path never sets it.
    /// </summary>
    private bool isDimiss;

    private void dissMissGuidhander(bool param)
    {
        isDimiss = param;
        string msg = param ? "确定要解散公会？" : "确定要离开公会？";
        MsgBox.Instance.Show(LeaveGuild, "提 示", msg, "确 定", "取 消", true);
    }


    //离开公会 解散公会
    private void LeaveGuild(bool param)
    {
        if (param)
        {
            if (UIDataManager.Instance.mSociatyMemberConfig.Job == SociatyMemberJob.Chairman && isDimiss)
            {
                UITool.ShowLoading(true, true);
                Cmds1.DissolveSociaty(delegate(bool data)
                {
                    Debug.Log("请求解散我的公会..........................");
                    UITool.ShowLoading(false, true);
                    if (data)
                    {
                        UIDataManager.Instance.sociatyConfig = null;
                        Facade.Instance.SendNotification("OPEN_GUID", GuildView.Tab.GuildList);
                    }
                });
            }
            else
            {
                UITool.ShowLoading(true, true);
                Cmds1.LeaveSociaty(delegate(bool data)
                {
                    UIDataManager.Instance.sociatyConfig = null;
                    Facade.Instance.SendNotification(GuildMediator.OPEN_GUID, GuildView.Tab.GuildList);
                    UITool.ShowLoading(false, true);
                });
            }
        }
    }

    /// <summary>
    /// Derives three sprite names from one code; for the default 101205, icon uses 101205 % 100 =
    /// 5, shade uses 101205 / 100 % 100 = 12, and color uses 101205 % 10000 = 1205.
    /// </summary>
    public void SetIcon(int code)
    {
        this.iconCode = code;
        guildIcon.spriteName = "gonghui_icon" + (code % 100);
        guildShade.spriteName = "gonghui_icontext" + (code / 100 % 100);
        guildColor.spriteName = "gonghui_icon_texture" + (code % 10000);
    }

    /// <summary>
    /// Fills the static labels from the config, then fetches the member list to fill the
    /// member-dependent labels later in ShowMyMemberConfig.
    /// </summary>
    public void SetVO(SociatyConfig config)
    {
        mySociatyConfig = config;
        guildName.text = "公会名称:" + config.Name;
        guildDetail.text = config.Desc;
        guildLevel.text = "Lv." + config.Level;
        ContributionLab.text = "公会排名:" + config.Rank;
        FightLab.text = "公会总战力:";
        HeroConfig myvo = UIDataManager.Instance.HeadCard;
        UITool.SetCardIcon(myIcon, null, myvo.Name, myvo.LvData.Quality);
        string str = UIDataManager.Instance.sociatyConfig.IcoInfo;
        // IcoInfo is read from UIDataManager's config, not the parameter, and must have at least
        // three comma-separated parts with an integer third part; for "3,2,5" the sprites are
        // "gonghui_icon3" and "gonghui_icontext2", and the color is Config.GetColor(5).
        string[] arr = str.Split(",".ToCharArray());
        guildIcon.spriteName = "gonghui_icon" + arr[0];
        guildShade.spriteName = "gonghui_icontext" + arr[1];
        guildColor.color = Config.GetColor(int.Parse(arr[2]));

        // Asynchronous: the count, job and chairman labels stay unchanged until this callback
        // runs.
        Cmds1.HandleSociatyMemberList(config._id, delegate(List<SociatyMemberConfig> data)
        {
            UIDataManager.Instance.mSociatyMembers = data;
            // Finds the player's own member entry by matching the role's _id; Find returns null
            // when there is no match.
            UIDataManager.Instance.mSociatyMemberConfig = data.Find(a => a._id == UIDataManager.Instance.role._id);
            ShowMyMemberConfig();
        });
    }

    /// <summary>
    /// Member count is shown as current over maximum; for example, 12 members with MaxMember 30
    /// gives "12 /30".
    /// </summary>
    private void ShowMyMemberConfig()
    {
        SociatyMemberConfig cfg = UIDataManager.Instance.mSociatyMemberConfig;
        guildCount.text = UIDataManager.Instance.mSociatyMembers.Count + " /" + mySociatyConfig.MaxMember;
        guildJob.text = "职位:" + UIDataManager.Instance.GetGuildJoName(cfg.Job);
        //公会会长
        SociatyMemberConfig chairMan = UIDataManager.Instance.mSociatyMembers.Find(a => a.Job == SociatyMemberJob.Chairman);

        mainCharLab.text = "会长:" + chairMan.Name;
    }

    //滚动公告  
    private void showGainRewadMenbers()
    {
        // A null ShowStr empties the label; otherwise the buffer is cleared and rebuilt from the
        // returned lines, so repeated shows do not pile up old lines.
        Cmds1.GetSociatyShowList(delegate(SociatyShowListConfig data)
        {
            
            if (data.ShowStr == null)
            {
                winersLab.text = string.Empty;
            }
            else
            {
                winsStrArr.Clear();
                foreach (string st in data.ShowStr)
                {
                    addTxt(st);

                }
            }
        });
    }

    /// <summary>
    /// Appends a line, drops the oldest once the count passes maxCount, and rebuilds the label text
    /// with each line followed by a newline; the 11th line added pushes out the 1st, leaving 10.
    /// </summary>
    void addTxt(string value)
    {
        winsStrArr.Add(value);
        if (winsStrArr.Count > maxCount)
            winsStrArr.RemoveAt(0);

        string str = string.Empty;
        foreach(string iStr in winsStrArr)
        {
            str += iStr + "\n";
        }
        winersLab.text = str;
           
    }

}
/// <summary>
/// PureMVC mediator that opens and closes the GuildDetail panel in response to notifications and
/// chooses its starting tab.
/// </summary>
public class GuildDetailMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "GuildDetailMediator";
    public static GuildDetailMediator Instance;
    private GuildDetailView view;
    private GuildDetailView.Tab currTab;
    private GuildData data;


    public GuildDetailMediator()
        : base(MEDIATOR_NAME)
    {
        // Points at the most recently constructed mediator, so static callers reach that instance.
        Instance = this;
        this._uiLayer = UIManager.Layer.Second;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            OpenMediatorEvent.OPEN_GUILD_DETAIL,
            OpenMediatorEvent.CLOSE_GUILD_DETAIL,
        };
    }

    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        switch (notification.Name)
        {
            case OpenMediatorEvent.OPEN_GUILD_DETAIL:
                // The notification body is cast to a Tab; a null body opens the guild list.
                this.currTab = notification.Body != null ? (GuildDetailView.Tab)notification.Body : GuildDetailView.Tab.GuildList;
                // An already built view gets the new tab before OpenView. On the first open the
                // view is still null, and Init copies currTab into the new view instead.
                if (this.view != null)
                {
                    this.view.currTab = this.currTab;
                }
                this.OpenView();
                break;
            case OpenMediatorEvent.CLOSE_GUILD_DETAIL:
                this.Close();
                break;
        }
    }

    protected override void Init()
    {
        // Finds the GuildDetail GameObject and builds the view. The tab is set before base.Init so
        // the first Show already knows which tab to open.
        this.go = UITool.FindUIGameObject("GuildDetail");
        this.baseView = this.view = new GuildDetailView(this.go);
        this.view.currTab = this.currTab;
        base.Init();
    }

    protected override void AddEvent()
    {
        this.view.onClickCloseBtn = new VoidDelegate(this.OnClickCloseBtn);
    }

    private void OnClickCloseBtn()
    {
        this.Close();
    }
}
/// <summary>
/// Panel that hosts five sub-views and shows the one chosen by currTab every time it is shown.
/// </summary>
public class GuildDetailView : BasePanel
{
    public VoidDelegate onClickCloseBtn;
    public GuildListView guildListView;
    public GuildMemberView memberView;
    public GuildEnrollCheckView enrollCheckView;
    public CreatGuildView creatGuildView;
    public SearchGuildView searchGuildView;
    private GameObject closeBtn;

    /// <summary>
    /// Declared with "new", so it hides the base class's Tab; GuildDetailMediator refers to it as
    /// GuildDetailView.Tab.
    /// </summary>
    public new enum Tab
    {
        GuildList,
        Member,
        EnrollCheck,
        CreatGuild,
        SearchGuild,
    }
    public Tab currTab { get; set; }

    public GuildDetailView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        this.closeBtn = mTrans.Find("Btn_Close").gameObject;
        this.guildListView = new GuildListView(mTrans.Find("Tab/GuildList").gameObject);
        this.memberView = new GuildMemberView(mTrans.Find("Tab/Member").gameObject);
        this.enrollCheckView = new GuildEnrollCheckView(mTrans.Find("Tab/EnrollCheck").gameObject);
        this.creatGuildView = new CreatGuildView(mTrans.Find("Tab/CreateGuild").gameObject);
        this.searchGuildView = new SearchGuildView(mTrans.Find("Tab/SearchGuild").gameObject);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(this.closeBtn, 1f).onClick = new MouseClickEvent.MouseClick(this.OnCloseBtnClicked);
    }

    private void OnCloseBtnClicked(GameObject source)
    {
        if (this.onClickCloseBtn != null)
            this.onClickCloseBtn();
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            this.ShowTab(currTab);
        }
    }

    /// <summary>
    /// The create and search views are hidden first on every call. Choosing either one shows it and
    /// returns early, leaving the list, member and enroll-check views as they were. Any other tab
    /// hides those three and shows the matching one.
    /// </summary>
    public void ShowTab(Tab tab)
    {
        currTab = tab;
        this.creatGuildView.Show(false);
        this.searchGuildView.Show(false);

        if (currTab == GuildDetailView.Tab.CreatGuild)
        {
            this.creatGuildView.Show(true);
            return;
        }
        if (currTab == GuildDetailView.Tab.SearchGuild)
        {
            this.searchGuildView.Show(true);
            return;
        }

        this.guildListView.Show(false);
        this.memberView.Show(false);
        this.enrollCheckView.Show(false);
        switch (tab)
        {
            case Tab.GuildList:
                this.guildListView.Show(true);
                break;
            case Tab.Member:
                this.memberView.Show(true);
                break;
            case Tab.EnrollCheck:
                this.enrollCheckView.Show(true);
                break;

        }
    }

}

/// <summary>
/// Guild-creation form: it checks the player's diamonds and that the name and description were
/// entered, stores both, then hands off to the icon editor.
/// </summary>
public class CreatGuildView : BaseView
{
    public GameObject closeBtn;
    public UILabel inputNameLab;
    public UILabel inputDesLab;
    public GameObject nextBtn;
    public UILabel curLabel_Copper;
    public UILabel pageLabel;
    public UIInput desInput;
    /// <summary>
    /// Required Diamond amount, checked before the form fields are validated.
    /// </summary>
    int costCoin = 100;
    

    public CreatGuildView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        inputNameLab = mTrans.Find("Input_Name/Label").gameObject.GetComponent<UILabel>();
        inputDesLab = mTrans.Find("Input_Description/Label").gameObject.GetComponent<UILabel>();
        nextBtn = mTrans.Find("Button").gameObject;
        curLabel_Copper = mTrans.Find("Label_Copper").gameObject.GetComponent<UILabel>();
        pageLabel = mTrans.Find("Label_page").gameObject.GetComponent<UILabel>();
        desInput = mTrans.Find("Input_Description").gameObject.GetComponent<UIInput>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn, 1f).onClick = new MouseClickEvent.MouseClick(this.OnBtnClicked);
        MouseClickEvent.Get(nextBtn, 1f).onClick = new MouseClickEvent.MouseClick(this.OnBtnClicked);
        EventDelegate.Add(this.desInput.onChange, new EventDelegate.Callback(this.changeHander));
    }

    void changeHander()
    {
        // Shows the typed length against 15; for example, 7 characters gives "7/15". The length is
        // only displayed, not enforced.
        pageLabel.text = desInput.text.Length.ToString() + "/15";
    }
    void OnBtnClicked(GameObject source)
    {
        switch (source.name)
        {
            case "Btn_Close":
                Debug.Log("clsoe creatguild...........");
                Show(false);
                break;
            case "Button":
                // Checks run in order, and the first failure shows a float message and stops:
                // diamonds, then name, then description.
                int myDiamod = UIDataManager.Instance.role.RoleInfo.Diamond;
                if (myDiamod < costCoin)
                {
                    UITool.ShowFloatMsg("元宝不足", 2);
                    return;
                }
                // Compared with the hint text, so a label still showing its hint counts as nothing
                // entered.
                if (inputNameLab.text == "请输入公会名称")
                {
                    UITool.ShowFloatMsg("请输入公会名称", 2);
                    return;
                }
                if (inputDesLab.text == "公会描述不超过15个字")
                {
                    UITool.ShowFloatMsg("请输入公会描述", 2);
                    return;
                }


                // Name and description are kept on the CearGuildVO singleton for the icon step.
                // The icon editor opens in CreatRole mode with "0,0,0", the same three-part format
                // SetVO splits.
                CearGuildVO.Instance.creatGuildName = inputNameLab.text;
                CearGuildVO.Instance.creatGuilDes = inputDesLab.text;
                SetGuildIconVO vo = new SetGuildIconVO();
                vo.type = GuildIconSettingView.OpenType.CreatRole;
                vo.iconStr = "0,0,0";
                // The form is hidden before the icon editor opens.
                Show(false);
                Facade.Instance.SendNotification(OpenMediatorEvent.OPEN_GUILD_ICON_SETTING, vo);

               

                break;
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            curLabel_Copper.text = "当前铜币:" + UIDataManager.Instance.role.RoleInfo.Coin;
        }
    }
}
/// <summary>
/// Review list of join applications, one per row, with agree, refuse and close buttons.
/// </summary>
public class GuildEnrollCheckView : BaseView
{
    public ClipView clipView;
    private GameObject confirmBtn;
    private GameObject refuseBtn;
    private GameObject CloseBtn;

    /// <summary>
    /// Last applicant focused in the list; sendToSever reads it again from the list focus before
    /// using it.
    /// </summary>
    private SociatyApplyConfig curSociatyMemberConfig;
    private List<SociatyApplyConfig> _data;

    public GuildEnrollCheckView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
		this.CloseBtn = mTrans.Find("Button_CloseEn").gameObject;
        this.confirmBtn = mTrans.Find("Btn_Agree").gameObject;
        this.refuseBtn = mTrans.Find("Btn_Refuse").gameObject;

        this.clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        this.clipView.createItem = new BaseItem.Create(this.CreateItem);
        this.clipView.Padding = new Vector2(5, 5f);
        this.clipView.MaxPerLine = 1;
    }
    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        EnrollCheckItem shopItem = new EnrollCheckItem(itemGO, itemVO);
        return shopItem;
    }

    protected override void AddEvent()
    {
        this.clipView.onClickItem = new BaseItem.OnClick(this.OnClickItem);
        MouseClickEvent.Get(this.confirmBtn, 1f).onClick = new MouseClickEvent.MouseClick(this.OnBtnClicked);
        MouseClickEvent.Get(this.refuseBtn, 1f).onClick = new MouseClickEvent.MouseClick(this.OnBtnClicked);
        MouseClickEvent.Get(this.CloseBtn, 1f).onClick = new MouseClickEvent.MouseClick(this.OnBtnClicked);
    }

    private void OnClickItem(BaseItem item)
    {
        this.curSociatyMemberConfig = (SociatyApplyConfig)this.clipView.focusVO;
    }

    /// <summary>
    /// Close is handled before the focus check, so the panel can close with nothing selected. Agree
    /// and refuse do nothing without a focused applicant.
    /// </summary>
    private void OnBtnClicked(GameObject source)
    {
        if (source.name == "Button_CloseEn")
        {
            this.Show(false);
            return;
        }
        if (this.clipView.focusVO == null)
        {
            return;
        }
        switch (source.name)
        {
            case "Btn_Agree":
               MsgBox.Instance.Show(AgreeJoin, "提 示", string.Format("确定同意【{0}】加入公会？",(clipView.focusVO as SociatyApplyConfig).Name),"确 定", "取 消", true);
                break;
            case "Btn_Refuse":
                MsgBox.Instance.Show(RefuseJoin, "提 示", string.Format("确定拒绝【{0}】加入公会？",(clipView.focusVO as SociatyApplyConfig).Name),"确 定", "取 消", true);
                break;

        }
    }

    private void AgreeJoin(bool prarm)
    {
        if (prarm)
            this.sendToSever(true);
    }
    private void RefuseJoin(bool prarm)
    {
        if (prarm)
            this.sendToSever(false);
    }

    /// <summary>
    /// Sends the focused applicant's PlayId with true to accept or false to refuse. The returned
    /// list replaces the items, clears the selection, scrolls to the top and sends
    /// "UPDATA_GUILD_MEMBER".
    /// </summary>
    private void sendToSever(bool value)
    {
        this.curSociatyMemberConfig = (SociatyApplyConfig)this.clipView.focusVO;
        if (this.curSociatyMemberConfig == null)
        {
            UITool.ShowFloatMsg("请选择审核的成员", 2f);
            return;
        }
        UITool.ShowLoading(true,true);
        Cmds1.AgreeAddSociaty(this.curSociatyMemberConfig.PlayId, value, delegate(List<SociatyApplyConfig> data)
        {
            UITool.ShowLoading(false, true);
            this._data = data;
            this.curSociatyMemberConfig = null;
            this.clipView.ResetAllItem<SociatyApplyConfig>(this._data);
            this.clipView.ScrollValue = 0f;
            Facade.Instance.SendNotification("UPDATA_GUILD_MEMBER");
        });
    }

    /// <summary>
    /// Showing waits for the application list from the server and makes the panel visible only if
    /// the list is not empty. Hiding sets the GameObject inactive through NGUITools.
    /// </summary>
    public override void Show(bool isShow)
    {
        if (isShow)
        {
            Cmds1.GetAddSociatyList(UIDataManager.Instance.sociatyConfig._id, delegate(List<SociatyApplyConfig> data)
                {
                    this._data = data;
                    // An empty list shows "无人申请入会" and returns before base.Show, so the panel
                    // stays hidden.
                    if (data.Count == 0)
                    {
                        UITool.ShowFloatMsg("无人申请入会", 2f);
                        return;
                    }
                    base.Show(isShow);
                    Debug.Log("返回公会审核列表..........................:" + data.Count);
                    this.clipView.Show(true);
                    this.clipView.ResetAllItem<SociatyApplyConfig>(data);
                    this.clipView.ScrollValue = 0f;
                });
        }
        else
        {
            NGUITools.SetActive(this.mGO, isShow);
        }
    }
}
