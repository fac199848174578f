/*
 * Drives the card-upgrade screen: the player picks a main card and fills up to five material
 * slots, sees the predicted level, stat changes and coin cost, then sends the upgrade request. The
 * slots are the source of truth; UpdateMaterialInfo or the auto-select routine rebuilds the
 * parallel lists materialVOList, materialIndex and materialID and the summed materialTotalExp from
 * them. SetCostMoney is the shared refresh step: it prices the materials for the current
 * upgradeMode and calls UpdateAddLevelInfo, which simulates level-ups against the level-exp table
 * to fill the progress bar and stat labels. After a successful request the materials leave the
 * bag, the slots are cleared and the parent view refreshes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewCardUpgradeView : BaseView
{


    /// <summary>
    /// Number of material slots: InitStatic builds this many, and auto-select stops collecting
    /// candidates at this count.
    /// </summary>
    public const int metarial_MAX = 5;
    public CardAttributelView parentView;
    public StringDelegate onClickBtn;
    private HeroConfig mainVO;
    private GameObject confirmBtn;
    private GameObject choiceBtn;
    private GameObject MoveBtn;
    private GameObject PropertyPanel;
    private List<HeroConfig> materialVOList;
    private List<BaseItem> materialCards;
    private UILabel costCoin;
    private UILabel currLevel;
    private UILabel currHp;
    private UILabel currATK;
    private UILabel MethodLab;   //法强
    private UILabel DefenseLab;  //防御
    private UILabel CritLab;     //暴击
    private UILabel AntiknockLab;//抗暴
    private UILabel HitLab;      //命中
    private UILabel DodgeLab;    //闪避
    private UILabel expLabel;
    private UILabel expTipsLabel;
    private UISlider progressBar;
    /// <summary>
    /// materialID, materialIndex and materialVOList are rebuilt together in slot order, so entry i
    /// of each refers to the same card; materialID is what the upgrade request sends.
    /// </summary>
    readonly private List<string> materialID;
    readonly private List<int> materialIndex;
    /// <summary>
    /// Bag indexes hidden from the multi-select bag: the main card's index plus those of the
    /// current materials.
    /// </summary>
    readonly private List<int> filterIndex;
    readonly private List<int> levelUpExp;
    private bool menuShow;
    private string mainID;
    private int mainIndex;
    private int materialTotalExp;
    //0：基础升级 1： 二阶进化 2：二阶强化
    private int upgradeMode;
    private TweenPosition menuTween;
    /// <summary>
    /// PlayFx indexes this list by slot number, so its entries line up with materialCards only
    /// while every slot has its StrengthenExplosion child.
    /// </summary>
    private List<GameObject> evoluEffetGoList;
    private GameObject evoluEffCard;
    public  CardGridItem mainCard;
    private int lastSlectTootle;
    /// <summary>
    /// Levels the current material exp would add to the main card, recomputed by
    /// UpdateAddLevelInfo.
    /// </summary>
    private int addLevel = 1;
    private int autoAddLv;
    /// <summary>
    /// Running exp of the candidates accepted so far in one auto-select pass; zeroed at the start
    /// of autuoSelectMatria and raised or rolled back by checkReachMaxLv.
    /// </summary>
    private double autoMateriaExp = 0.0;
    /// <summary>
    /// Distance in local units for each property-panel toggle; it is also the clip offset target
    /// when the panel is raised.
    /// </summary>
    private float moveDistance = 35f;
    private HeroSimpleConfig changeSimpleconfig;
    private HeroConfig changeConfig;
    /// <summary>
    /// True while the property panel sits in its lower position, so the next toggle moves it up.
    /// </summary>
    private bool isUp = true;
    public NewCardUpgradeView(GameObject go) : base(go)
    {
        // Only these three lists exist after construction; the slot lists, labels and effect list
        // are created in InitStatic.
        materialIndex = new List<int>();
        filterIndex = new List<int>();
        materialID = new List<string>();
    }
    protected override void InitStatic()
    {
        confirmBtn = mTrans.Find("Btn/Btn_Confirm").gameObject;
        choiceBtn = mTrans.Find("Btn/Btn_Choice").gameObject;
        MoveBtn = mTrans.Find("Btn/MoveBtn").gameObject;
        PropertyPanel = mTrans.Find("Detail/Property").gameObject;
        materialCards = new List<BaseItem>();
        materialVOList = new List<HeroConfig>();
        evoluEffetGoList = new List<GameObject>();
        // Builds every slot at once: a null placeholder in materialVOList, the slot's explosion
        // effect object, and a card item whose click goes to OnMaterialCardClicked.
        for (int i = 0; i < metarial_MAX; i++)
        {
            materialVOList.Add(null);
            GameObject tempItemGO = mTrans.Find("Card/Material/Item" + i + "/StrengthenExplosion").gameObject;
            if (tempItemGO)
            {
                evoluEffetGoList.Add(tempItemGO);
            }

            materialCards.Add(CreateItem(mTrans.Find("Card/Material/Item" + i).gameObject, null));
            materialCards[i].onClick = OnMaterialCardClicked;
        }
        // CreateItem always builds a CardGridItem, so this cast succeeds; onVOChange routes every
        // change of the main card's VO to OnMainCardChange.
        mainCard = CreateItem(mTrans.Find("Card/MainCard").gameObject, null) as CardGridItem;
        mainCard.onClick = OnMainCardClicked;
        mainCard.onVOChange = OnMainCardChange;

        costCoin = mTrans.Find("Detail/Coin").GetComponent<UILabel>();
        costCoin.text = "0";
        currHp = mTrans.Find("Detail/Property/HP").GetComponent<UILabel>();
        currATK = mTrans.Find("Detail/Property/ATK").GetComponent<UILabel>();
        MethodLab = mTrans.Find("Detail/Property/Method").GetComponent<UILabel>();
        DefenseLab = mTrans.Find("Detail/Property/Defense").GetComponent<UILabel>();
        CritLab = mTrans.Find("Detail/Property/Crit").GetComponent<UILabel>();
        AntiknockLab = mTrans.Find("Detail/Property/Antiknock").GetComponent<UILabel>();
        HitLab = mTrans.Find("Detail/Property/Hit").GetComponent<UILabel>();
        DodgeLab = mTrans.Find("Detail/Property/Dodge").GetComponent<UILabel>();
        currLevel = mTrans.Find("Detail/Level").GetComponent<UILabel>();
        expLabel = mTrans.Find("Detail/Exp/Label").GetComponent<UILabel>();
        expTipsLabel = mTrans.Find("Detail/Exp/Tips").GetComponent<UILabel>();
        progressBar = mTrans.Find("Detail/ProgressBar").GetComponent<UISlider>();
    }
    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        CardGridItem item = new CardGridItem(itemGO, itemVO);
        return item;
    }
    protected override void AddEvent()
    {
        // All three buttons share OnBtnClicked, which dispatches on the GameObject name, so
        // renaming a button in the prefab disconnects it from its case.
        MouseClickEvent.Get(confirmBtn).onClick = OnBtnClicked;  //点击强化
        MouseClickEvent.Get(choiceBtn).onClick = OnBtnClicked;   //点击自动选择素材

        MouseClickEvent.Get(MoveBtn).onClick = OnBtnClicked;   //详细面板;
    }
    //点击事件
    private void OnBtnClicked(GameObject source)
    {
        switch (source.name)
        {
            case "Btn_Confirm":
                // Both the confirm and auto-select cases call removeGuild on this view's object
                // before doing their work.
                NewGuildManager.Instance.removeGuild(cachedGO);
                UpgradeCard();
                break;

            case "Btn_Choice":
                NewGuildManager.Instance.removeGuild(cachedGO);
                autuoSelectMatria();
                break;
            case "MoveBtn":
                MoeveDetailPanel();
                break;
        }
    }
    //选择素材
    private void autuoSelectMatria()
    {
        // Auto-select needs a main card, because candidate filtering and the level simulation both
        // read mainVO.
        if (mainVO == null)
        {
            UITool.ShowFloatMsg(string.Format("请选择{0}的主卡", "强化"), 2f);
            return;
        }
        // Equal levels are also refused here, since the card would have no room to rise.
        if (UIDataManager.Instance.role.RoleInfo.Level <= mainVO.Level)
        {
            UITool.ShowFloatMsg("卡牌等级不能大于主角等级", 2f);
            return;
        }
        // Each auto-select starts from scratch: earlier materials are dropped and every slot is
        // emptied, so the fill loop below treats all slots as free.
        autoMateriaExp = 0;
        materialTotalExp = 0;
        materialVOList.Clear();
        materialIndex.Clear();
        materialID.Clear();

        foreach (BaseItem baseItem in materialCards)
        {
            baseItem.ResetItemVO(null);
        }

        bool isExpHgih = false;
        List<HeroConfig> ListMatrial = new List<HeroConfig>();
        foreach (HeroConfig config in UIDataManager.Instance.Bag)
        {
            var LvData = config.LvData;

            if (materialID.Contains(config._id)) continue;

            // Because && binds tighter than ||, a card with Leadership 999 qualifies on that
            // alone; any other card must be at most level 1, unlocked, Quality below 3, Leadership
            // not 998, not tagged with either tips string, and not the main card itself.
            if (LvData.Leadership == 999 || config.Level <= 1 && !config.Locked && LvData.Quality < 3 && LvData.Leadership != 998 //白卡绿卡 没锁 不属于L卡
                               && config.tips != "已上阵" && mainVO._id != config._id &&config.tips != "援助")   //不是上阵卡和主角身上卡
            {
                // Candidates are accepted greedily in bag order: each one is tested together with
                // the exp of those already accepted, and one that would push the main card past
                // the role's level is skipped while later cards are still tried.
                if (!checkReachMaxLv(config))
                {
                    isExpHgih = true;
                    continue;
                }
                else
                {
                    ListMatrial.Add(config);
                }
            }
            // Stops scanning once five candidates are held.
            if (ListMatrial.Count == metarial_MAX)
                break;
        }

        // If every candidate was refused for too much exp, the method stops; if none qualified at
        // all, it warns and still runs the refresh below with zero exp.
        if (isExpHgih && ListMatrial.Count == 0)
        {
            UITool.ShowFloatMsg("素材卡经验过高", 2f);
            return;
        }
        else if (ListMatrial.Count == 0)
        {
            UITool.ShowFloatMsg("暂无低级素材卡", 2f);
        }

        int index = 0;

        // Fills empty slots in order from the candidate list, adding each card's exp, bag index
        // and id to the parallel lists so they stay aligned with the slots.
        foreach (BaseItem baseItem in materialCards)
        {
            if (baseItem.itemVO == null)
            {
                if (ListMatrial.Count <= index)
                    break;

                HeroConfig config = ListMatrial[index];
                materialTotalExp += config.GetMaterialCardScar();
                materialVOList.Add(config);
                materialIndex.Add(UIDataManager.Instance.GetBagIndex(config));
                materialID.Add(config._id);
                baseItem.ResetItemVO(config);
                index++;
            }
        }
        // Reprices and refreshes the preview with the new total.
        SetCostMoney();

    }

    //判断素材卡强化
    public bool checkReachMaxLv(HeroConfig config)
    {
        // Adds this candidate's exp to the running total, then simulates level-ups from the main
        // card's current level and exp. Example: level 10, exp 50, candidate 120, threshold(10) =
        // 100 gives 170 ≥ 100, so one level and 70 left; if threshold(11) = 150 the loop stops,
        // predicting level 11.
        autoMateriaExp += config.GetMaterialCardScar();
        autoAddLv = 0;
        var LvData = mainVO.LvData;
        double currExp = mainVO.Exp + autoMateriaExp;
        double levelUpExp = UIDataManager.Instance.GetLevelUpExp(mainVO.Level, LvData.Quality);
        // The levelUpExp > 0 guard ends the loop if the table yields zero or less for a level,
        // which would otherwise never reduce currExp.
        while (mainVO.Level + autoAddLv < LvData.MaxLv && currExp >= levelUpExp && levelUpExp > 0)
        {
            currExp -= levelUpExp;
            autoAddLv += 1;
            levelUpExp = UIDataManager.Instance.GetLevelUpExp(Mathf.Clamp(mainVO.Level + autoAddLv, mainVO.Level, LvData.MaxLv), LvData.Quality);
        }

        levelUpExp = UIDataManager.Instance.GetLevelUpExp(
            Mathf.Clamp(mainVO.Level + autoAddLv + 1, mainVO.Level, LvData.MaxLv), LvData.Quality);

        var newLevel = Mathf.Clamp(mainVO.Level + autoAddLv, mainVO.Level, LvData.MaxLv);

        var canLevelUp = newLevel < LvData.MaxLv;

        var finalLevel = canLevelUp ? newLevel : LvData.MaxLv;
        // Accept when the predicted level does not pass the role's level; in the example a role at
        // level 11 accepts, while a role at level 10 rejects.
        if (finalLevel <= UIDataManager.Instance.role.RoleInfo.Level)
        {
            return true;
        }
        // A rejected candidate's exp is taken back out, so later candidates are tested only
        // against the accepted ones.
        autoMateriaExp -= config.GetMaterialCardScar();
        return false;
    }
//多张素材卡等级提升后确定
    public bool checkReachMaxLv(List<HeroConfig> configs)
    {
        // This local shadows the field, so the whole-list check leaves the auto-select running
        // total untouched; the autoAddLv field is still overwritten.
        int autoMateriaExp = 0;
        foreach (var config in configs)
        {
            autoMateriaExp += config.GetMaterialCardScar();
        }

        autoAddLv = 0;
        var LvData = mainVO.LvData;
        double currExp = mainVO.Exp + autoMateriaExp;
        double levelUpExp = UIDataManager.Instance.GetLevelUpExp(mainVO.Level, LvData.Quality);
        while (mainVO.Level + autoAddLv < LvData.MaxLv && currExp >= levelUpExp && levelUpExp > 0)
        {
            currExp -= levelUpExp;
            autoAddLv += 1;
            levelUpExp = UIDataManager.Instance.GetLevelUpExp(Mathf.Clamp(mainVO.Level + autoAddLv, mainVO.Level, LvData.MaxLv), LvData.Quality);
        }

        levelUpExp = UIDataManager.Instance.GetLevelUpExp(
            Mathf.Clamp(mainVO.Level + autoAddLv + 1, mainVO.Level, LvData.MaxLv), LvData.Quality);

        var newLevel = Mathf.Clamp(mainVO.Level + autoAddLv, mainVO.Level, LvData.MaxLv);

        var canLevelUp = newLevel < LvData.MaxLv;

        var finalLevel = canLevelUp ? newLevel : LvData.MaxLv;
        if (finalLevel <= UIDataManager.Instance.role.RoleInfo.Level)
        {
            return true;
        }
        return false;
    }

    private void OnMainCardClicked(BaseItem source)
    {
    }
    private void OnMainCardChange(BaseItem source)
    {
        // A null item is ignored, but an item whose VO is null clears the main card state below.
        if (source == null)
            return;     //卡片为空返回

        mainVO = source.itemVO as HeroConfig;
        if (mainVO != null)
        {
            mainID = mainVO._id;
            // The bag index is kept so OnMaterialCardClicked can hide the main card from the
            // material picker; -1 stands for no main card.
            mainIndex = UIDataManager.Instance.GetBagIndex(mainVO);

            var LvData = mainVO.LvData;
        }
        else
        {
            mainID = null;
            mainIndex = -1;

            currHp.text = "生命：";
            currATK.text = "攻击：";
            currLevel.text = "LV.?";
        }
        // Refreshes the level preview with the current material exp, so swapping the main card
        // re-predicts against the same materials.
        UpdateAddLevelInfo(materialTotalExp);
    }

    private void OnMaterialCardClicked(BaseItem source)
    {
        // Clicking a filled slot just empties it and recomputes; clicking an empty slot opens the
        // multi-select bag with the main card and current materials filtered out, and
        // OnMaterialCardChange is passed in as the callback.
        CardGridItem tempItem = source as CardGridItem;
        if (tempItem.vo != null)
        {
            tempItem.ResetItemVO(null);
            OnMaterialCardChange();
            return;
        }

        filterIndex.Clear();    //保持素材卡不被覆盖
        filterIndex.Add(mainIndex);
        if (materialIndex.Count > 0)
            filterIndex.AddRange(materialIndex);
        //打开背包
        UITool.OpenBagMultiSelect(filterIndex, null, materialCards, BagSelectMediator.Type.BagUpgradeMaterial, OnMaterialCardChange);
    }

    private void OnMaterialCardChange()
    {
        // Recomputes the exp from the slots before pricing, since SetCostMoney reads
        // materialTotalExp.
        materialTotalExp = UpdateMaterialInfo();
        SetCostMoney();
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            // Each time the view opens it returns to mode 0 with empty slots and hidden effects.
            upgradeMode = 0;
            ClearMaterials();
            ResetFx();
            // If the level data is not loaded yet, the refresh waits in the load callback;
            // otherwise it runs at once.
            if (DataReader.levelDataConfig == null)
            {
                DataReader.ReadLevelData((List<LevelDataConfig> data) =>
                {
                    materialTotalExp = UpdateMaterialInfo();
                    UpgradeModeChange();
                });
            }
            else
            {
                UpgradeModeChange();
            }
        }
    }

    public void Reset()
    {
        ClearMaterials();
        SetCostMoney();
    }

    /// <summary>
    /// Rebuilds the three parallel lists from the slots in slot order, skipping empty slots, and
    /// returns their summed material exp.
    /// </summary>
    private int UpdateMaterialInfo()
    {
        int totalExp = 0;
        materialVOList.Clear();
        materialIndex.Clear();
        materialID.Clear();
        for (int i = 0, imax = materialCards.Count; i < imax; i++)
        {
            HeroConfig vo = materialCards[i].itemVO as HeroConfig;
            if (vo != null)
            {
                totalExp += vo.GetMaterialCardScar();
                materialVOList.Add(vo);
                materialIndex.Add(UIDataManager.Instance.GetBagIndex(vo));
                materialID.Add(vo._id);
            }
        }
        return totalExp;
    }
    //添加素材更新强化信息
    private void UpdateAddLevelInfo(double materialExp)
    {
        // Predicts the main card's level after absorbing materialExp and writes the level, exp bar
        // and stat labels; with no main card only the level, bar and exp text are reset.
        if (mainVO != null)
        {
            addLevel = 0;
            var LvData = mainVO.LvData;
            double currExp = mainVO.Exp + materialExp;
            int levelUpExp = UIDataManager.Instance.GetLevelUpExp(mainVO.Level, LvData.Quality);
            // Same level-up simulation as checkReachMaxLv, but it stores the result in addLevel
            // for display.
            while (mainVO.Level + addLevel < LvData.MaxLv && currExp >= levelUpExp && levelUpExp > 0)
            {
                currExp -= levelUpExp;
                addLevel += 1;
                levelUpExp = UIDataManager.Instance.GetLevelUpExp(Mathf.Clamp(mainVO.Level + addLevel, mainVO.Level, LvData.MaxLv), LvData.Quality);
            }

            // After the loop, levelUpExp becomes the requirement for one level past the predicted
            // level, clamped to MaxLv, and feeds the bar and exp label.
            levelUpExp = UIDataManager.Instance.GetLevelUpExp(
                Mathf.Clamp(mainVO.Level + addLevel + 1, mainVO.Level, LvData.MaxLv), LvData.Quality);

            var newLevel = Mathf.Clamp(mainVO.Level + addLevel, mainVO.Level, LvData.MaxLv);

            var canLevelUp = newLevel < LvData.MaxLv;
            double nexExp = levelUpExp - currExp;

            // Example: material 120, card exp 50, requirement 200 gives 120 / 150 = 0.8 and the
            // label 120/150; at MaxLv the bar shows 0.
            progressBar.value = canLevelUp ? (float)materialExp / (levelUpExp - (float)mainVO.Exp) : 0f;
            expLabel.text = "获得经验:" + "[32CD32]" + materialExp + "/" + (levelUpExp - mainVO.Exp) + "[-]";
            // Builds a copy of the card raised by addLevel so its stats can be shown as the
            // after-values.
            changeSimpleconfig = mainVO.HeroToSimlep();  //转换
            changeSimpleconfig.Level = changeSimpleconfig.Level + addLevel; //简易版等级
            changeConfig = changeSimpleconfig.GetHeroConfigFromSimple(true, 0); //简易卡换成卡片

            // Arrows with after-values appear only when at least one level is gained; otherwise
            // InintProperty shows current values alone.
            if (addLevel != 0)
            {
                currLevel.text = "等级:" + "[e66e6e]" + mainVO.Level.ToString() + "[-]" + "[32CD32]" + "+" + addLevel + "[-]";
                currATK.text = "攻击：" + "[e66e6e]" + (int)mainVO.CardsBattle.Attack + "[-]" + "[32CD32]" + "→" + (int)changeConfig.CardsBattle.Attack + "[-]";
                currHp.text = "生命：" + "[e66e6e]" + (int)mainVO.CardsBattle.Life + "[-]" + "[32CD32]" + "→" + (int)changeConfig.CardsBattle.Life + "[-]";
                MethodLab.text = "法强:" + "[e66e6e]" + (int)mainVO.CardsBattle.Method + "[-]" + "[32CD32]" + "→" + (int)changeConfig.CardsBattle.Method + "[-]";
                DefenseLab.text = "防御:" + "[e66e6e]" + (int)mainVO.CardsBattle.Defense + "[-]" + "[32CD32]" + "→" + (int)changeConfig.CardsBattle.Defense + "[-]";
                CritLab.text = "暴击:" + "[e66e6e]" + (int)mainVO.CardsBattle.Crit + "[-]" + "[32CD32]" + "→" + (int)changeConfig.CardsBattle.Crit + "[-]";
                AntiknockLab.text = "抗暴:" + "[e66e6e]" + (int)mainVO.CardsBattle.Antiknock + "[-]" + "[32CD32]" + "→" + (int)changeConfig.CardsBattle.Antiknock + "[-]";
                HitLab.text = "命中:" + "[e66e6e]" + (int)mainVO.CardsBattle.Hit + "[-]" + "[32CD32]" + "→" + (int)changeConfig.CardsBattle.Hit + "[-]";
                DodgeLab.text = "闪避:" + "[e66e6e]" + (int)mainVO.CardsBattle.Dodge + "[-]" + "[32CD32]" + "→" + (int)changeConfig.CardsBattle.Dodge + "[-]";

            }
            else
            {
                InintProperty();
            }
        }
        else
        {
            currLevel.text = "LV.?";
            progressBar.value = 0f;
            expLabel.text = "获得经验:" + "[32CD32]" + "0" + "[-]";
        }
    }

    /// <summary>
    /// Writes only the main card's current level and stats, with no predicted values; it reads
    /// mainVO, so it needs a main card.
    /// </summary>
    private void InintProperty()//初始化伤害
    {
        currLevel.text = "等级:" + "[e66e6e]" + mainVO.Level.ToString() + "[-]";
        currATK.text = "攻击：" + "[e66e6e]" + (int)mainVO.CardsBattle.Attack + "[-]";
        currHp.text = "生命：" + "[e66e6e]" + (int)mainVO.CardsBattle.Life + "[-]";
        MethodLab.text = "法强:" + "[e66e6e]" + (int)mainVO.CardsBattle.Method + "[-]";
        DefenseLab.text = "防御:" + "[e66e6e]" + (int)mainVO.CardsBattle.Defense + "[-]";
        CritLab.text = "暴击:" + "[e66e6e]" + (int)mainVO.CardsBattle.Crit + "[-]";
        AntiknockLab.text = "抗暴:" + "[e66e6e]" + (int)mainVO.CardsBattle.Antiknock + "[-]";
        HitLab.text = "命中:" + "[e66e6e]" + (int)mainVO.CardsBattle.Hit + "[-]";
        DodgeLab.text = "闪避:" + "[e66e6e]" + (int)mainVO.CardsBattle.Dodge + "[-]";

    }
    /// <summary>
    /// Empties the slots and data but leaves the labels alone; Reset follows with SetCostMoney to
    /// refresh them.
    /// </summary>
    private void ClearMaterials()
    {
        for (int i = 0, imax = materialCards.Count; i < imax; i++)
        {
            materialCards[i].ResetItemVO(null);
        }
        materialVOList.Clear();
        materialIndex.Clear();
        materialID.Clear();
        materialTotalExp = 0;
    }
    //强化类型改变时，重置所有信息包括消耗的游戏币
    private void UpgradeModeChange()
    {
        // Refreshing on a mode change is just repricing, which also redraws the preview.
        SetCostMoney();
    }

    private void SetCostMoney()
    {
        // Cost and previewed exp depend on the mode. Example with 35 material exp: mode 0 costs
        // 70, mode 1 costs 140, and mode 2 costs 0 but previews floor(35 × 1.5) = 52 exp.
        switch (upgradeMode)
        {
            case 0:
                costCoin.text = (2 * materialTotalExp).ToString();
                UpdateAddLevelInfo(materialTotalExp);
                break;
            case 1:
                costCoin.text = (4 * materialTotalExp).ToString();
                UpdateAddLevelInfo(materialTotalExp);
                break;
            case 2:
                costCoin.text = "0";
                UpdateAddLevelInfo(Mathf.FloorToInt(materialTotalExp * 1.5f));
                break;
        }
    }

    //发送强化请求，并显示消息
    private void UpgradeCard()
    {
        // The checks run in this order, and the first two apply only when a main card exists; with
        // no main card the request falls through to the mainID check.
        if (mainVO != null && mainVO.Level >= mainVO.LvData.MaxLv)
        {
            UITool.ShowFloatMsg("已达等级上限", 2f);
            return;
        }
        if (mainVO != null && UIDataManager.Instance.role.RoleInfo.Level < mainVO.Level)
        {
            UITool.ShowFloatMsg("卡牌等级不能大于主角等级", 2f);
            return;
        }
        if (string.IsNullOrEmpty(mainID))
        {
            UITool.ShowFloatMsg(string.Format("请选择{0}的主卡", "强化"), 2f);
            return;
        }
        if (materialID.Count <= 0)
        {
            UITool.ShowFloatMsg(string.Format("请选择{0}的素材卡", "强化"), 2f);
            return;
        }
        UITool.ShowLoading(true, true);
        // The coin balance is stored before the request so LogUserCoin can report against it after
        // the reward is applied.
        StatisticsManager.Instance.remain_Coin = UIDataManager.Instance.role.RoleInfo.Coin;
        StatisticsManager.Instance.CoinType = 53;
        // Sends the mode, the main card id and the material ids; everything below runs only in the
        // response callback.
        Cmds1.UpgradeCard(new UseCards1
        {
            Type = upgradeMode,
            MajorCard = mainID,
            MaterialCards = materialID
        }, (RewardConfig data) =>
        {
            // PlayFx must run before Reset, because it lights effects only for slots that still
            // hold a card, and Reset empties them.
            PlayFx();
            UITool.ShowLoading(false, true);
            // materialVOList is walked before Reset clears it; each material gets BackEquipment
            // and is removed from the bag.
            for (int i = 0, imax = materialVOList.Count; i < imax; i++)
            {
                UIDataManager.Instance.role.BackEquipment(materialVOList[i]);
                UIDataManager.Instance.Bag.Remove(materialVOList[i]);
            }
            UIDataManager.Instance.AddRewardData(data, true, true);
            // Clears the slots and reprices to zero, then lets the parent view refresh.
            Reset();
            parentView.UpdateVo();
            StatisticsManager.Instance.LogUserCoin();
        });
    }
    private void PlayFx()
    {
        // Turns on the explosion effect of each occupied slot; ResetFx hides these again the next
        // time the view is shown.
        for (int i = materialCards.Count - 1; i >= 0; i--)
        {
            if (materialCards[i].itemVO != null && evoluEffetGoList[i])
            {
                evoluEffetGoList[i].SetActive(true);
            }
        }
    }
    private void ResetFx()
    {
        // Deactivates every effect object that is still active.
        for (int i = 0, imax = evoluEffetGoList.Count; i < imax; i++)
        {
            GameObject effetGo = evoluEffetGoList[i] as GameObject;
            if (effetGo.activeSelf)
            {
                effetGo.SetActive(false);
            }
        }
    }

    //属性面板
    private void MoeveDetailPanel()
    {
        float PosY;
        if (isUp)
        {
            isUp = false;
            // Raising adds moveDistance but never goes above −141, and lowering subtracts it but
            // never goes below −179. Example: a panel at −176 rises to −141 and later returns to
            // −176.
            PosY = PropertyPanel.transform.localPosition.y + moveDistance > -141 ? -141 : PropertyPanel.transform.localPosition.y + moveDistance;
            LeanTween.moveLocalY(PropertyPanel, PosY, 0.4f);
            // Over the same 0.4 seconds the panel's clip offset y is tweened to −moveDistance
            // through value, and back to 0 when lowered.
            LeanTween.value(PropertyPanel, value, PropertyPanel.GetComponent<UIPanel>().clipOffset.y, -moveDistance, 0.4f);
            // The button is flipped vertically to point the other way, and its collider center is
            // mirrored to stay over the flipped graphic.
            MoveBtn.transform.localScale = new Vector3(1, -1, 1);
            MoveBtn.GetComponent<BoxCollider>().center = new Vector3(-237.6f, -30.8f, 0f);

        }
        else
        {
            PosY = PropertyPanel.transform.localPosition.y - moveDistance < -179 ? -179 : PropertyPanel.transform.localPosition.y - moveDistance;
            LeanTween.moveLocalY(PropertyPanel, PosY, 0.4f);
            LeanTween.value(PropertyPanel, value, PropertyPanel.GetComponent<UIPanel>().clipOffset.y, 0f, 0.4f);
            isUp = true;
            MoveBtn.transform.localScale = new Vector3(1, 1, 1);
            MoveBtn.GetComponent<BoxCollider>().center = new Vector3(-237.6f, 30.8f, 0f);
        }
    }
    //改变裁剪值
    private void value(float val)
    {
        // Tween callback: sets only the clip offset y and forces x to 0.
        PropertyPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, val);
    }
}
