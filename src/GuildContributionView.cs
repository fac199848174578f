/*
 * Guild donation page showing the guild's emblem, level, member caps for this and the next level,
 * an experience bar and the player's contribution, plus three donation rows. Each row's buy button
 * sends a donation using the config at the same index. The reply carries the new guild config and
 * a reward, which update the shared data before the page redraws. curSociatyConfig caches the
 * config last drawn, so reopening redraws the header only when the shared config has been
 * replaced.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;

public class GuildContributionView : BaseView
{
    public StringDelegate onClickBtn;
    private GameObject CloseBtn;
    private UISprite guildColor;
    private UISprite guildShade;
    private UISprite guildIcon;
    private UILabel lvLabel;

    private List<GameObject> btns;
    private List<UILabel> costLabs;
    private List<UILabel> ExpLabs;
    private List<UILabel> contributonLabs;
    private UILabel curMaxNumer;
    private UILabel curGuildSkillLv;
    private UILabel nextMaxNumer;
    private UILabel nextGuildSkillLv;

    private UISprite expbar;

    private UILabel Mycontribute;

    private SociatyConfig curSociatyConfig;

    public GuildContributionView(GameObject go)
        : base(go)
    { }

    protected override void InitStatic()
    {
        CloseBtn = mTrans.Find("Button_Close").gameObject;
        guildColor = mTrans.Find("GuildInfo/Icon/Color").GetComponent<UISprite>();
        guildShade = mTrans.Find("GuildInfo/Icon/Shade").GetComponent<UISprite>();
        guildIcon = mTrans.Find("GuildInfo/Icon/Icon").GetComponent<UISprite>();
        lvLabel = mTrans.Find("GuildInfo/Level").GetComponent<UILabel>();
        curMaxNumer = mTrans.Find("GuildInfo/CurLevel/Count/Value").GetComponent<UILabel>();
        curGuildSkillLv = mTrans.Find("GuildInfo/CurLevel/Skill/Value").GetComponent<UILabel>();
        nextMaxNumer = mTrans.Find("GuildInfo/NextLevel/Count/Value").GetComponent<UILabel>();
        nextGuildSkillLv = mTrans.Find("GuildInfo/NextLevel/Skill/Value").GetComponent<UILabel>();

        expbar = mTrans.Find("Exp/ProgressBar/Foreground").GetComponent<UISprite>();
        Mycontribute = mTrans.Find("Exp/Mycontribute/Value").GetComponent<UILabel>();
        btns = new List<GameObject>();
        costLabs = new List<UILabel>();
        ExpLabs = new List<UILabel>();
        contributonLabs = new List<UILabel>();
        // Rows are Item1 to Item3, so list index 0 is row Item1; the button, cost and gain lists
        // share these indexes.
        for (int i = 1; i < 4; i++)
        {
            btns.Add(mTrans.Find("Items/Item" + i + "/BuyBtn").gameObject);
            costLabs.Add(mTrans.Find("Items/Item" + i + "/CostLab").GetComponent<UILabel>());
            ExpLabs.Add(mTrans.Find("Items/Item" + i + "/ContributionLab/Value").GetComponent<UILabel>());
            contributonLabs.Add(mTrans.Find("Items/Item" + i + "/ExpLab").GetComponent<UILabel>());
        }
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(CloseBtn, 1f).onClick = OnBtnClicked;
        foreach (GameObject key in btns)
        {
            MouseClickEvent.Get(key, 1f).onClick = BuyHander;
        }
    }

    private void OnBtnClicked(GameObject source)
    {

        switch (source.name)
        {
            case "Button_Close":
                this.Show(false);
                break;
        }
    }

    private void BuyHander(GameObject source)
    {
        // The button's position in btns selects the donation config at the same index.
        int index = btns.IndexOf(source);
        SociatyDonationConfig cfg = DataReader.SociatyDonationConfigs[index];
        Log.Cly("捐献按钮点击:" + index, string.Empty);
        // Balances before the donation are recorded first, and LogUserCoin and LogUserGold run
        // only after a successful reply.
        StatisticsManager.Instance.remain_Coin = UIDataManager.Instance.role.RoleInfo.Coin;
        StatisticsManager.Instance.CoinType = 54;
        StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
        StatisticsManager.Instance.GoldType = 57;
        Cmds1.SociatyDonation(cfg._id,
            (data) =>
            {
                // The reply's Key replaces the shared guild config and its Value is added as a
                // reward; the notification lets other guild views refresh.
                UIDataManager.Instance.sociatyConfig = data.Key;
                UIDataManager.Instance.AddRewardData(data.Value,false, true);
                Facade.Instance.SendNotification("UPDATA_GUILD_INFO");
                // Redraws from curSociatyConfig, which now holds the config after the donation.
                curSociatyConfig = data.Key;
                initView();
                StatisticsManager.Instance.LogUserCoin();
                StatisticsManager.Instance.LogUserGold();
            },
            null);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {
           // The header is redrawn only when the shared config differs from the one last drawn;
           // when both are null nothing is drawn.
           if(curSociatyConfig!=UIDataManager.Instance.sociatyConfig)
           {
               curSociatyConfig = UIDataManager.Instance.sociatyConfig;
               initView();
              
           }
           // Donation rows are rewritten on every opening once the configs are loaded.
           if(DataReader.SociatyDonationConfigs!=null)
           {
                ShowDonationList();
           }
        }
    }

    private void initView()
    {
        // IcoInfo must hold at least three comma-separated parts: an icon suffix, a text-shade
        // suffix and an integer color index. For example, "3,1,2" gives gonghui_icon3,
        // gonghui_icontext1 and color 2.
        string IcoStr = curSociatyConfig.IcoInfo;
        string[] arr = IcoStr.Split(',');
        guildIcon.spriteName = "gonghui_icon" + arr[0];
        guildShade.spriteName = "gonghui_icontext" + arr[1];
        guildColor.color = Config.GetColor(int.Parse(arr[2]));
        lvLabel.text = "Lv." + curSociatyConfig.Level;
        // Set from the guild config first, then replaced by the level table's cap when that level
        // is found.
        curMaxNumer.text = curSociatyConfig.MaxMember.ToString();
        SociatyMemberConfig SociatyMemberConfig = UIDataManager.Instance.mSociatyMemberConfig;
        Mycontribute.text = SociatyMemberConfig.Contribution.ToString();
        SociatyLevelConfig cfg = DataReader.SociatyLevelConfigs.Find(a => { return a.Level == curSociatyConfig.Level; });
        if (cfg != null)
        {
            curMaxNumer.text = cfg.MaxMermberCount.ToString();
            // The bar is 304 wide when Exp equals NeedExp and is scaled by their ratio below that.
            expbar.width = (int)(304 *(curSociatyConfig.Exp / cfg.NeedExp));
        }
        // The top level is taken as the number of level configs, so levels are expected to run
        // from 1 without gaps. At that level the next-level block and its Sprite are hidden.
        int MaxLv = DataReader.SociatyLevelConfigs.Count;
        if (curSociatyConfig.Level == MaxLv)
        {
            mTrans.Find("GuildInfo/NextLevel").gameObject.SetActive(false);
            mTrans.Find("GuildInfo/Sprite").gameObject.SetActive(false);
        }
        else
        {
            mTrans.Find("GuildInfo/NextLevel").gameObject.SetActive(true);
            mTrans.Find("GuildInfo/Sprite").gameObject.SetActive(true);
            SociatyLevelConfig nextCfg = DataReader.SociatyLevelConfigs.Find(a => { return a.Level == curSociatyConfig.Level + 1; });
            if (nextCfg != null)
            {
                nextMaxNumer.text = nextCfg.MaxMermberCount.ToString();
            }
        }
    }

    /// <summary>
    /// Row i shows config i, so the three row lists bound how many configs can be shown. Cost text
    /// depends on the currency, and other types leave the cost label unchanged.
    /// </summary>
    private void ShowDonationList()
    {
        List<SociatyDonationConfig> cfgs = DataReader.SociatyDonationConfigs;
        for (int i = 0; i < cfgs.Count; i++)
        {
            SociatyDonationConfig cfg = cfgs[i];
            switch (cfg.Type)
            {
                case SociatyDonationType.Coin:
                    costLabs[i].text = "消耗" + cfg.UseCount + "金币";
                    break;
                case SociatyDonationType.Diamond:
                    costLabs[i].text = "消耗" + cfg.UseCount + "元宝";
                    break;
            }
            ExpLabs[i].text = "+" + cfg.GetSociatyExp;
            contributonLabs[i].text = "个人贡献值+" + cfg.GetContributionExp;
        }
    }

   
}
