/*
 * Prize wheel page for guild members showing the player's contribution, the guild's coin pool,
 * twelve prize slots and a list of recent winners. Opening the page redraws the slots from the
 * draw config and requests the winner list. A draw click checks contribution against the price
 * read once at setup, then sends the draw request. On success it deducts the price locally, adds
 * the reward, redraws and spins the pointer to the won slot. The spin is a chain of tweens sharing
 * curAngel, aimAngle and isEndMove, where each tween's completion starts the next.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;
public class GuildActivityViewContent : BaseView
{
    public StringDelegate onClickBtn;
    public GameObject closeBtn;
    public UILabel mycotributionLab;
    public UILabel totalCoin;
    public UILabel LastWinnerLab;
    public UILabel winersLab;
    List<UISprite> prizes;
    List<UISprite> biaoZhis;
    GameObject zhizhen;
    public GameObject ClickBall;

    /// <summary>
    /// Draw cost in contribution points, read from the shop config in InitStatic; both the client
    /// check and the local deduction use it.
    /// </summary>
    int price;

    /// <summary>
    /// Longest winner list kept; addTxt drops the oldest line beyond this.
    /// </summary>
    int maxCount = 10;
    List<string> winsStrArr = new List<string>();


    /// <summary>
    /// Target of the tween in flight, brought back to 0 by the wrap in moveOnComplete whenever it
    /// reaches 360.
    /// </summary>
    float curAngel;

    /// <summary>
    /// Rotation still to play; each chained step takes up to 180 degrees from it.
    /// </summary>
    float aimAngle;

    bool isEndMove;

    public GuildActivityViewContent(GameObject go) : base(go) { }

    protected override void InitStatic()
    {
        mycotributionLab = mTrans.Find("Mycontribution/Value").GetComponent<UILabel>();
        totalCoin = mTrans.Find("Rewadtotal/Value").GetComponent<UILabel>();
        LastWinnerLab = mTrans.Find("RewardWinner/Winner").GetComponent<UILabel>();
        winersLab = mTrans.Find("ClipView/Panel/ItemRoot/Label").GetComponent<UILabel>();

        closeBtn = mTrans.Find("Button_Close").gameObject;
        zhizhen = mTrans.Find("Choujiang/ZhiZhen").gameObject;
        ClickBall = mTrans.Find("Choujiang/ClickBall").gameObject;

        prizes = new List<UISprite>();
        biaoZhis = new List<UISprite>();
        for (int i = 0; i < 12; i++)
        {
            prizes.Add(mTrans.Find("Items/Item" + i).GetComponent<UISprite>());
            biaoZhis.Add(mTrans.Find("Items/Sprite" + i).GetComponent<UISprite>());
            
        }

        ShopConfig cfg = DataReader.GetShopConfig(BuyShopItemType.SociatyDraw.ToString());
        price = cfg.currPrice;
        
    }
    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(ClickBall, 1f).onClick = OnBtnClicked;
    }

    void OnBtnClicked(GameObject source)
    {
        switch (source.name)
        {
            case "Button_Close":
                Show(false);
                break;
            case "ClickBall":
                Log.Cly("抽奖",string.Empty);
                // Checked before any request, so a short balance only shows a message and sends
                // nothing.
                if(UIDataManager.Instance.mSociatyMemberConfig.Contribution < price)
                {
                    UITool.ShowFloatMsg("贡献值不足",2f);
                }else
                {
                    Cmds1.GetSociatySociatyDraw((RewardConfig data) =>
                    {
                        // The balance is lowered locally rather than refetched, and other guild
                        // views are told to refresh before this page redraws.
                        UIDataManager.Instance.mSociatyMemberConfig.Contribution -= price;
                        UIDataManager.Instance.AddRewardData(data,false,true);
                        Facade.Instance.SendNotification("UPDATA_GUILD_INFO");
                        initView();
                        // The won prize is found by matching Win5Str to config names, and its
                        // index is the slot. When no name matches, Find returns null and IndexOf
                        // gives -1 if the list holds no null entry, so the angle becomes 690.
                        int index = DataReader.SociatyDrawConfigs.IndexOf(DataReader.SociatyDrawConfigs.Find(a => { return a.Name == data.Win5Str; }));
                        // Two full turns plus 30 degrees per slot; slot 3 gives 720 + 90 = 810.
                        float angle =720+ index*30;
                        playRotaion(angle);
                    }, null);
                }

                break;

        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {
            initView();
            showGainRewadMenbers();

        }

    }
    /// <summary>
    /// Appends one winner line, keeps at most maxCount lines by removing the first, and rebuilds
    /// the label with a newline after each entry. Adding an 11th line pushes out the 1st.
    /// </summary>
    void addTxt(string value)
    {
        winsStrArr.Add(value);
        if (winsStrArr.Count > maxCount)
        {
            winsStrArr.RemoveAt(0);
        }
        string str = string.Empty;
        foreach (string e in winsStrArr)
        {
            str = str + e + "\n";
        }
        winersLab.text = str;
    }

    void initView()
    {
        if(UIDataManager.Instance.sociatyConfig!=null)
        {
           
            mycotributionLab.text = UIDataManager.Instance.mSociatyMemberConfig.Contribution.ToString();
            totalCoin.text = UIDataManager.Instance.sociatyConfig.DrawCoin.ToString();
        }

        if (DataReader.SociatyDrawConfigs != null)
        {
            // Config i fills slot i, so the draw config list is expected to hold no more than the
            // twelve slots found in InitStatic.
            for (int i = 0, j = DataReader.SociatyDrawConfigs.Count; i < j; i++)
            {
                SociatyDrawConfig cfg = DataReader.SociatyDrawConfigs[i];
                UISprite prize = prizes[i];
                // IcoType picks how the slot icon is drawn and whether the marker sprite shows.
                // Types 0 and 1 are hero cards, and only 1 shows a marker. Type 2 draws from the
                // ZhuLingStoneConfig and shows a marker. Types 3 to 6 set fixed item icons. Any
                // other value leaves the slot as it was.
                switch (cfg.IcoType)
                {
                    case 0:
                        biaoZhis[i].alpha = 0;
                        CardsConfig cardsCfg = UIDataManager.Instance.GetHeroBaseConfigByName(cfg.Name);
                        HeroConfig heroBaseCfg = cardsCfg == null ? null : cardsCfg.CardsToSimple().GetHeroConfigFromSimple(true);
                        if (heroBaseCfg == null)
                        {
                            // A missing hero keeps its slot's old icon.
                            break;
                        }
                        UITool.SetCardIcon(prize, null, heroBaseCfg.Name, heroBaseCfg.LvData.Quality);
                        break;
                    case 1:
                        biaoZhis[i].alpha = 1;
                        biaoZhis[i].spriteName = "C401444";
                        cardsCfg = UIDataManager.Instance.GetHeroBaseConfigByName(cfg.Name);
                        heroBaseCfg = cardsCfg == null ? null : cardsCfg.CardsToSimple().GetHeroConfigFromSimple(true);
                        if (heroBaseCfg == null)
                        {
                            break;
                        }
                        UITool.SetCardIcon(prize, null, heroBaseCfg.Name, heroBaseCfg.LvData.Quality);
                        break;
                    case 2:
                        biaoZhis[i].alpha = 1;
                        biaoZhis[i].spriteName = "wujianglingshi";
                        string zhulingName = cfg.Name;
                        ZhuLingStoneConfig zhulingStoneCfg = UIDataManager.Instance.GetZhuLingConfig(zhulingName);
                        UITool.SetZhuLingStoneIcon(prize, null, zhulingStoneCfg);
                        break;
                    case 3:
                        biaoZhis[i].alpha = 0;
                        UITool.SetItemIcon(prize, "tianfudian");
                        break;
                    case 4:
                        biaoZhis[i].alpha = 0;
                        UITool.SetItemIcon(prize, string.Empty);
                        break;
                    case 5:
                        biaoZhis[i].alpha = 0;
                        UITool.SetItemIcon(prize, "coin1");
                        break;
                    case 6:
                        biaoZhis[i].alpha = 0;
                        UITool.SetItemIcon(prize, "gold");
                        break;
                }
            }
        }
    }

    void playRotaion(float angle)
    {
        zhizhen.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        isEndMove = false;
        curAngel = 0;
        aimAngle = angle;
        moveOnComplete();
    }

    /// <summary>
    /// One spin step, run directly by playRotaion and then as each tween's onComplete. Steps
    /// advance 180 degrees until less than 180 remains. The last step adds that remainder and sets
    /// isEndMove, so the next callback returns.
    /// </summary>
    void moveOnComplete()
    {
        if (isEndMove)
        {
            return;
        }
        if (aimAngle < 180)
        {
            isEndMove = true;
            // The leftover is added last. For 810 degrees the four steps reach 720, which becomes
            // 0 after the 360 wrap, and the leftover 90 then ends the pointer at 90, slot 3.
            curAngel += aimAngle;
        }
        else
        {
            curAngel += 180;
            aimAngle -= 180;

        }
        Log.Cly("curAngel:" + curAngel, string.Empty);
        // Each step is a half-second tween to an absolute Z target, so the 810 example runs five
        // steps (180, 360, 180, 360, 90), 2.5 seconds in all.
        LeanTween.rotateZ(zhizhen, curAngel, 0.5f).onComplete = moveOnComplete;
        // The wrap comes after the tween starts, so that tween still targets 360 and the next step
        // targets 180 rather than 540.
        if (curAngel==360)
        {
            curAngel = 0;
        }
    }

    /// <summary>
    /// Requests the latest winners and puts the top winner's name in its label, empty when null.
    /// The list is cleared and refilled through addTxt, so it ends holding the last ten entries.
    /// </summary>
    void showGainRewadMenbers()
    {
        Cmds1.GetSociatyDrawList((data) =>
            {
                LastWinnerLab.text = data.MaxItemRole == null ? string.Empty : data.MaxItemRole;
                if (data.DrawShowStr == null)
                {
                    winersLab.text = string.Empty;
                }
                else
                {
                    winsStrArr.Clear();
                    foreach (string str in data.DrawShowStr)
                    {
                        addTxt(str);
                    }
                }
            }
            
            
            , null);
    }


}
