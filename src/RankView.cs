/*
 * Holds the three leaderboard tabs (combat power, level and arena) behind toggle buttons, and
 * shows exactly one sub-view at a time. Changing a toggle or opening the panel goes through
 * ShowTab, which hides all three and shows the chosen one; that Show call triggers the sub-view's
 * own fetch-or-reuse logic. SetMyInfo fills each tab's own-player row from UIDataManager,
 * including the guild name, which may first be fetched from the server.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankView : BasePanel
{
    public StringDelegate onClickBtn;
    public GameObject CloseBtn;
    public LevelRankView levelRank;
    public FightRankView fightRank;
    public ArenaRankView arenaRank;

    /// <summary>
    /// Keyed by Tab, and filled with all three values in InitStatic, so lookups by a valid Tab
    /// succeed.
    /// </summary>
    public Dictionary<RankView.Tab, UIToggle> tabToggle;

    /// <summary>
    /// Defaults to Fight, the first enum value, until a tab is chosen.
    /// </summary>
    public RankView.Tab currTab { get; set; }

    public RankView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        this.tabToggle = new Dictionary<RankView.Tab, UIToggle>();
        this.tabToggle.Add(RankView.Tab.Fight, this.mTrans.Find("TabBtn/Fight").GetComponent<UIToggle>());
        this.tabToggle.Add(RankView.Tab.Level, this.mTrans.Find("TabBtn/Level").GetComponent<UIToggle>());
        this.tabToggle.Add(RankView.Tab.Arena, this.mTrans.Find("TabBtn/Arena").GetComponent<UIToggle>());

       
        this.CloseBtn = this.mTrans.Find("Btn_Close").gameObject;
        // Each tab's content is a child under "Tab/" with the same name as its toggle.
        GameObject gameObject = this.mTrans.Find("Tab/Fight").gameObject;
        this.fightRank = new FightRankView(gameObject);
        gameObject = this.mTrans.Find("Tab/Level").gameObject;
        this.levelRank = new LevelRankView(gameObject);
        gameObject = this.mTrans.Find("Tab/Arena").gameObject;
        this.arenaRank = new ArenaRankView(gameObject);

        // The guild is requested only when none is cached, and the own-player rows are then
        // refreshed with it.
        if (UIDataManager.Instance.sociatyConfig == null)
        {
            Cmds1.GetMySociaty(delegate(SociatyConfig data)
            {
                // A reply with a null CreaterId is stored as null, so the rows show the "无"
                // placeholder.
                UIDataManager.Instance.sociatyConfig = ((data.CreaterId != null) ? data : null);
                this.SetMyInfo();
            }, null);
        }
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(this.CloseBtn, 1f).onClick = new MouseClickEvent.MouseClick(this.OnBtnClicked);
        // Each toggle passes its Tab value, which ToggleTab casts back.
        UIChangeEvent.Add(this.tabToggle[RankView.Tab.Fight], new ObjectDelegate(this.ToggleTab), RankView.Tab.Fight);
        UIChangeEvent.Add(this.tabToggle[RankView.Tab.Level], new ObjectDelegate(this.ToggleTab), RankView.Tab.Level);
        UIChangeEvent.Add(this.tabToggle[RankView.Tab.Arena], new ObjectDelegate(this.ToggleTab), RankView.Tab.Arena);
    }

    private void OnBtnClicked(GameObject source)
    {
        if (this.onClickBtn != null)
        {
            this.onClickBtn(source.name);
        }
    }

    private void ToggleTab(object tab)
    {
        RankView.Tab item = (RankView.Tab)((int)tab);
        // Only a toggle switching on selects a tab, which filters out the event raised by the
        // toggle switching off.
        if (this.tabToggle[item].value)
        {
            this.ShowTab(item);
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            // Reopening the panel returns to the tab that was last shown.
            this.ShowTab(this.currTab);
            if (this.tabToggle.ContainsKey(this.currTab))
            {
                this.tabToggle[this.currTab].value = true;
            }
            this.SetMyInfo();
        }
    }

    private void SetMyInfo()
    {
        string guild = (UIDataManager.Instance.sociatyConfig != null) ? UIDataManager.Instance.sociatyConfig.Name : "无";
        
        double myFighting = UIDataManager.Instance.GetMyFighting();
        this.fightRank.myRank.SetFight(myFighting);
        this.fightRank.myRank.SetRankingInfo(UIDataManager.Instance.role.Nick, guild, UIDataManager.Instance.role.RoleInfo.Level, UIDataManager.Instance.HeadCard);
        this.levelRank.myRank.SetFight(myFighting);
        this.levelRank.myRank.SetRankingInfo(UIDataManager.Instance.role.Nick, guild, UIDataManager.Instance.role.RoleInfo.Level, UIDataManager.Instance.HeadCard);
        // The arena row gets no fight value here, only name, guild, level and head card.
        this.arenaRank.myRank.SetRankingInfo(UIDataManager.Instance.role.Nick, guild, UIDataManager.Instance.role.RoleInfo.Level, UIDataManager.Instance.HeadCard);
    }

    public void ShowTab(RankView.Tab tab)
    {
        this.currTab = tab;
        // All three are hidden first, so at most one tab is visible afterwards.
        this.levelRank.Show(false);
        this.fightRank.Show(false);
        this.arenaRank.Show(false);
        switch (tab)
        {
            case RankView.Tab.Fight:
                this.fightRank.Show(true);
                break;
            case RankView.Tab.Level:
                this.levelRank.Show(true);
                break;
            case RankView.Tab.Arena:
                this.arenaRank.Show(true);
                break;
            default:
                break;
        }
    }

    public enum Tab
    {
        Fight,
        Level,
        Arena
    }
}
