/*
 * Runs a store card-draw screen. Three tab buttons lead to a purchase panel: the coin draw and the
 * "Famous" draw open it, while the diamond tab draws at once. The panel shows two heroes picked at
 * random from the server's show config, along with one-time and ten-time prices read from
 * DataReader.cardPricesConfig. Type records which panel is open; StoreCardBuyShow fills the panel
 * from it, and both buy buttons branch on it to pick a request type, check currency and bag space,
 * and call Cmds1.GetNewCard. Each reply is added to UIDataManager's reward data and passed to
 * UITool.chouZhuangBei together with the handler that made it.
 */
using UnityEngine;


public class StoreGetCardView : BaseView
{
    public UITexture card1;
    public UITexture card2;

    //数据部分

    CardsConfig vo1;
    /// <summary>
    /// Together with vo1 above, holds the heroes StoreCardBuyShow picks: vo1 from the Point4Hero
    /// list and vo2 from the Point5Hero list. Their CardId sets the card textures and names the
    /// models in HeroResLoaded1 and HeroResLoaded2.
    /// </summary>
    CardsConfig vo2;

    /// <summary>
    /// Last animation index played on model0. It is kept between clicks so GetRandomValue can pick
    /// a different clip next time.
    /// </summary>
    int CurrentAniIndex1;


    public GameObject BG1;
    public GameObject BG2;

    public GameObject TipsShilian;

    public GameObject model0;
    public SkeletonAnimation modelAnim0;
    public GameObject model1;
    public SkeletonAnimation modelAnim1;

    public GameObject SpeBtn;

    public UILabel CostLabel1;
    public UILabel CostLabel2;
    public UILabel CostLabel3;
    /// <summary>
    /// All four start at -1 until filled. CardTextureShow sets Cost1 and Cost2, and
    /// StoreCardBuyShow sets Cost3 and Cost4 for the current Type.
    /// </summary>
    public int Cost1 = -1;
    public int Cost2 = -1;
    public int Cost3 = -1;
    public int Cost4 = -1;

    public UILabel RefrashTimeLabel3;
    public UILabel RefrashTimeLabel1;
    public UILabel RefrashTimeLabel2;

    public VoidDelegate onClickConfirmBtn = null;


    /// <summary>
    /// Numeric key that is cast to GetNewCardType to look up the price config and is also passed to
    /// chouZhuangBei. The handlers set it to 2, 4, 5, 6 or 7.
    /// </summary>
    public int cardBuyType = 0;

    /// <summary>
    /// Request type for the next GetNewCard. The buy handlers set it, and the reply callbacks read
    /// this field again to choose the record field and the price to show.
    /// </summary>
    GetNewCardType sendType = GetNewCardType.Coin;

    public GetNewCardPriceConfig priceInfo;
    public GetNewCardPriceConfig tenPriceInfo;

    SpecialCardView specialCardView;
    StoreGetCardTime storeGetCardTime;

    public GameObject CardBuyShow;
    public GameObject CardBuyMask;

    // 三个抽卡屏可以滑动对象
    public GameObject Btn1;
    public GameObject Btn2;
    public GameObject Btn3;

    public GameObject CardBuyBtn1;
    public GameObject CardBuyBtn2;

    /// <summary>
    /// Which purchase panel is open. FriPoint and MengMeng only get fixed label text in
    /// StoreCardBuyShow, and the buy handlers set no request type for them.
    /// </summary>
    public enum MyGetCardType
    {
        FriPoint,
        MengMeng,
        Famous,
        Coin
    }
    public enum Tab
    {
        point1,
        point2,
        point3
    }

    /// <summary>
    /// Set by OnClickBtn1 and OnClickBtn3 before StoreCardBuyShow runs. Both buy buttons branch on
    /// it.
    /// </summary>
    public MyGetCardType Type = MyGetCardType.Coin;

    //当前显示的类型
    public UISprite OneTimeCostSprite;
    public UISprite TenTimeCostSprite;
    public UILabel OneTimeCostAmount;
    public UILabel TenTimeCostAmount;

    /// <summary>
    /// Stays false until the first coin draw click; only OnClickBtn1 sets it, and until then a
    /// config already held also fills the special card view.
    /// </summary>
    bool Init;
    bool isLoading;

    public StoreGetCardView(GameObject go) : base(go) { }

    /// <summary>
    /// Caches scene objects by path under mTrans. The paths must match the prefab: when Find
    /// returns null, the following .gameObject or GetComponent throws.
    /// </summary>
    protected override void InitStatic()
    {
        storeGetCardTime = mTrans.GetComponent<StoreGetCardTime>();
        specialCardView = new SpecialCardView(mTrans.Find("SpecialCard").gameObject);

        BG1 = mTrans.Find("Mask/CardBuy/Tab1/BG1").gameObject;
        BG2 = mTrans.Find("Mask/CardBuy/Tab2/BG2").gameObject;

        SpeBtn = mTrans.Find("SpBtn").gameObject;

        model0 = mTrans.Find("Mask/CardBuy/Model0").gameObject;
        modelAnim0 = model0.GetComponent<SkeletonAnimation>();
        model1 = mTrans.Find("Mask/CardBuy/Model1").gameObject;
        modelAnim1 = model1.GetComponent<SkeletonAnimation>();

        //按钮变化
        //图片
        CostLabel1 = mTrans.Find("Tab1/CardTexture/Cost").GetComponent<UILabel>();
        CostLabel2 = mTrans.Find("Tab2/CardTexture/Cost").GetComponent<UILabel>();
        CostLabel3 = mTrans.Find("Tab3/CardTexture/Sprite/Cost").GetComponent<UILabel>();

        RefrashTimeLabel1 = mTrans.Find("Tab2/CardTexture/RefTime1").GetComponent<UILabel>();
        RefrashTimeLabel2 = mTrans.Find("Tab3/CardTexture/Sprite/RefTime2").GetComponent<UILabel>();

        CardBuyBtn1 = mTrans.Find("Mask/CardBuy/Tab1/Button").gameObject;
        CardBuyBtn2 = mTrans.Find("Mask/CardBuy/Tab2/Button").gameObject;

        OneTimeCostSprite = mTrans.Find("Mask/CardBuy/Tab1/BG1/Sprite").GetComponent<UISprite>();
        TenTimeCostSprite = mTrans.Find("Mask/CardBuy/Tab2/BG2/Sprite").GetComponent<UISprite>();

        card1 = mTrans.Find("Mask/CardBuy/Tab1/BG1/HeroTex").GetComponent<UITexture>();
        card2 = mTrans.Find("Mask/CardBuy/Tab2/BG2/HeroTex").GetComponent<UITexture>();

        OneTimeCostAmount = mTrans.Find("Mask/CardBuy/Tab1/BG1/Amount").GetComponent<UILabel>();
        TenTimeCostAmount = mTrans.Find("Mask/CardBuy/Tab2/BG2/Amount").GetComponent<UILabel>();

        TipsShilian = mTrans.Find("Mask/CardBuy/Tab2/Tips").gameObject;

        CardBuyShow = mTrans.Find("Mask").gameObject;

        Btn1 = mTrans.Find("Tab1/Button").gameObject;
        Btn2 = mTrans.Find("Tab2/Button").gameObject;
        Btn3 = mTrans.Find("Tab3/Button").gameObject;

    }

    /// <summary>
    /// The panel root CardBuyShow is itself clickable, so a click on it closes the panel through
    /// OnClickCardBuyShow.
    /// </summary>
    protected override void AddEvent()
    {
        MouseClickEvent.Get(Btn1).onClick = OnClickBtn1;
        MouseClickEvent.Get(Btn2).onClick = OnClickBtn2;
        MouseClickEvent.Get(Btn3).onClick = OnClickBtn3;
        MouseClickEvent.Get(CardBuyShow).onClick = OnClickCardBuyShow;

        MouseClickEvent.Get(CardBuyBtn1).onClick = OnClickCardBuyBtn1;
        MouseClickEvent.Get(CardBuyBtn2).onClick = OnClickCardBuyBtn2;
        MouseClickEvent.Get(SpeBtn).onClick = OnClickSpeBtn;
    }
    /// <summary>
    /// Plays a new random animation on the clicked model, chosen by the clicked object's name (BG1
    /// or BG2); any other name does nothing. One-shot clips queue a looping Idle behind them, while
    /// Walk loops on its own.
    /// </summary>
    void OnClickModel(GameObject source)
    {
        switch (source.name)
        {
            case "BG1":
                {
                    CurrentAniIndex1 = GetRandomValue(CurrentAniIndex1);
                    SkeletonAnimation AM1 = model0.GetComponent<SkeletonAnimation>();
                    // Returns the slots to the setup pose so that attachments changed by the
                    // previous clip do not carry into the next one.
                    AM1.skeleton.SetSlotsToSetupPose();
                    switch (CurrentAniIndex1)
                    {
                        case 0:
                            AM1.state.SetAnimation(0, "Attack", false);
                            AM1.state.AddAnimation(0, "Idle", true, 0);
                            break;
                        case 1:
                            AM1.state.SetAnimation(0, "Skill", false);
                            AM1.state.AddAnimation(0, "Idle", true, 0);
                            break;
                        case 2:
                            AM1.state.SetAnimation(0, "Walk", true);
                            break;
                        case 3:
                            AM1.state.SetAnimation(0, "Win", false);
                            AM1.state.AddAnimation(0, "Idle", true, 0);
                            break;
                    }
                    
                }
                break;
            case "BG2":
                {
                    // This index starts at 0 on every click, so GetRandomValue here only rules out
                    // index 0 (Attack) and returns 1, 2 or 3.
                    int CurrentAniIndex2 = 0;
                    CurrentAniIndex2 = GetRandomValue(CurrentAniIndex2);
                    SkeletonAnimation AM2 = model1.GetComponent<SkeletonAnimation>();
                    AM2.skeleton.SetSlotsToSetupPose();
                    switch (CurrentAniIndex2)
                    {
                        case 0:
                            AM2.state.SetAnimation(0, "Attack", false);
                            AM2.state.AddAnimation(0, "Idle", true, 0);

                            break;
                        case 1:
                            AM2.state.SetAnimation(0, "Skill", false);
                            AM2.state.AddAnimation(0, "Idle", true, 0);

                            break;
                        case 2:
                            AM2.state.SetAnimation(0, "Walk", true);

                            break;
                        case 3:
                            AM2.state.SetAnimation(0, "Win", false);
                            AM2.state.AddAnimation(0, "Idle", true, 0);
                            break;
                        default:
                            break;
                    }

                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Returns an index from 0 to 3 that differs from currenIndex, drawing again until it does. For
    /// example, with currenIndex 2 a draw of 2 is rejected and 0, 1 or 3 comes back. An index
    /// outside 0..3 never matches, so the first draw is kept.
    /// </summary>
    int GetRandomValue(int currenIndex)
    {
        int value = Random.Range(0, 4);
        if (currenIndex == value)
        {
            return GetRandomValue(currenIndex);
        }
        return value;
    }

    protected void OnClickSpeBtn(GameObject ob)
    {
        specialCardView.Show(true);
    }
    //金币
    protected void OnClickBtn1(GameObject ob)
    {
        // The check is for one free bag slot. If the bag is full, chouZhuangBei is cleared and the
        // method returns before Type or the panel changes.
        if (UITool.CheckBagFull(1))
        {
            UITool.chouZhuangBei.Clear();
            return;
        }
        NewGuildManager.Instance.removeGuild(cachedGO);

        //缓存玩家所单抽的卡牌类型
        Type = MyGetCardType.Coin;

        // Copies the same type into the StoreGetCardTime component on this transform.
        storeGetCardTime.CurrentShowType = MyGetCardType.Coin;
        // Three paths: on the first click a cached config is used directly; a missing config is
        // fetched before showing; otherwise the panel opens with what is cached.
        // StoreCardBuyShow needs ShowCardConfig to be set.
        if (!Init && UIDataManager.Instance.ShowCardConfig != null)
        {
            specialCardView.GetSpCardConfig();
            StoreCardBuyShow();
        }
        else if (UIDataManager.Instance.ShowCardConfig == null)
        {
            UITool.ShowLoading(true);
            Cmds1.GetShowCard(delegate (ShowCardConfig param)
            {
                UIDataManager.Instance.ShowCardConfig = param;
                specialCardView.GetSpCardConfig();
                UITool.ShowLoading(false);
                StoreCardBuyShow();
            });
        }
        else
        {
            StoreCardBuyShow();
        }

        // Set after any of the three paths, even while the fetch is still pending, so later clicks
        // with a cached config take the plain path.
        Init = true;
    }

    public void ReSetFriPoint()
    {
    }


    //钻石
    protected void OnClickBtn2(GameObject ob)
    {
        NewGuildManager.Instance.removeGuild(cachedGO);
        UITool.chouZhuangBei.Clear();
        // Cast to GetNewCardType as the price key, and passed to chouZhuangBei in the reply.
        cardBuyType = 2;
        priceInfo = DataReader.cardPricesConfig[(GetNewCardType)cardBuyType];
        int tempNeedCost;
        // When tspan3 is at or below zero ticks, the required cost is 0, so the gold check is
        // given 0 instead of the config price.
        if (mTrans.GetComponent<StoreGetCardTime>().tspan3.Ticks <= 0)
        {
            tempNeedCost = 0;
        }
        else
        {
            tempNeedCost = priceInfo.Price;
        }

        // Gold is checked before bag space. Either failure clears chouZhuangBei and returns
        // without sending a request.
        if (UITool.CheckGoldLack(tempNeedCost, "额，元宝有点不足，要不小充来一发？"))
        {
            UITool.chouZhuangBei.Clear();
            return;
        }
        if (UITool.CheckBagFull(1))
        {
            UITool.chouZhuangBei.Clear();
            return;
        }
        UITool.ShowLoading(true);
        // The diamond balance and a type code are stored on StatisticsManager before the request,
        // and LogUserGold is called once the reply arrives.
        StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
        StatisticsManager.Instance.GoldType = 51;
        Log.Trace("猛将抽卡");
        Cmds1.GetNewCard(GetNewCardType.Diamond, delegate (RewardConfig param)
        {
            Log.Trace("猛将抽卡信息" + param.Message);
            // Estimates server time by shifting local UTC ticks by the recorded server/local
            // offset. For example, local now 1000, localTicks 900 and serverTicks 5000 give 5100.
            var currentTime = System.DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks;
            // Written on every diamond reply, whether the draw was free or paid.
            UIDataManager.Instance.roleGetCardRecordConfig.LastGetDiamondCardTick = currentTime;
            UITool.ShowLoading(false);
            UIDataManager.Instance.AddRewardData(param);
            var gsf = DataReader.cardPricesConfig[GetNewCardType.Diamond];
            // Passes OnClickBtn2 so chouZhuangBei can repeat this draw. The price passed is the
            // config price even when this draw cost nothing.
            UITool.chouZhuangBei.SetTheItem(param.Message, OnClickBtn2, gsf.Price, cardBuyType);

            StatisticsManager.Instance.LogUserGold();
        });
    }


    // 万能卡
    protected void OnClickBtn3(GameObject ob)
    {
        NewGuildManager.Instance.removeGuild(cachedGO);

        if (UITool.CheckBagFull(1))
        {
            UITool.chouZhuangBei.Clear();
            return;
        }
        //缓存玩家所单抽的卡牌类型
        Type = MyGetCardType.Famous;

        storeGetCardTime.CurrentShowType = MyGetCardType.Famous;
        // Uses the same three paths as the coin draw, but this method never sets Init. Until the
        // coin tab has been clicked once, a cached config runs GetSpCardConfig on every click
        // here.
        if (!Init && UIDataManager.Instance.ShowCardConfig != null)
        {
            specialCardView.GetSpCardConfig();
            StoreCardBuyShow();
        }
        else if (UIDataManager.Instance.ShowCardConfig == null)
        {
            UITool.ShowLoading(true);
            Cmds1.GetShowCard(delegate (ShowCardConfig param)
            {
                UIDataManager.Instance.ShowCardConfig = param;
                specialCardView.GetSpCardConfig();
                UITool.ShowLoading(false);
                StoreCardBuyShow();
            });
        }
        else
        {
            StoreCardBuyShow();
        }
    }
    /// <summary>
    /// Load callback that copies a hero prefab's skeleton data onto model0. WWW loads take the
    /// prefab from the asset bundle's mainAsset; other loads use gameObj. On a load error nothing
    /// changes.
    /// </summary>
    void HeroResLoaded1(ResLoader data)
    {
        if (!data.loadError)
        {
            GameObject go;
            if (data.resType == ResLoader.RESTYPE.WWW)
            {
                go = data.www.assetBundle.mainAsset as GameObject;
            }
            else
            {
                go = data.gameObj;
            }
            // When HeroManager has no skeleton cached, it is taken from the child named Model and
            // stored back on the prefab's component.
            if (go.GetComponent<HeroManager>().MySkeletonAnimation == null)
            {
                go.GetComponent<HeroManager>().MySkeletonAnimation = go.transform.FindChild("Model").GetComponent<SkeletonAnimation>();
            }


            SkeletonDataAsset m_data = go.GetComponent<HeroManager>().MySkeletonAnimation.skeletonDataAsset;

            modelAnim0.skeletonDataAsset = m_data;
            // Clear followed by Reset makes the SkeletonAnimation rebuild itself from the newly
            // assigned data asset.
            modelAnim0.skeletonDataAsset.Clear();
            modelAnim0.Reset();
            // The mixes are set on the state that Reset built. They blend the clips OnClickModel
            // plays; for example, Attack to Idle cross-fades over 0.5 seconds.
            modelAnim0.state.Data.SetMix("Attack", "Idle", 0.5f);
            modelAnim0.state.Data.SetMix("Walk", "Idle", 0.5f);
            modelAnim0.state.Data.SetMix("Skill", "Idle", 0.35f);
            modelAnim0.state.Data.SetMix("Attack", "Walk", 0.2f);

            modelAnim0.state.SetAnimation(0, "Idle", true);
            // The name comes from vo1's CardId, so StoreCardBuyShow must have set vo1 before this
            // callback runs.
            model0.name = "Hero_" + vo1.CardId;
            model0.SetActive(true);
        }
    }
    /// <summary>
    /// Same steps as HeroResLoaded1, but for model1 and vo2; the fallback skeleton is looked up
    /// under a child named Mode2.
    /// </summary>
    void HeroResLoaded2(ResLoader data)
    {
        if (!data.loadError)
        {
            GameObject go;
            if (data.resType == ResLoader.RESTYPE.WWW)
            {
                go = data.www.assetBundle.mainAsset as GameObject;
            }
            else
            {
                go = data.gameObj;
            }

            if (go.GetComponent<HeroManager>().MySkeletonAnimation == null)
            {
                go.GetComponent<HeroManager>().MySkeletonAnimation = go.transform.FindChild("Mode2").GetComponent<SkeletonAnimation>();
            }


            SkeletonDataAsset m_data = go.GetComponent<HeroManager>().MySkeletonAnimation.skeletonDataAsset;

            modelAnim1.skeletonDataAsset = m_data;
            modelAnim1.skeletonDataAsset.Clear();
            modelAnim1.Reset();
            modelAnim1.state.Data.SetMix("Attack", "Idle", 0.5f);
            modelAnim1.state.Data.SetMix("Walk", "Idle", 0.5f);
            modelAnim1.state.Data.SetMix("Skill", "Idle", 0.35f);
            modelAnim1.state.Data.SetMix("Attack", "Walk", 0.2f);
            modelAnim1.state.SetAnimation(0, "Idle", true);
            model1.name = "Hero_" + vo2.CardId;
            model1.SetActive(true);
        }
    }
    /// <summary>
    /// Fills the purchase panel for the current Type and then shows it. The Famous and Coin cases
    /// read ShowCardConfig without a null check, so callers must set it first.
    /// </summary>
    public void StoreCardBuyShow()
    {
        switch (Type)
        {
            case MyGetCardType.Famous:
                // Names are split on both the ASCII comma and the full-width comma, and empty
                // entries are dropped; for example, "A,,B，C" gives A, B, C. An empty list makes
                // Next(0, 0) return 0, and indexing the empty array then throws.
                string[] temp4 = UIDataManager.Instance.ShowCardConfig.Point4Hero.Split(new string[] { ",", "，" }, System.StringSplitOptions.RemoveEmptyEntries);
                string[] temp5 = UIDataManager.Instance.ShowCardConfig.Point5Hero.Split(new string[] { ",", "，" }, System.StringSplitOptions.RemoveEmptyEntries);
                System.Random random1 = new System.Random();
                System.Random random2 = new System.Random();
                int value2 = random2.Next(0, temp5.Length);
                int value1 = random1.Next(0, temp4.Length);
                // GetHeroBaseConfigByName must find each name, because CardId is read from the
                // result straight away.
                vo1 = UIDataManager.Instance.GetHeroBaseConfigByName(temp4[value1]);
                vo2 = UIDataManager.Instance.GetHeroBaseConfigByName(temp5[value2]);


                TextureManager.Instance.cardHero.SetTexture(vo1.CardId, card1);
                TextureManager.Instance.cardHero.SetTexture(vo2.CardId, card2);
                card1.MakePixelPerfect();
                card2.MakePixelPerfect();
                // Prices come from the config, unlike the fixed text written for FriPoint and
                // MengMeng.
                Cost3 = DataReader.cardPricesConfig[GetNewCardType.ProbDiamond].Price;
                Cost4 = DataReader.cardPricesConfig[GetNewCardType.ProbDiamond10].Price;

                OneTimeCostAmount.text = Cost3.ToString();
                TenTimeCostAmount.text = Cost4.ToString();
                OneTimeCostSprite.spriteName = "gold";
                TenTimeCostSprite.spriteName = "gold";
                // The tip object is shown only for this type; the Coin case hides it.
                TipsShilian.SetActive(true);
                break;

            // These two cases write only fixed text and sprites. Card textures, Cost3/Cost4 and
            // the tip keep whatever the last Famous or Coin fill left.
            case MyGetCardType.FriPoint:    //色卡

                OneTimeCostAmount.text = "100";
                TenTimeCostAmount.text = "1000";
                OneTimeCostSprite.spriteName = "frdpoint";
                TenTimeCostSprite.spriteName = "frdpoint";
                break;

            case MyGetCardType.MengMeng:    //猛将卡

                OneTimeCostAmount.text = "200";
                TenTimeCostAmount.text = "2000";
                OneTimeCostSprite.spriteName = "gold";
                TenTimeCostSprite.spriteName = "gold";
                break;

            // Picks heroes the same way as Famous. Only the price keys, the coin sprite and the
            // hidden tip differ.
            case MyGetCardType.Coin:
                string[] temp44 = UIDataManager.Instance.ShowCardConfig.Point4Hero.Split(new string[] { ",", "，" }, System.StringSplitOptions.RemoveEmptyEntries);
                string[] temp55 = UIDataManager.Instance.ShowCardConfig.Point5Hero.Split(new string[] { ",", "，" }, System.StringSplitOptions.RemoveEmptyEntries);
                System.Random random3 = new System.Random();
                System.Random random4 = new System.Random();
                int value22 = random4.Next(0, temp55.Length);
                int value11 = random3.Next(0, temp44.Length);
                vo1 = UIDataManager.Instance.GetHeroBaseConfigByName(temp44[value11]);
                vo2 = UIDataManager.Instance.GetHeroBaseConfigByName(temp55[value22]);

                

                TextureManager.Instance.cardHero.SetTexture(vo1.CardId, card1);
                TextureManager.Instance.cardHero.SetTexture(vo2.CardId, card2);
                card1.MakePixelPerfect();
                card2.MakePixelPerfect();
                Cost3 = DataReader.cardPricesConfig[GetNewCardType.Coin].Price;
                Cost4 = DataReader.cardPricesConfig[GetNewCardType.Coin10].Price;

                OneTimeCostAmount.text = Cost3.ToString();
                TenTimeCostAmount.text = Cost4.ToString();
                OneTimeCostSprite.spriteName = "coin";
                TenTimeCostSprite.spriteName = "coin";
                TipsShilian.SetActive(false);
                break;
               
                

        }


        // The panel is shown for every Type, including values that match no case.
        CardBuyShow.SetActive(true);
    }
    void OnClickCardBuyShow(GameObject ob)
    {
        // While DataSource.newguide is set, clicks on the panel background leave it open.
        if (DataSource.newguide) return;

        CardBuyShow.SetActive(false);
    }

    /// <summary>
    /// Single draw from the open panel. It picks sendType and cardBuyType from Type, checks
    /// currency unless the draw is free, checks for one bag slot, and sends the request. The reply
    /// hands this same method to chouZhuangBei.
    /// </summary>
    protected void OnClickCardBuyBtn1(GameObject ob = null)
    {
        UITool.chouZhuangBei.Clear();
        NewGuildManager.Instance.removeGuild(cachedGO);
        // Stays 0 for MengMeng and FriPoint. The reply callback captures it and treats 0 as a free
        // draw.
        int N_Cost = 0;
        switch (Type)
        {
            case MyGetCardType.Famous:
                cardBuyType = 4;
                sendType = GetNewCardType.ProbDiamond; //钻石抽卡
                priceInfo = DataReader.cardPricesConfig[(GetNewCardType)cardBuyType];
                // N_Cost depends on famouTimeSpan1 having run out, while the gold check below
                // depends on FamousFree and uses the full price.
                if (mTrans.GetComponent<StoreGetCardTime>().famouTimeSpan1.Ticks <= 0)
                {
                    N_Cost = 0;
                }
                else
                {
                    N_Cost = priceInfo.Price;
                }

                if(mTrans.GetComponent<StoreGetCardTime>().FamousFree == false)
                {
                    if (UITool.CheckGoldLack(priceInfo.Price, "额，元宝有点不足，要不小充来一发？"))
                    {
                        UITool.chouZhuangBei.Clear();
                        return;
                    }
                }

                
                break;
            case MyGetCardType.MengMeng:
                break;
            case MyGetCardType.FriPoint:
                break;
            case MyGetCardType.Coin:
                // When the draw is not free, coins are checked twice: first by CheckCoinLack with
                // its prompt, then by a plain balance comparison that shows a float message.
                cardBuyType = 6;
                sendType = GetNewCardType.Coin; //金币抽卡
                priceInfo = DataReader.cardPricesConfig[(GetNewCardType)cardBuyType];

                if (mTrans.GetComponent<StoreGetCardTime>().CoinFree == false)
                {
                    if (UITool.CheckCoinLack(priceInfo.Price, "额，金币不足？"))
                    {
                        UITool.chouZhuangBei.Clear();
                        return;
                    }
                }
                if (mTrans.GetComponent<StoreGetCardTime>().CoinFree == true)
                {
                    N_Cost = 0;
                }
                else
                {
                    N_Cost = priceInfo.Price;
                }  

                // When the draw is not free, this compares the role's Coin with the full price.
                // For example, 900 coins against a price of 1000 shows the message and stops.
                if (UIDataManager.Instance.role.RoleInfo.Coin < N_Cost)
                {
                    UITool.ShowFloatMsg("金币不足", 2);
                    UITool.chouZhuangBei.Clear();
                    return;
                }

                break;
        }
        // Runs for every Type after the per-type checks; a single draw needs one slot.
        if (UITool.CheckBagFull(1))
        {
            UITool.chouZhuangBei.Clear();
            return;
        }
        UITool.ShowLoading(true);
        UITool.chouZhuangBei.Clear();

        Cmds1.GetNewCard(sendType, delegate (RewardConfig param)
        {
           
            Log.Cly(param.Message + " message");
            Log.Trace("抽卡附加信息" + param.Message);
            // Only free draws update the record. A ProbDiamond draw stores its last tick; a Coin
            // draw stores its tick and adds one to the free daily count.
            if (N_Cost == 0)
            {
                long currenttime = System.DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks;

                switch (sendType)
                {
                    case GetNewCardType.ProbDiamond:
                        UIDataManager.Instance.roleGetCardRecordConfig.LastGetProbDiamodCardTick = currenttime;
                        break;
                    case GetNewCardType.Coin:
                        UIDataManager.Instance.roleGetCardRecordConfig.LastGetCoinCardTick = currenttime;
                        UIDataManager.Instance.roleGetCardRecordConfig.CurFreeDailyCoinCount += 1;
                        break;
                }
            }

            UITool.ShowLoading(false);
            UIDataManager.Instance.AddRewardData(param);
            UITool.chouZhuangBei.Clear();
            // The price is looked up by sendType as it stands when the reply arrives.
            var gsf1 = DataReader.cardPricesConfig[sendType];
            UITool.chouZhuangBei.SetTheItem(param.Message, OnClickCardBuyBtn1, gsf1.Price, cardBuyType);
        });
    }
    void CallAction()
    {
    }
    /// <summary>
    /// Ten-time draw. It always checks the full config price and has no free path, needs ten bag
    /// slots, and writes no record in the reply. For MengMeng and FriPoint it keeps the previous
    /// sendType and cardBuyType.
    /// </summary>
    protected void OnClickCardBuyBtn2(GameObject ob)
    {
        switch (Type)
        {
            case MyGetCardType.Famous:
                sendType = GetNewCardType.ProbDiamond10; //钻石十连抽
                cardBuyType = 5;
                priceInfo = DataReader.cardPricesConfig[(GetNewCardType)cardBuyType];
                if (UITool.CheckGoldLack(priceInfo.Price, "额，元宝有点不足，要不小充来一发？"))
                {
                    UITool.chouZhuangBei.Clear();
                    return;
                }
                break;
            case MyGetCardType.MengMeng:
                break;
            case MyGetCardType.FriPoint:
                break;
            case MyGetCardType.Coin:
                sendType = GetNewCardType.Coin10; //十连抽
                cardBuyType = 7; 
                priceInfo = DataReader.cardPricesConfig[(GetNewCardType)cardBuyType];
                if (UITool.CheckCoinLack(priceInfo.Price, "额，金币不足？"))
                {
                    UITool.chouZhuangBei.Clear();
                    return;
                }
                break;
        }
        if (UITool.CheckBagFull(10))
        {
            UITool.chouZhuangBei.Clear();
            return;
        }
        UITool.ShowLoading(true);
        UITool.chouZhuangBei.Clear();
        Cmds1.GetNewCard(sendType, delegate (RewardConfig param)
        {
            UITool.ShowLoading(false);

            UIDataManager.Instance.AddRewardData(param);
            var gsf1 = DataReader.cardPricesConfig[sendType];
            UITool.chouZhuangBei.SetTheItem(param.Message, OnClickCardBuyBtn2, gsf1.Price, cardBuyType);
        });
    }

    /// <summary>
    /// Writes the tab cost labels from the config and also stores Cost1 and Cost2. A price of 0
    /// shows fixed text instead of the number.
    /// </summary>
    void CardTextureShow()
    {
        int point1 = DataReader.cardPricesConfig[GetNewCardType.Point].Price;
        int point2 = DataReader.cardPricesConfig[GetNewCardType.Diamond].Price;
        int point3 = DataReader.cardPricesConfig[GetNewCardType.ProbDiamond].Price;
        int point4 = DataReader.cardPricesConfig[GetNewCardType.ProbDiamond10].Price;
        Cost1 = point1;
        Cost2 = point2;
        CostLabel1.text = (point1 == 0) ? "免费" : point1.ToString();
        CostLabel2.text = (point2 == 0) ? "免费" : point2.ToString();
        CostLabel3.text = (point3 == 0) ? "免费" : point3.ToString();
    }
    /// <summary>
    /// Each time the view is shown, the purchase panel starts hidden and the tab costs are reloaded
    /// from the config.
    /// </summary>
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            CardBuyShow.SetActive(false);
            CardTextureShow();
        }
    }
}
