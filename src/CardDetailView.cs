/*
 * Shows a hero card's detail panel and draws single hero cards in a grid. CardDetailView.Set picks
 * a card picture and shows the child detail view for the chosen Tab. Its buttons send only their
 * GameObject name back through onClickBtn. The picture is either a high-definition texture loaded
 * by callback or a low-definition fallback. CardGridItem binds an optional set of child widgets
 * once in InitStatic. Update then fills them from its HeroConfig, or blanks them when no hero is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------------------------
public class CardDetailView : BasePanel
{
    /// <summary>
    /// Set has cases for BagCard, Atlas, Card and BagDebris; Debris falls through the switch, so
    /// both detail views stay hidden and only the card picture is shown.
    /// </summary>
    public enum Tab
    {
        BagCard, //已有卡牌属性详情页
        BagDebris,//卡牌碎片属性详情页
        Debris,//抽卡合成用的卡牌碎片详情
        Card,//阵型面板卡牌属性详情页
        Atlas,//卡牌图鉴属性详情页		
    }

    /// <summary>
    /// Receives the clicked button's GameObject name. The owner tells buttons apart by that string,
    /// so renaming an object in the prefab changes what the handler sees.
    /// </summary>
    public StringDelegate onClickBtn;

    // Widgets
    protected GameObject closeBtn;
    protected GameObject collectBtn;
    protected GameObject cardPanel;
    protected UILabel nameLabel;
    protected UILabel debrisCountLabel;
    protected UILabel collectBtnLabel;
    protected UITexture iconTexHD1;
    protected UITexture iconTexHD2;
    public GameObject leftBtn;
    public GameObject rightBtn;

    // Variables
    protected CardItemView card;
    public HeroCardDetailView bagCardDetail;
    public DebrisCardDetailView debrisDetail;
    public CardLianxieSkillView liancaie;
    public bool ShowCollctTips = false;
    protected Tab currTab;
    /// <summary>
    /// Key of the current card picture, built in Set as "C" + CardId + star tier. It is also the
    /// name suffix that marks which high-definition texture is loaded on iconTexHD2.
    /// </summary>
    private string texRes;
    private GameObject CardTexing;
    private GameObject CardJob;
    private Tab cuTab;

    public CardDetailView(GameObject go) : base(go)
    {

    }

    public string collectBtnText
    {
        set
        {
            collectBtnLabel.text = value;
        }
    }

    /// <summary>
    /// True picks the locked sprite. The floating message appears only when both this value and
    /// ShowCollctTips are true, so setting false never shows it.
    /// </summary>
    public bool collectBtnIsCollect
    {
        set
        {
            collectBtn.GetComponent<UISprite>().spriteName = value ? "card_locked-" : "card_unlocked";
            if (value && ShowCollctTips)
                UITool.ShowFloatMsg("锁定成功，无法被出售或被吞噬/解锁成功", 2f);
        }
    }

    /// <summary>
    /// 初始化界面引用
    /// </summary>
    protected override void InitStatic()
    {
        // Widgets
        card = new CardItemView(mTrans.Find("Card").gameObject);
        // Unlike CardGridItem, these lookups are not null-checked. If a path is missing from the
        // prefab, Transform.Find returns null and reading .gameObject throws.
        closeBtn = mTrans.Find("Btn/Btn_Close").gameObject;
        collectBtn = mTrans.Find("Tab/BagCard/Collect").gameObject;
        collectBtnLabel = collectBtn.transform.Find("Label").GetComponent<UILabel>();
        leftBtn = mTrans.Find("Tab/BagCard/LeftBtn").gameObject;
        rightBtn = mTrans.Find("Tab/BagCard/RightBtn").gameObject;
        bagCardDetail = new HeroCardDetailView(mTrans.Find("Tab/BagCard").gameObject);
        debrisDetail = new DebrisCardDetailView(mTrans.Find("Tab/PartCard").gameObject);
        // The linked-skill view lives under the BagCard tab and starts hidden. ShowLianxie and
        // ShowCard then switch between it and the card picture.
        liancaie = new CardLianxieSkillView(mTrans.Find("Tab/BagCard/Lianxue").gameObject);
        liancaie.Show(false);

        cardPanel = mTrans.Find("CardPanel").gameObject;
        iconTexHD1 = mTrans.Find("CardPanel/BigCard/Icon").GetComponent<UITexture>();
        iconTexHD2 = mTrans.Find("Card/IconHD").GetComponent<UITexture>();
        nameLabel = mTrans.Find("CardPanel/BigCard/Name").GetComponent<UILabel>();
        
        CardTexing = mTrans.Find("Card/Texing").gameObject;
        CardJob = mTrans.Find("Card/Sprite_Job").gameObject;
    }

    /// <summary>
    /// 初始化事件
    /// </summary>
    protected override void AddEvent()
    {
		// Clicking the small card asks for the high-definition picture. Every other control goes
		// through OnBtnClicked.
		MouseClickEvent.Get( card.cachedGO, 1).onClick = OnCardClicked;
        MouseClickEvent.Get( closeBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get( bagCardDetail.upgradeBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get( bagCardDetail.upgradeSkillBtn, 1f).onClick = OnBtnClicked;
        // The same skill-upgrade object is fetched again here to change one flag on its click
        // handler after the callback is set.
        MouseClickEvent.Get( bagCardDetail.upgradeSkillBtn, 1f).needCheckTime = false;
        // Registers a static tooltip on the skill help button; it does not go through onClickBtn.
        TipsManger.Instance.RegisterTips(bagCardDetail.skillHelpBtn, "普通技能：不在技能冷却时间内可以手动进行施放，施放后重新进入技能冷却。\n觉醒技能：怒气值满后将自动施放，攻击和被攻击均会增加怒气值。");
        
        MouseClickEvent.Get( bagCardDetail.evolveBtn, 1f).onClick = OnBtnClicked;
        
        MouseClickEvent.Get( collectBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get( rightBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get( leftBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get( bagCardDetail.LianxieBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get( bagCardDetail.ResouceBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get( mTrans.Find("Tab/PartCard/Compound").gameObject, 1f).onClick = OnBtnClicked;
    }

    /// <summary>
    /// Nothing happens if no owner has set onClickBtn.
    /// </summary>
    private void OnBtnClicked(GameObject source)
    {
        if(onClickBtn!=null)
            onClickBtn(source.name);
    }
	/// <summary>
	/// Loads the high-definition texture only if none is loaded yet, or if the loaded one belongs
	/// to a different card, judged by the "IconHD_" name marker.
	/// </summary>
	private void OnCardClicked(GameObject source){
        //查询卡牌高清图资源是否存在
        if (iconTexHD2.mainTexture == null || iconTexHD2.name != "IconHD_" + texRes)
        {
            // Keeps the key that was current when the request started. If Set switches to another
            // card before the callback runs, res no longer equals texRes and the late texture is
            // dropped.
            string res = texRes;
            TextureManager.Instance.cardHD.SetTexture(texRes, (Texture t) => { if (res == texRes) GetHDTexture(t); });
        }
	}
    /// <summary>
    /// Shared callback for both loading paths. It checks the name marker again, because a texture
    /// for this key may already have been applied while the load was pending. It then puts the same
    /// texture on the big panel icon and the small HD icon.
    /// </summary>
    void GetHDTexture(Texture tex)
    {
        if (iconTexHD2.mainTexture == null || iconTexHD2.name != "IconHD_" + texRes)
        {
            iconTexHD1.mainTexture = tex;
            iconTexHD2.mainTexture = tex;

            NGUITools.SetActive(iconTexHD2.gameObject, true);
            // Renaming the object records which key the texture belongs to. Set and OnCardClicked
            // read this name to skip reloading.
            iconTexHD2.name = "IconHD_" + texRes;
        }
    }

    /// <summary>
    /// Stores the tab and hides the big-card panel before the null check. A null hero therefore
    /// still closes the panel but leaves the other widgets showing the previous card.
    /// </summary>
    public void Set(HeroConfig vo, Tab tab)
    {
        Log.Cly(tab + " ----------tab");
        cuTab = tab;
        cardPanel.SetActive(false);
        if (vo == null)
            return;
        //-------------
        //卡牌头像
        card.ResetItemVO(vo);
        //-------------
        //查看的大图
        int quality = vo.LvData.Quality;
        // A first-card name at quality 4 is shown with the quality 5 picture.
        if (Config.GetIsFirstCardName(vo.Name) && quality == 4)
        {
            quality = 5;
        }

        // Maps quality to star tier, rounding up in pairs: quality 1→1, 2→1, 3→2, 4→2, 5→3.
        // Together with the rule above, a first-card hero at quality 4 gets tier 3.
        int ColorVo = (quality + 1) / 2;

        // For example, CardId 101 at quality 3 gives tier 2 and key "C1012".
        texRes = "C" + vo.CardId + ColorVo;
        //查询卡牌高清图资源是否存在
        if (TextureManager.Instance.cardHD.HasTexture(texRes) && iconTexHD2.name != "IconHD_" + texRes)
        {
            // An HD asset exists but is not on the icon yet, so it is loaded asynchronously. Until
            // GetHDTexture runs, the icons keep their previous textures.
            TextureManager.Instance.cardHD.SetTexture(texRes, GetHDTexture);
        }
        else if (iconTexHD2.mainTexture != null && iconTexHD2.name == "IconHD_" + texRes)
        {
            // The HD texture for this key is already applied, so it is only made visible again.
            NGUITools.SetActive(iconTexHD2.gameObject, true);
        }
        else
        {
            // No HD asset exists. The HD icon is hidden and the low-definition texture is loaded
            // straight into the big panel icon.
            NGUITools.SetActive(iconTexHD2.gameObject, false);
            TextureManager.Instance.card.SetTexture(texRes, iconTexHD1); //使用低清晰度图
        }
        nameLabel.text = vo.Name;
        // Both detail views are hidden first, so that only the one the tab picks is visible
        // afterwards.
        bagCardDetail.Show(false);
        debrisDetail.Show(false);
        ShowCard(true);
        // ShowCard(true) has just forced collectBtn to follow upgradeBtn; each card tab below then
        // sets it again. BagDebris leaves it as ShowCard set it.
        switch (tab)
        {
            case Tab.BagCard:
                bagCardDetail.Show(true);
                // Only the bag view shows the action buttons, the collect toggle and the coin
                // display. Atlas and Card show the same details read-only.
                bagCardDetail.btnRoot.SetActive(true);
                collectBtn.SetActive(true);
                bagCardDetail.Set(vo);
                liancaie.setLianXieSkillConfig(DataReader.GetLianXieSkillConfig(vo.Name), vo);
                CardTexing.SetActive(true);
                CardJob.SetActive(true);
                bagCardDetail.CoinObj.SetActive(true);
                break;
            case Tab.Atlas:
                bagCardDetail.Show(true);
                bagCardDetail.btnRoot.SetActive(false);
                collectBtn.SetActive(false);
                bagCardDetail.Set(vo);
                liancaie.setLianXieSkillConfig(DataReader.GetLianXieSkillConfig(vo.Name), vo);
                CardTexing.SetActive(true);
                CardJob.SetActive(true);
                bagCardDetail.CoinObj.SetActive(false);
                break;
            // The debris view gets the data before it is shown. The job and trait markers on the
            // card picture are hidden because they apply to owned cards only.
            case Tab.BagDebris:
                debrisDetail.Set(vo);
                debrisDetail.Show(true);
                CardTexing.SetActive(false);
                CardJob.SetActive(false);
                break;
            case Tab.Card:
                bagCardDetail.Show(true);
                bagCardDetail.btnRoot.SetActive(false);
                collectBtn.SetActive(false);
                bagCardDetail.Set(vo);
                liancaie.setLianXieSkillConfig(DataReader.GetLianXieSkillConfig(vo.Name), vo);
                CardTexing.SetActive(true);
                CardJob.SetActive(true);
                bagCardDetail.CoinObj.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// Toggles between the card picture with its arrows and the original-art view. Passing true
    /// always selects the card picture, which is how Set uses it. Called with no argument, it flips
    /// the current state.
    /// </summary>
    public void ShowCard( bool showCard = false)
    {
        liancaie.Show(false);
        if (!card.show || showCard)
        {
            card.Show(true);
            rightBtn.SetActive(true);
            leftBtn.SetActive(true);
            // The collect button follows the upgrade button's active state, so it stays hidden in
            // tabs where the action buttons are off.
            collectBtn.SetActive(bagCardDetail.upgradeBtn.active);
            // The resource button's sprite and width change with the mode: 130 wide for the
            // details label, 69 for the art label.
            bagCardDetail.resourceBtnSp.spriteName = "详细信息";
            bagCardDetail.resourceBtnSp.width = 130;
        }
        else
        {
            card.Show(false);
            rightBtn.SetActive(false);
            leftBtn.SetActive(false);
            collectBtn.SetActive(false);
            bagCardDetail.resourceBtnSp.spriteName = "原画";
            bagCardDetail.resourceBtnSp.width = 69;
        }
    }
    /// <summary>
    /// Shows the linked-skill panel in place of the card picture. The arrow buttons are left as
    /// they were.
    /// </summary>
    public void ShowLianxie()
    {
        liancaie.Show(true);
        card.Show(false);
        collectBtn.SetActive(false);
    }
}

/// <summary>
/// A single grid cell. Every widget is optional, and Update writes only to the widgets InitStatic
/// found.
/// </summary>
public class CardGridItem : BaseItem
{
    public HeroConfig vo;
    private UILabel name;
    private UILabel m_level;
    private UILabel leader;
    private UILabel leader2;
    private GameObject detials;
    private UILabel LV;
    private UILabel LD;
    private List<UISprite> starList;
    private UISprite iconSprite;
    private UISprite lockSprite;
    private UISprite labelBg;
    private UISprite zhulingSprite;
    private UISprite zhulingBg;
    private UISprite TipsSp;
    private UISprite jobSprite;
    private UILabel level;
    private UILabel DieLab;
    private UILabel stateLabel;
    public GameObject guide;

    private UISprite line1;
    private UISprite line2;
    public  UISprite iconBg;
    public GameObject plus;
    public GameObject hp;
    public UISprite hpSp;
    public UISprite yizhenwang;
    public GameObject SelectObj;//选择器

    public CardGridItem( GameObject go, object itemVO = null) : base(go,itemVO)
	{
        // Selection is not driven by a toggle click. Update copies vo.isSelected into the toggle
        // instead.
        toggleEnabled = false;
    }

    /// <summary>
    /// 初始化界面引用
    /// </summary>
    protected override void InitStatic()
    {
        // Each child is looked up by path and may be missing. A missing child leaves its field
        // null, and the display code checks most fields before use.
        base.InitStatic();
        //图标;
        Transform obj = mTrans.Find("Icon");
        if (obj != null)
        {
            iconSprite = obj.GetComponent<UISprite>();
        }
        //显示状态;
        obj = mTrans.Find("Label");
        if (obj != null)
        {
            stateLabel = obj.GetComponent<UILabel>();
        }
        //标签底;
        obj = mTrans.Find("LabelBg");
        if (obj != null)
        {
            labelBg = obj.GetComponent<UISprite>();
        }
        //等级显示;
        obj = mTrans.Find("Level");
        if (obj != null)
        {
            level = obj.GetComponent<UILabel>();
        }
        //阵亡显示;
        obj = mTrans.Find("DieLab");
        if (obj != null)
        {
            DieLab = obj.GetComponent<UILabel>();
        }
        //类型图标;
        obj = mTrans.Find("Sprite_Job");
        if (obj != null)
        {
            jobSprite = obj.GetComponent<UISprite>();
        }
		//图标底;
		obj = mTrans.Find("IconBg");
		if (obj != null)
		{
			iconBg = obj.GetComponent<UISprite>();
		}
        //图标;
        obj = mTrans.Find("Sprite_Zhuling");
        if (obj != null)
        {
            zhulingSprite = obj.GetComponent<UISprite>();
        }
        //图标;
        obj = mTrans.Find("ZhulingBg");
        if (obj != null)
        {
            zhulingBg = obj.GetComponent<UISprite>();
        }
        //图标;
        obj = mTrans.Find("Sprite_Lock");
        if (obj != null)
        {
            lockSprite = obj.GetComponent<UISprite>();
        }
        //主要属性;
        obj = mTrans.Find("Detials/Item3/LD");
        if (obj != null)
        {
            LD = obj.GetComponent<UILabel>();
        }
        //引导
        obj = mTrans.Find("Detials/Guide");
        if (obj != null)
        {
            guide = obj.gameObject;
        }

        obj = mTrans.Find("yizhenwang");
        if (obj != null)
        {
            yizhenwang = obj.GetComponent<UISprite>();
        }

        
        //第一行下划线;
        obj = mTrans.Find("Detials/Item1/Sprite");
        if (obj != null)
        {
            line1 = obj.GetComponent<UISprite>();
        }
        //第三行下划线;
        obj = mTrans.Find("Detials/Item3/Sprite");
        if (obj != null)
        {
            line2 = obj.GetComponent<UISprite>();
        }
        //等级;
        obj = mTrans.Find("Detials/Item1/LV");
            if (obj != null)
            {
                LV = obj.GetComponent<UILabel>();
            }
        //名称;
        obj = mTrans.Find("Detials/Item1/Name");
            if (obj != null)
            {
                name = obj.GetComponent<UILabel>();
            }
        //等级;
        obj = mTrans.Find("Detials/Item1/Level");
            if (obj != null)
            {
                m_level = obj.GetComponent<UILabel>();
            }
        //星级容器;
        obj = mTrans.Find("Detials/Item2");
        // If Item2 exists, all five children Star0 to Star4 must exist as well, because these
        // lookups are not null-checked.
        if (obj != null)
        {
            starList = new List<UISprite>();
            for (int i = 0; i < 5; i++)
            {
                starList.Add(obj.Find("Star" + i).GetComponent<UISprite>());
            }
        }
        //主要属性;
        obj = mTrans.Find("Detials/Item3/Leader");
            if (obj != null)
            {
                leader = obj.GetComponent<UILabel>();
            }
        obj = mTrans.Find("Leader2");

        if (obj != null)
        {
            leader2 = obj.GetComponent<UILabel>();
        }
        //详细信息;
        obj = mTrans.Find("Detials");
        if (obj != null)
        {
            detials = mTrans.gameObject;
        }
        obj = mTrans.Find("plus");
        if (obj != null)
        {
            plus = obj.gameObject;
        }

        obj = mTrans.Find("Hp");
        if (obj != null)
        {
            hp = obj.gameObject;
            // The Hp container must hold an inner Hp sprite. Its fillAmount shows the remaining
            // health in experience mode.
            hpSp = obj.Find("Hp").GetComponent<UISprite>();

        }
        obj = mTrans.Find("TipsSp");
        if (obj != null)
        {
            TipsSp = obj.GetComponent<UISprite>();
            // The tip sprite starts invisible. Update shows it only when an evolve material
            // qualifies.
            TipsSp.alpha = 0;
        }
        obj = mTrans.Find("SelectObj");
        if (obj != null)
        {
            SelectObj = obj.gameObject;
        }
    }

    /// <summary>
    /// 更新项数据
    /// </summary>
    /// <param name="itemVO">项数据</param>
    protected override void UpdateItemVO(object itemVO)
    {
        // An argument that is not a HeroConfig leaves vo null, and Update then draws the
        // empty-slot state.
        vo = itemVO as HeroConfig;
        base.UpdateItemVO(itemVO);
    }

    /// <summary>
    /// 刷新数据显示
    /// </summary>
    public override void Update()
    {
        // With a hero set, each present widget is filled from vo and its quality data. The else
        // branch blanks the same widgets.
        if (vo != null)
        {
            CardsQualityDataConfig lvData = vo.LvData;


            //名称;
            if (name != null) name.text = vo.Name.ToString();
            //等级;
            if (LV != null) LV.text = "Lv.";
            //等级;
            if (m_level != null) m_level.text = vo.Level.ToString();

            //type图标
            if (jobSprite != null)
            {
                        jobSprite.alpha = 1;
                        jobSprite.spriteName = "jobShort" + vo.Character;
            }

            //领导力;
            if (leader != null)
            {
                // Leadership values 999 and 998 mark special cards. The label takes a fixed red
                // text and the number is cleared; any other value shows the hero's fight number.
                if (lvData.Leadership == 999)
                {
                    LD.text = "[ff0000]经验卡[-]";
                    leader.text = string.Empty;
                }
                else if (lvData.Leadership == 998)
                {
                    LD.text = "[ff0000]金币卡[-]";
                    leader.text = string.Empty;
                }
                else
                {
                    LD.text = "战力";
                    leader.text = vo.HeroFightNum().ToString();
                }
            }

            //稀有度;
            int quality = lvData.Quality;
            //稀有度__第几颗星
            int startVo = (quality + 1) / 2;
            // The number of star slots a card can reach uses the same pairing as the current tier:
            // MaxQuality 9 gives 5 slots, MaxQuality 6 gives 3.
            int vosVo = (vo.MaxQuality + 1) / 2;
            //星星;
            if (starList != null)
            {
                // The first star is always full. Slots 1 to 4 are full below the current tier and
                // "star0" at the tier when quality is even. Up to the maximum they are
                // desaturated; beyond it they are invisible.
                starList[0].spriteName = "star1";
                starList[0].alpha = 1;
                for (int i = 1; i < 5; i++)
                {
                    starList[i].alpha = 1;
                    // Quality 4 with MaxQuality 6: tier 2, 3 slots. Slot 1 is full, slot 2 is
                    // "star0" since 4 is even, and slots 3 and 4 are hidden. Quality 5 with
                    // MaxQuality 9: slots 1 and 2 full, slots 3 and 4 desaturated.
                    if (i < (startVo))
                    {
                        starList[i].spriteName = "star1";
                    }
                    else if (i == startVo && quality % 2 == 0)
                    {
                        starList[i].spriteName = "star0";
                    }
                    else if (i < vosVo)
                    {
                        starList[i].spriteName = "stardesat";
                    }
                    else
                    {
                        starList[i].alpha = 0;
                    }
                }
            }
			
			// Called before the null check on iconSprite, so the helper receives iconSprite and
			// iconBg even when they are null.
			UITool.SetCardIcon(iconSprite,iconBg,vo.Name,vo.LvData.Quality);
            //大图标
            if (iconSprite != null) 
            {
                // Heroes marked isUsed are tinted dark grey at 30 percent brightness instead of
                // being hidden.
                iconSprite.color = vo.isUsed ? new Color(0.3f, 0.3f, 0.3f, 1.0f) : Color.white;
            }


            //注灵图标;
            if (zhulingBg != null)
            {
                zhulingBg.alpha = 1f;
            }

            if (zhulingSprite != null)
            {
                zhulingSprite.alpha = 1;
                
                // The sprite index is one above the level, so ZhuLingLevel 0 uses "zhuling1".
                zhulingSprite.spriteName = "zhuling" + (vo.ZhuLingLevel + 1);
            }
            //主要属性;
            if (leader2 != null) leader2.text = lvData.Leadership.ToString();

            //显示内容更新;
            if (level != null)
            {
                level.color = Color.white;
				// The HP bar is hidden before the switch. Only the changeExpeiceShow calls below
				// can turn it on again.
				if(hp != null)
				{
					hp.SetActive(false);
				}
                // The label under the icon follows the grid's sort order. Several orders first
                // check defaultTextType, and leadership of 900 or more shows no text.
                switch (vo.sortType)
                {
                    case HeroCardSortType.Attack:
                        if (vo.defaultTextType == (int)HeroCardTextType.Level)
                        {
                            level.text = "Lv." + vo.Level;
                        }
                        else if (lvData.Leadership < 900)
                        {
                            level.text = "领导力 " + lvData.Leadership;
                            // Runs after the leadership text is set, so in experience mode it may
                            // replace that text with the death label or an empty string.
                            changeExpeiceShow();

                        }
                        else
                        {
                            level.text = string.Empty;
                        }
                        break;
                    case HeroCardSortType.Attack2:
                        if (vo.defaultTextType == (int)HeroCardTextType.Level)
                        {
                            level.text = "Lv." + vo.Level;
                        }
                        else if (lvData.Leadership < 900)
                        {
                            level.text = "领导力 " + lvData.Leadership;                          
                            changeExpeiceShow();
                        }
                        else
                        {
                            level.text = string.Empty;
                        }
                        break;
                    case HeroCardSortType.Career:
                        // Out-of-range job indices are clamped; for example, Character -1 uses
                        // entry 0.
                        level.text = Language.JobSign[Mathf.Clamp(vo.Character, 0, Language.JobSign.Length - 1)];
                        break;
                    case HeroCardSortType.CollectTime:
                        if (vo.defaultTextType == (int)HeroCardTextType.Level)
                        {
                            level.text = "Lv." + vo.Level;
                        }
                        else if (lvData.Leadership < 900)
                        {
                            level.text = "领导力 " + lvData.Leadership;
                        }
                        else
                        {
                            level.text = string.Empty;
                        }
                        break;
                    case HeroCardSortType.Country:
                        // Country is 1-based here: Country 1 reads entry 0. Values outside the
                        // range clamp to the first or last entry.
                        level.text = Language.CountrySign[Mathf.Clamp(vo.Country - 1, 0, Language.CountrySign.Length - 1)];
                        break;
                    case HeroCardSortType.Quality:
                        if (vo.defaultTextType == (int)HeroCardTextType.Level)
                        {
                            level.text = "Lv." + vo.Level;
                        }
                        else if (lvData.Leadership < 900)
                        {
                            level.text = "领导力 " + lvData.Leadership;
                        }
                        else
                        {
                            level.text = string.Empty;
                        }
                        break;
                    case HeroCardSortType.Hp:
                        level.text = "HP" + vo.GetHpData();
                        break;
                    case HeroCardSortType.Level:
                        level.text = "Lv." + vo.Level;
                        break;
                    case HeroCardSortType.Leader:
                        if (lvData.Leadership < 900)
                        {
                            level.text = "领导力 " + lvData.Leadership;
							
							// The label turns red when a card not yet deployed would push the
							// summed leadership past the role's limit. For example, 15 + 40 = 55
							// is above a limit of 50.
							if(vo.tips != "已上阵" && (lvData.Leadership + DataSource.LeaderValueCurrent) > UIDataManager.Instance.role.RoleInfo.Leadership)
								level.color = Color.red;
							else
								level.color = Color.white;
							
                            changeExpeiceShow();
                        }
                        else
                        {
                            level.text = string.Empty;
                        }
                        break;
                    case HeroCardSortType.Upload:
                        // Here the helper runs first, so the "Lv." text below replaces any text it
                        // wrote, while a red colour it set stays.
                        changeExpeiceShow();
                        level.text = "Lv." + vo.Level;
                        break;
                    case HeroCardSortType.Fight:
                        changeExpeiceShow();
                        level.text = "战力" + (vo.HeroFightNum());
                        break;
                }
                // The label background is shown only when the switch produced text. A sort type
                // with no case keeps the previous text.
                if (labelBg != null) labelBg.alpha = string.IsNullOrEmpty(level.text) ? 0 : 1;
                //状态更新;
                if (stateLabel != null) { stateLabel.text = vo.tips; }
                //锁定;
                if (lockSprite != null) { lockSprite.alpha = vo.Locked == true ? 1 : 0; }
                if (TipsSp != null) 
                {
                    TipsSp.alpha = 0;
                    // The tip appears if any evolve material is at or below this card's level and
                    // is not the role's head card. The backward loop stops at the first match, so
                    // the order does not change the result.
                    List<HeroConfig> heroconfig = UITool.FindEvolveMaterials(vo);
                    if (heroconfig != null)
                    {
                        for (int i = heroconfig.Count - 1; i >= 0; i--)
                        {
                            HeroConfig h = heroconfig[i];
                            int n = vo.Level; //卡牌等级
                            int m = h.Level; // 进化材料等级
                            if (n >= m && UIDataManager.Instance.HeadCard._id != h._id)
                            {
                                TipsSp.alpha = 1;
                                break;
                            }
                        }
                    }
                       
                }
            }
            //分隔线;
            if (line1 != null) { line2.alpha = line1.alpha = 1; }
            //出战到阵型背景;
            if (SelectObj != null) { SelectObj.SetActive(vo.Uploaded == 1 ? true : false); }
            // Deployment shows only when Uploaded equals exactly 1.
            if (toggle != null) toggle.value = vo.isSelected;
        }
        else
        {
            // Empty slot: text is cleared and sprites are faded to alpha 0 rather than
            // deactivated, and the frame falls back to the "kuang1" sprite.
            if (name != null) name.text = string.Empty;
            if (m_level != null) { LV.text = string.Empty; m_level.text = string.Empty; }
            if (jobSprite != null) jobSprite.alpha = 0;
            if (line1 != null) { line2.alpha = line1.alpha = 0; }
            if (starList != null)
            {
                for (int i = 0; i < 5; i++)
                    starList[i].GetComponent<UISprite>().alpha = 0;
            }
            if (leader != null) { leader.text = string.Empty; LD.text = string.Empty; }
            if (leader2 != null) leader2.text = string.Empty;
            if (toggle != null) toggle.value = false;
            if (iconSprite != null) iconSprite.alpha = 0;
            if (zhulingSprite != null) zhulingSprite.alpha = 0;
            if (zhulingBg != null) zhulingBg.alpha = 0;
            if (lockSprite != null) lockSprite.alpha = 0;
            if (level != null)
            {
                level.text = string.Empty;
                if (labelBg != null) labelBg.alpha = 0;
            }
            if (stateLabel != null) stateLabel.text = string.Empty;
            if (iconBg != null) iconBg.spriteName = "kuang1";
            if (hp != null) hp.SetActive(false);
            if (lockSprite != null) { lockSprite.alpha = 0; }
            if (TipsSp != null) { TipsSp.alpha = 0; }
        }
    }

    /// <summary>
    /// Draws experience-mode health from the first list in DataSource.LilianCardInfoConfig, matched
    /// by _id. Outside that mode it only clears the death label and marker, and leaves the level
    /// text as the caller set it.
    /// </summary>
    void changeExpeiceShow()
    {
        if (GameManager.GAMEMODE == GameManager.GameMODE.EXPERIENCE)
        {
            if (hp != null)
            {
                hp.SetActive(true);
            }

            //血影肉搏特殊处理
            if (DataSource.LilianCardInfoConfig.Count > 0)
            {
                // Only the first list is searched. A hero with no matching entry gets empty text
                // and no death marker.
                List<LiLianCardInfoConfig> expericeInfo = DataSource.LilianCardInfoConfig[0];
                LiLianCardInfoConfig expericeConfig = expericeInfo.Find(a => a._id == vo._id);

                if (expericeConfig != null)
                {

					
                    // Zero or negative HP counts as dead: red text, the HP bar hidden, and the
                    // death marker shown.
                    if (expericeConfig.HP <= 0)
                    {
                       
                        level.text = "已阵亡";
                        level.color = Color.red;
                        if (hp != null)
                        {
                            hp.SetActive(false);
                        }
                        if (DieLab != null)
                        {
                            DieLab.text = "已阵亡";
                        }
                        if (yizhenwang != null)
                        {
                            yizhenwang.alpha = 1;
                        }
                    }
                    else
                    {
                        if (hp != null)
                        {
                            hp.SetActive(true);
                            level.text = string.Empty;
							
							// The fill is the remaining HP over the hero's full HP; for example,
							// 300 of 1200 gives 0.25.
							hpSp.fillAmount = (float)expericeConfig.HP / (float)vo.GetHpData();
						
                            if (DieLab != null)
                            {
                                DieLab.text = string.Empty;
                            }
                            if (yizhenwang != null)
                            {
                                yizhenwang.alpha = 0;
                            }

                        }
                    }
                }
                else
                {
				    // No entry for this hero: the text is cleared, but the HP bar stays active
				    // from the start of this method.
				    level.text = string.Empty;
                    if (DieLab != null)
                    {
                        DieLab.text = string.Empty;
                    }
                    if (yizhenwang != null)
                    {
                        yizhenwang.alpha = 0;
                    }
                }
            }

            else
            {
                // With no experience data at all, the bar is reset to full and every death marker
                // is cleared.
                if (DieLab != null)
                {
                    DieLab.text = string.Empty;
                }
                if (yizhenwang != null)
                {
                    yizhenwang.alpha = 0;
                }
                level.text = string.Empty;
                if (hpSp != null)
                {
                    hpSp.fillAmount = 1;
                }
            }
        }
        else
        {

            // Outside experience mode the HP bar is left as the caller set it, which Update has
            // already hidden.
            if (DieLab != null)
            {
                DieLab.text = string.Empty;
            }
            if (yizhenwang != null)
            {
                yizhenwang.alpha = 0;
            }
        }
    }

}
