/*
 * Displays one hero card panel: big art, name, level, fight power, an evolve hint, one right-hand
 * tab and one left-hand detail panel. Set fills everything for a hero and tab; ShowLeftTab hides
 * every left panel and then shows one; UpdateVo refreshes after the hero's data changes and
 * animates the change in fight power. Button clicks and tab toggles are passed on as GameObject
 * names through onClickBtn, and the mediator reacts to them by name. The high-resolution card
 * texture is tracked by renaming its UITexture, which lets later calls skip reloading it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class CardAttributelView : BasePanel
{
    public enum Tab : int
    {
        Equipment,
        Upgrade,
        Atlas,
    }

    public enum LeftTab : int
    {
        Equipment,
        Attribute,
        Lianxue,
        Skill,
        Card
    }

    /// <summary>
    /// Written by Set. UpdateVo reads it, and the mediator copies it back when switching cards.
    /// </summary>
    public Tab currTab = Tab.Equipment;
    /// <summary>
    /// Receives the clicked GameObject's name; each caller checks it for null before calling.
    /// </summary>
    public StringDelegate onClickBtn;

    private GameObject closeBtn;
    private GameObject collectBtn;
    public GameObject leftBtn;
    public GameObject rightBtn;
    public GameObject EqupmentBtn, UpGradeBtn;
    public GameObject skillBtn;
    public GameObject Btn_Evole, Btn_Noteling, Btn_LianXue;

    private GameObject cardPanel;
    private UILabel nameLabel;
    private UITexture iconTexHD1;
    private UITexture iconTexHD2;
    private CardItemView card;
    public CardLianxieSkillView liancaie;
    public CardAttributeDetailView attributeView;
    public CardSkillView cardSkillView;

    public string collectBtnText
    {
        set
        {
        }
    }

    /// <summary>
    /// Switches the lock sprite. The lock message only appears when locking and ShowCollctTips is
    /// already true.
    /// </summary>
    public bool collectBtnIsCollect
    {
        set
        {
            collectBtn.GetComponent<UISprite>().spriteName = value ? "card_locked-" : "card_unlocked";
            if (value && ShowCollctTips)
            {
                UITool.ShowFloatMsg("锁定成功，无法被出售或被吞噬");
            }
        }
    }
    public bool ShowCollctTips = false;

    private string texRes;
    private GameObject CardTexing;
    private GameObject CardJob;
    public NewCardUpgradeView cardUpgradeView;
    public CardEquipemtView cardEquipemtView;
    public UILabel NameLabel;
    public UILabel FightLabel;
    public UILabel LevelLabel;
    public UILabel TeamFightAddLabel;
    public int cardIndex;
    private HeroConfig vo;
    public UISprite evolveTipSp;

    /// <summary>
    /// Holds only Equipment and Upgrade. Atlas has no toggle, so Set turns on the Equipment toggle
    /// for it.
    /// </summary>
    public Dictionary<Tab, UIToggle> tabToggle;
    private int TeamFightValue;
    private int lastTeamFightValue;
    public LeftTab curLeftTab;

    public CardAttributelView(GameObject go) : base(go)
    {
    }

    protected override void InitStatic()
    {
        // Each path must exist in the panel hierarchy; a failed Find makes the .gameObject or
        // GetComponent access fail.
        card = new CardItemView(mTrans.Find("LeftTab/Card").gameObject, null);
        closeBtn = mTrans.Find("Btn/Btn_Close").gameObject;
        collectBtn = mTrans.Find("Btn/Btn_Collect").gameObject;
        leftBtn = mTrans.Find("Btn/LeftBtn").gameObject;
        rightBtn = mTrans.Find("Btn/RightBtn").gameObject;
        EqupmentBtn = mTrans.Find("Btn/TabBtn_Equipment").gameObject;
        UpGradeBtn = mTrans.Find("Btn/TabBtn_Upgrade").gameObject;
        tabToggle = new Dictionary<Tab, UIToggle>();
        tabToggle.Add(Tab.Equipment, mTrans.Find("Btn/TabBtn_Equipment").GetComponent<UIToggle>());
        tabToggle.Add(Tab.Upgrade, mTrans.Find("Btn/TabBtn_Upgrade").GetComponent<UIToggle>());
        skillBtn = mTrans.Find("Btn/Btn_Skill").gameObject;
        Btn_Evole = mTrans.Find("Btn/Btn_Evole").gameObject;
        Btn_Noteling = mTrans.Find("Btn/Btn_Noteling").gameObject;
        Btn_LianXue = mTrans.Find("Btn/Btn_LianXue").gameObject;
        evolveTipSp = mTrans.Find("Btn/Btn_Evole/TipSp").GetComponent<UISprite>();
        liancaie = new CardLianxieSkillView(mTrans.Find("LeftTab/Lianxue").gameObject);
        liancaie.Show(false);

        attributeView = new CardAttributeDetailView(mTrans.Find("LeftTab/Attribute").gameObject);
        attributeView.Show(false);

        cardPanel = mTrans.Find("CardPanel").gameObject;
        iconTexHD1 = mTrans.Find("CardPanel/BigCard/Icon").GetComponent<UITexture>();
        iconTexHD2 = mTrans.Find("LeftTab/Card/IconHD").GetComponent<UITexture>();
        nameLabel = mTrans.Find("CardPanel/BigCard/Name").GetComponent<UILabel>();
        CardTexing = mTrans.Find("LeftTab/Card/Texing").gameObject;
        CardJob = mTrans.Find("LeftTab/Card/Sprite_Job").gameObject;
        cardUpgradeView = new NewCardUpgradeView(mTrans.Find("Tab/CardUpgrade").gameObject);
        cardUpgradeView.parentView = this;
        cardEquipemtView = new CardEquipemtView(mTrans.Find("Tab/Equipment").gameObject);
        cardEquipemtView.partentView = this;
        NameLabel = mTrans.Find("InfoSprite/name").GetComponent<UILabel>();
        FightLabel = mTrans.Find("InfoSprite/Fighting").GetComponent<UILabel>();
        LevelLabel = mTrans.Find("InfoSprite/Level").GetComponent<UILabel>();
        TeamFightAddLabel = mTrans.Find("InfoSprite/AddFighting").GetComponent<UILabel>();
        cardSkillView = new CardSkillView(mTrans.Find("LeftTab/Skill").gameObject);
        cardSkillView.Show(false);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(card.cachedGO).onClick = OnCardClicked;
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(leftBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(rightBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(leftBtn).needCheckTime = false;
        MouseClickEvent.Get(rightBtn).needCheckTime = false;
        MouseClickEvent.Get(collectBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(Btn_Evole).onClick = OnBtnClicked;
        MouseClickEvent.Get(Btn_Noteling).onClick = OnBtnClicked;
        MouseClickEvent.Get(Btn_LianXue).onClick = OnBtnClicked;
        MouseClickEvent.Get(skillBtn).onClick = OnBtnClicked;
        // The tab value is stored with the listener and given back to ToggleTab as an object.
        UIChangeEvent.Add(tabToggle[Tab.Equipment], ToggleTab, Tab.Equipment);
        UIChangeEvent.Add(tabToggle[Tab.Upgrade], ToggleTab, Tab.Upgrade);
    }

    private void ToggleTab(object tab)
    {
        Tab _tab = (Tab)tab;
        // Toggles report both turning on and turning off. Acting only when the toggle is on sends
        // one click for each switch.
        if (tabToggle[_tab].value)
        {
            Log.Cly(_tab);
            switch (_tab)
            {
                case Tab.Equipment:
                    if (onClickBtn != null)
                    {
                        onClickBtn(EqupmentBtn.name);
                    }
                    break;
                case Tab.Upgrade:
                    if (onClickBtn != null)
                    {
                        onClickBtn(UpGradeBtn.name);
                    }
                    break;
            }
        }
    }

    private void OnBtnClicked(GameObject source)
    {
        Log.Cly(source.name);
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    /// <summary>
    /// Starts loading the HD art unless it is already in place. The resource name is captured so
    /// that a reply arriving after the user moves to another card is ignored. The 3D model is
    /// hidden in favour of the art.
    /// </summary>
    private void OnCardClicked(GameObject source)
    {
        if (iconTexHD2.mainTexture == null || iconTexHD2.name != "IconHD_" + texRes)
        {
            string res = texRes;
            TextureManager.Instance.cardHD.SetTexture(texRes, (Texture t) => { if (res == texRes) GetHDTexture(t); });
        }
        cardEquipemtView.model.SetActive(false);
    }

    private void GetHDTexture(Texture tex)
    {
        // The texture's name, IconHD_ plus the resource, marks which art is loaded and prevents
        // reloading the same one.
        if (iconTexHD2.mainTexture == null || iconTexHD2.name != "IconHD_" + texRes)
        {
            iconTexHD1.mainTexture = tex;
            iconTexHD2.mainTexture = tex;

            NGUITools.SetActive(iconTexHD2.gameObject, true);
            iconTexHD2.name = "IconHD_" + texRes;
        }
    }

    public void Set(HeroConfig vo, Tab tab)
    {
        currTab = tab;
        this.vo = vo;
        cardPanel.SetActive(false);
        if (vo == null)
        {
            return;
        }

        // Example: quality 4 gives skin (4+1)/2 = 2. A first-card name at quality 4 is raised to
        // 5, giving skin 3; CardId 101 with skin 3 gives "C1013".
        int quality = vo.LvData.Quality;
        if (Config.GetIsFirstCardName(vo.Name)&&quality == 4)
        {
            quality = 5;
        }
        int skin = (quality + 1) / 2;
        texRes = "C" + vo.CardId + skin;

        // If HD art is cached and not yet shown, it is loaded. If it is already shown, it is just
        // made visible. Otherwise the HD texture is hidden and normal art is drawn on the big
        // card.
        if (TextureManager.Instance.cardHD.HasTexture(texRes) && iconTexHD2.name != "IconHD_" + texRes)
        {
            TextureManager.Instance.cardHD.SetTexture(texRes, GetHDTexture);
        }
        else if (iconTexHD2.mainTexture != null && iconTexHD2.name == "IconHD_" + texRes)
        {
            NGUITools.SetActive(iconTexHD2.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(iconTexHD2.gameObject, false);
            TextureManager.Instance.card.SetTexture(texRes, iconTexHD1);
        }

        nameLabel.text = (vo.Name);
        // Country is 1-based and clamped into the sign table, so 0 or an out-of-range value still
        // gives a valid index.
        NameLabel.text = Language.CountrySign[Mathf.Clamp(vo.BaseData.Country - 1, 0, Language.CountrySign.Length - 1)] + "." + vo.Name;
        LevelLabel.text = "LV." + vo.Level;
        FightLabel.text =  "战斗力:" + vo.HeroFightNum();

        // Baseline for the fight power animation that UpdateVo runs later.
        this.lastTeamFightValue = (int)vo.HeroFightNum();

        evolveTipSp.alpha = 0;
        // Lights the evolve hint if any material hero has a level at or below this hero's and is
        // not the head card. The loop stops at the first match.
        List<HeroConfig> list = UITool.FindEvolveMaterials(vo);
        if (list != null)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                HeroConfig heroVO = list[i];
                if (vo.Level >= heroVO.Level && UIDataManager.Instance.HeadCard._id != heroVO._id)
                {
                    evolveTipSp.alpha = 1;
                    break;
                }
            }
        }

        // Both right-hand views are hidden first, so only the chosen tab stays visible.
        cardEquipemtView.Show(false);
        cardUpgradeView.Show(false);
        switch (tab)
        {
            case Tab.Equipment:
                CardTexing.SetActive(true);
                CardJob.SetActive(true);
                cardEquipemtView.Show(true);
                cardEquipemtView.SetVO(vo, false);
                // Example: at index 0 the left arrow is hidden; at the last bag index the right
                // arrow is hidden.
                leftBtn.SetActive(cardIndex != 0);
                rightBtn.SetActive(cardIndex != UIDataManager.Instance.Bag.Count - 1);
                ShowLeftTab(LeftTab.Card);
                tabToggle[Tab.Equipment].value = true;
                break;
            case Tab.Atlas:
                CardTexing.SetActive(true);
                CardJob.SetActive(true);
                leftBtn.SetActive(false);
                rightBtn.SetActive(false);
                cardEquipemtView.Show(true);
                cardEquipemtView.SetVO(vo, true);
                ShowLeftTab(LeftTab.Card);
                // Must come after ShowLeftTab(Card), which turns the collect button back on.
                collectBtn.SetActive(false);
                tabToggle[Tab.Equipment].value = true;
                break;
            case Tab.Upgrade:
                CardTexing.SetActive(true);
                CardJob.SetActive(true);
                cardUpgradeView.mainCard.ResetItemVO(vo);
                cardUpgradeView.Show(true);
                leftBtn.SetActive(cardIndex != 0);
                rightBtn.SetActive(cardIndex != UIDataManager.Instance.Bag.Count - 1);
                ShowLeftTab(LeftTab.Skill);
                tabToggle[Tab.Upgrade].value = true;
                break;
        }
    }

    /// <summary>
    /// Tweens the added label from 0 to the change over 0.8 seconds. Example: 1500 to 1620 shows +0
    /// up to +120. A drop shows only the minus sign from the number. The baseline moves to the new
    /// value at once.
    /// </summary>
    private void setFightLabMove()
    {
        int reslustvalue = TeamFightValue - lastTeamFightValue;
        lastTeamFightValue = TeamFightValue;
        LeanTween.value(cachedGO, (float x) => { TeamFightAddLabel.text = (reslustvalue > 0 ? "+" : string.Empty) + (int)x; }, 0, reslustvalue, 0.8f).onComplete=setFightComplete;
    }
    /// <summary>
    /// Writes the final fight power and clears the temporary delta label.
    /// </summary>
    private void setFightComplete()
    {
        FightLabel.text = "战斗力:" + vo.HeroFightNum();
        TeamFightAddLabel.text = string.Empty;
    }

    /// <summary>
    /// Every left panel and the collect button are hidden first, so exactly one panel remains. The
    /// collect button only returns on Card. Card also restores the attribute button's sprite and
    /// name after the Btn_Yuanhua rename.
    /// </summary>
    public void ShowLeftTab(LeftTab tab)
    {
        curLeftTab = tab;
        liancaie.Show(false);
        attributeView.Show(false);
        card.Show(false);
        collectBtn.SetActive(false);
        cardEquipemtView.equipBag.Show(false);
        cardSkillView.Show(false);
        switch (tab)
        {
            case LeftTab.Attribute:
                attributeView.SetVo(vo);
                attributeView.Show(true);
                break;
            case LeftTab.Card:
                card.Show(true);
                card.ResetItemVO(vo);
                collectBtn.SetActive(true);
                cardEquipemtView.Btn_AttributeSp.spriteName = "shuxinganniu";
                cardEquipemtView.Btn_Attribute.name = "Btn_Attribute";
                break;
            case LeftTab.Lianxue:
                liancaie.setLianXieSkillConfig(DataReader.GetLianXieSkillConfig(vo.Name), vo);
                liancaie.Show(true);
                break;
            case LeftTab.Equipment:
                cardEquipemtView.equipBag.Show(true);
                break;
            case LeftTab.Skill:
                cardSkillView.SetVO(vo);
                cardSkillView.Show(true);
                break;
        }
    }

    public void UpdateVo()
    {
        // Reloads the hero's data first, so the sub-views and labels below show the updated
        // values.
        vo.ReFreshHeroConfig();
        switch (currTab)
        {
            case Tab.Equipment:
                cardEquipemtView.SetVO(vo);
                break;
            case Tab.Atlas:
                cardEquipemtView.SetVO(vo, true);
                break;
            case Tab.Upgrade:
                cardUpgradeView.mainCard.ResetItemVO(vo);
                break;
        }

        // Refreshes only the visible left panel; the equipment bag needs nothing here.
        switch (curLeftTab)
        {
            case LeftTab.Attribute:
                attributeView.SetVo(vo);
                break;
            case LeftTab.Card:
                card.ResetItemVO(vo);
                break;
            case LeftTab.Lianxue:
                liancaie.setLianXieSkillConfig(DataReader.GetLianXieSkillConfig(vo.Name), vo);
                break;
            case LeftTab.Equipment:
                break;
            case LeftTab.Skill:
                cardSkillView.SetVO(vo);
                break;
        }

        LevelLabel.text = "LV." + vo.Level;
        // The new value is compared with the stored baseline to animate the change.
        TeamFightValue = (int)vo.HeroFightNum();
        setFightLabMove();
    }

    private void SetEquipTabInfo(HeroConfig vo)
    {
        cardEquipemtView.SetVO(vo, false);
    }

    private void SetUpgradeTabInfo(HeroConfig vo)
    {
    }
}
