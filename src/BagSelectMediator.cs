/*
 * Runs a card-picking panel over the player's bag. SetFilter copies the bag into data, removes the
 * cards the current sourceType excludes, and flags the rest that match the filter with a tip and
 * isUsed; Open then gives a sorted copy to the view. A click either toggles a card in a
 * multi-select list capped at the number of target slots, which Btn_Confirm writes into
 * targetItemList, or puts one card into targetItem and closes. Close resets the flags set here and
 * then fires selectCallback. sourceType must be set before SetFilter, whose switch reads it, and
 * SetFilter must run before opening, since Open sorts data and reads isMulti.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class BagSelectMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "BagSelectMediator";

    /// <summary>
    /// Set by the constructor, so it points to the most recently constructed mediator.
    /// </summary>
    public static BagSelectMediator Instance;

    //打开来源类型
    public Type sourceType;
    //更换的目标
    public List<BaseItem> targetItemList;
    /// <summary>
    /// Single-select target: it receives the chosen card through ResetItemVO, or onVOChange(null)
    /// when the panel is cancelled in single mode.
    /// </summary>
    public BaseItem targetItem;
    //选中回调
    public VoidDelegate selectCallback;

    /// <summary>
    /// The panel view, assigned in Init, so members that use it need Init to have run first.
    /// </summary>
    BagSelectView view;
    /// <summary>
    /// Bag copy after the sourceType removals; it keeps bag order and is the source for every sort.
    /// </summary>
    private List<HeroConfig> data;

    //用于缓存选中卡牌
    private List<HeroConfig> lastSelectList = new List<HeroConfig>();
    /// <summary>
    /// Sorted copy handed to the view, so re-sorting never reorders data.
    /// </summary>
    private List<HeroConfig> _data;
    /// <summary>
    /// Cards already sitting in the target slots when the panel opens; it seeds the multi-select
    /// list.
    /// </summary>
    private List<HeroConfig> selectList;
    /// <summary>
    /// Cards flagged by the latest SetFilter, kept so Close can reset their tips and flags.
    /// </summary>
    private List<HeroConfig> filterList;

    /// <summary>
    /// Bag indices to flag; in the two upgrade cases, element 0 also names a card to remove, so
    /// those cases need a non-empty list.
    /// </summary>
    private List<int> filterIndex;
    private List<string> filterCardId;

    /// <summary>
    /// Chooses between toggling several cards and picking one card that closes the panel.
    /// </summary>
    private bool isMulti;

    /// <summary>
    /// Allocates every list up front, so Clear, AddRange and Add in later calls never meet null,
    /// and puts the panel on the fourth UI layer.
    /// </summary>
    public BagSelectMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.Fourth;
        data = new List<HeroConfig>();
        _data = new List<HeroConfig>();
        selectList = new List<HeroConfig>();
        filterList = new List<HeroConfig>();
    }

    /// <summary>
    /// Rebuilds data from a fresh copy of the bag on each call. When a card is removed, i is
    /// decremented so the card that shifts into slot i is still checked. Example: bag [A,B,C] with
    /// B removed at i=1 sets i to 0, and the next pass checks C at i=1.
    /// </summary>
    public void SetFilter(List<int> filterIndex, List<string> filterCardId, bool isMulti = false)
    {
        this.filterIndex = filterIndex;
        this.filterCardId = filterCardId;
        this.isMulti = isMulti;

        // filterList only tracks the cards flagged by this call.
        filterList.Clear();
        data.Clear();
        data.AddRange(UIDataManager.Instance.Bag);

        // Type.BagEvolve has no case, so for it data stays the whole bag and no card's tip or
        // isUsed is touched.
        switch (sourceType)
        {
            case Type.HeadCard:
                for (int i = 0; i < data.Count; i++)
                {
                    HeroConfig heroConfig = data[i];
                    // Cards whose Leadership is above 900 are left out of this list.
                    if (heroConfig.LvData.Leadership > 900) { data.RemoveAt(i); i--; continue; }

                    if (FilterFun(heroConfig))
                    {
                        heroConfig.tips = "援助";
                        heroConfig.isUsed = true;
                        filterList.Add(heroConfig);
                    }
                    else
                    {
                        heroConfig.tips = string.Empty;
                        heroConfig.isUsed = false;
                    }
                }
                break;
            case Type.BagUpgradeMaterial:
                for (int i = 0; i < data.Count; i++)
                {
                    HeroConfig heroConfig = data[i];

                    // Removes locked cards, cards with a non-zero OnZhen, the card at bag index
                    // filterIndex[0] unless that is -1, and the card whose _id equals the head
                    // card's.
                    if (heroConfig.Locked || heroConfig.OnZhen != 0 || (filterIndex[0] != -1 && UIDataManager.Instance.GetBagIndex(heroConfig) == filterIndex[0]) || UIDataManager.Instance.HeadCard._id == heroConfig._id)
                    {
                        data.RemoveAt(i); i--;
                        continue;
                    }

                    if (FilterFun(heroConfig))
                    {
                        heroConfig.tips = "已选";
                        heroConfig.isUsed = true;
                        filterList.Add(heroConfig);
                    }
                    else
                    {
                        heroConfig.tips = string.Empty;
                        heroConfig.isUsed = false;
                    }
                }
                break;
            case Type.BagUpgradeMain:
                for (int i = 0; i < data.Count; i++)
                {
                    HeroConfig heroConfig = data[i];

                    // Removes the card at bag index filterIndex[0]; unlike the material case,
                    // there is no -1 check here.
                    if (UIDataManager.Instance.GetBagIndex(heroConfig) == filterIndex[0])
                    {
                        data.RemoveAt(i); i--;
                        continue;
                    }

                    if (FilterFun(heroConfig))
                    {
                        heroConfig.tips = "已选";
                        heroConfig.isUsed = true;
                        filterList.Add(heroConfig);
                    }
                    else
                    {
                        heroConfig.tips = string.Empty;
                        heroConfig.isUsed = false;
                    }
                }
                break;
            case Type.SelectMajor:
                for (int i = 0; i < data.Count; i++)
                {
                    HeroConfig heroConfig = data[i];
                    if (heroConfig.LvData.Leadership > 900) { data.RemoveAt(i); i--; continue; }

                    // Set on every card that is kept; Close sets it back to 0 for this source
                    // type.
                    heroConfig.defaultTextType = 1;

                    if (FilterFun(heroConfig))
                    {
                        heroConfig.tips = "已上阵";
                        heroConfig.isUsed = true;
                        filterList.Add(heroConfig);
                    }
                    else
                    {
                        heroConfig.tips = string.Empty;
                        heroConfig.isUsed = false;
                    }
                }
                break;
        }
    }

    //过滤：true 被过滤
    bool FilterFun(HeroConfig o)
    {
        // A card matches if its bag index is in filterIndex or its CardId is in filterCardId.
        // Either list may be null and is then skipped, and the first hit returns true.
        if (filterIndex != null)
        {
            for (int i = 0; i < filterIndex.Count; i++)
            {
                if (filterIndex[i] == UIDataManager.Instance.GetBagIndex(o))
                    return true;
            }
        }        

        if (filterCardId != null)
        {
            for (int i = 0; i < filterCardId.Count; i++)
            {
                if (o.CardId == filterCardId[i])
                    return true;
            }
        }

        return false;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            "OPEN_BAG_SELECT",
            "CLOSE_BAG_SELECT",
            "ADD_BATTILE_GUILD"
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "OPEN_BAG_SELECT":
                OpenView();
                break;
            case "CLOSE_BAG_SELECT":
                CloseView();
                break;
            // The guide pointer is only added once the view exists.
            case "ADD_BATTILE_GUILD":
                {
                    if (view != null)
                        addNewGuild();
                    break;
                }
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("BagSelect", UITool.PanelType.Center);
        baseView = view = new BagSelectView(go);

        recordLast = false;

        base.Init();
    }

    /// <summary>
    /// Chooses the sort by source: Leader for SelectMajor, Attack2 for upgrade material, Attack for
    /// the rest. base.Open runs last, so the grid and the multi-select state are filled before the
    /// panel shows.
    /// </summary>
    protected override void Open()
    {
        if (sourceType == Type.SelectMajor)
        {
            HeroCardSort(HeroCardSortType.Leader);
        }
        else if (sourceType == Type.BagUpgradeMaterial)
        {
            HeroCardSort(HeroCardSortType.Attack2);
        }
        else
        {
            HeroCardSort(HeroCardSortType.Attack);
        }

        view.titleLabel.text = sourceType == Type.HeadCard ? "援助武将" : "选择武将";
        view.isMulti = isMulti;
        if (isMulti)
        {
            // The selection cap equals the number of target slots, so targetItemList must be set
            // whenever isMulti is true.
            view.multiModeView.countMax = targetItemList.Count;

            GetSelectList();
            view.multiModeView.ResetMulti(selectList);
        }

        base.Open();
    }

    /// <summary>
    /// Order matters: card flags are reset before selectCallback runs, so the callback sees clean
    /// tips and flags, and base.Close comes last.
    /// </summary>
    protected override void Close()
    {
        if (sourceType == Type.SelectMajor)
        {
            for (int i = 0, length = data.Count; i < length; i++)
            {
                data[i].defaultTextType = 0;
            }
        }

        if (isMulti)
        {
            // Clearing also resets the flags of every card still selected, so closing without
            // confirming drops the selection.
            view.multiModeView.ClearSelect();
        }
        for (int i = 0, length = filterList.Count; i < length; i++)
        {
            HeroConfig heroConfig = filterList[i];
            heroConfig.tips = string.Empty;
            heroConfig.isUsed = false;
            heroConfig.isSelected = false;
        }
        if (selectCallback != null)
            selectCallback();

        base.Close();
    }

    /// <summary>
    /// Slots whose itemVO is not a HeroConfig are skipped, so selectList can hold fewer cards than
    /// countMax.
    /// </summary>
    private void GetSelectList()
    {
        selectList.Clear();
        for (int i = 0, length = targetItemList.Count; i < length; i++)
        {
            HeroConfig heroConfig = targetItemList[i].itemVO as HeroConfig;
            if (heroConfig != null)
            {
                heroConfig.tips = "已选";
                heroConfig.isUsed = true;
                heroConfig.isSelected = true;
                selectList.Add(heroConfig);
            }
        }
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnBtnClicked;

        view.clipView.onClickItem = OnClickItem;
    }

    void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
            case "Mask":
                // In single mode, cancelling reports null to the target through onVOChange; in
                // multi mode it just closes, and Close discards the selection.
                if (!isMulti && targetItem.onVOChange != null)
                    targetItem.onVOChange(null);
                Close();
                break;
            case "Btn_Filter":
                // Opens the sort popup with HeroCardSort as its callback, so a chosen order
                // re-sorts from data.
                PopBoxMediator.Instance.OpenHeroCardSort(HeroCardSort,HeroCardSortType.CollectTime);
                break;
            case "Btn_Confirm":
                // Fills the target slots in selection order and clears the leftover slots with
                // null. Example: 5 slots and 2 picks give cards in slots 0 and 1 and null in slots
                // 2 to 4. Each picked card has its flags reset before it is assigned.
                int selectCount = view.multiModeView.selectList.Count;
                for (int i = 0, length = targetItemList.Count; i < length; i++)
                {
                    HeroConfig heroConfig = null;
                    if (i < selectCount)
                    {
                        heroConfig = view.multiModeView.selectList[i];
                        heroConfig.tips = string.Empty;
                        heroConfig.isSelected = false;
                        heroConfig.isUsed = false;
                    }

                    targetItemList[i].ResetItemVO(heroConfig);
                }

                Close();
                break;
        }
    }

    void OnClickItem(BaseItem source)
    {
        HeroConfig tVO = source.itemVO as HeroConfig;
        AudioTool.PlaySound("SelectCard.mp3");
        if (isMulti)
        {
            // A second click on a selected card deselects it and refreshes its cell.
            if (view.multiModeView.selectList.Contains(tVO))
            {
                tVO.isSelected = false;
                tVO.tips = string.Empty;
                tVO.isUsed = false;

                source.ResetItemVO(tVO);

                view.multiModeView.selectList.Remove(tVO);
            }
            else if (view.multiModeView.selectList.Count < view.multiModeView.countMax)
            {
                //超过最大强化等级
                if (sourceType == Type.BagUpgradeMaterial && !tVO.isSelected)
                {
                    // For upgrade material, the current selection plus the new card is passed to
                    // checkReachMaxLv. If that returns false, a message shows and the card stays
                    // unselected. The card is removed from lastSelectList afterwards, so the list
                    // mirrors the current selection.
                    lastSelectList.Clear();
                    lastSelectList.AddRange(view.multiModeView.selectList);
                    lastSelectList.Add(tVO);

                    if (!CardAttributeMediator.Instance.view.cardUpgradeView.checkReachMaxLv(lastSelectList))
                    {
                        UITool.ShowFloatMsg("强化等级达到上限", 2);
                        return;
                    }

                    lastSelectList.Remove(tVO);
                }

                tVO.isSelected = true;
                tVO.tips = "已选";
                tVO.isUsed = true;

                source.ResetItemVO(tVO);

                view.multiModeView.selectList.Add(tVO);
                // Cards with Quality 7 or more show an extra message, but the selection still
                // stands.
                int quality = tVO.LvData.Quality;
                if(quality>=7)
                {
                    UITool.ShowFloatMsg("您选择了一张品级为四星以上的卡",2);
                }
            }
            else
            {
                // At the cap, the cell's toggle is turned back off and the method returns early,
                // which skips UpdateCount and removeGuild.
                source.toggleValue = false;
                UITool.ShowFloatMsg("已达多选上限", 2);
                return;
            }

            view.multiModeView.UpdateCount();
        }
        else
        {
            // A flagged card does nothing here unless the source is upgrade material. In that
            // case, the first target slot holding that card is cleared and the panel closes.
            if (tVO != null && tVO.isUsed)
            {
                if (sourceType != Type.BagUpgradeMaterial)
                    return;
                //点选已经存在的卡牌移除
                for (int i = 0, length = targetItemList.Count; i < length; i++)
                {
                    if(tVO == targetItemList[i].itemVO as HeroConfig)
                    {
                        targetItemList[i].ResetItemVO(null);
                        break;
                    }
                }
            }
            else
            {
                // In experience mode, a card is refused if the first LilianCardInfoConfig list has
                // an entry with the same _id and HP of 0 or less, or if its Level is below 20. The
                // leadership check below does not apply in this mode.
                if (GameManager.GAMEMODE == GameManager.GameMODE.EXPERIENCE)
                {
                    if (DataSource.LilianCardInfoConfig.Count > 0)
                    {
                        List<LiLianCardInfoConfig> lilianCardList = DataSource.LilianCardInfoConfig[0];
                        LiLianCardInfoConfig liLianCard = lilianCardList.Find((LiLianCardInfoConfig a) => { return a._id == tVO._id; });
                        if (liLianCard != null && liLianCard.HP <= 0)
                        {
                            UITool.ShowFloatMsg("已阵亡武将不能选择", 2);
                            return;
                        }
                    }

                    if (tVO.Level < 20)
                    {
                        UITool.ShowFloatMsg("武将等级不足20级不能选择", 2);
                        return;
                    }
                    targetItem.ResetItemVO(tVO);
                }
                else
                {
                    if (sourceType == Type.SelectMajor)
                    {
                        // The card's Leadership plus DataSource.LeaderValueCurrent must not exceed
                        // the role's Leadership. Example: 30 + 80 = 110 against 100 is refused.
                        if (tVO.LvData.Leadership + DataSource.LeaderValueCurrent > UIDataManager.Instance.role.RoleInfo.Leadership)
                        {
                            UITool.ShowFloatMsg("领导力不足", 2);
                            return;
                        }
                    }

                    targetItem.ResetItemVO(tVO);
                }
            }

            Close();
        }
        // Reached on every path that did not return early, so the guide pointer on this panel is
        // removed after a successful click.
        NewGuildManager.Instance.removeGuild(view.cachedGO);
    }

    /// <summary>
    /// Copies data into _data before sorting, so data keeps bag order. The view gets the _data
    /// reference and rebuilds its grid from it.
    /// </summary>
    void HeroCardSort(HeroCardSortType type)
    {
        _data.Clear();
        _data.AddRange(data);
        DataSort.SortHeroCard(_data, type);
        view.dataSource = _data;
    }

    /// <summary>
    /// Places a guide pointer on the panel only during BATTLE_Step5 or BATTLE_Step8, each at its
    /// own position.
    /// </summary>
    void addNewGuild()
    {
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step5)
        {
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(648, -94, 0), 3, 1.5f, 0,string.Empty);
        }
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step8)
        {
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(322, -94, 0), 3, 1.5f, 0, string.Empty);
        }
    }

	/// <summary>
	/// Which screen opened the panel; it selects the filtering in SetFilter, the sort in Open and
	/// the click rules in OnClickItem.
	/// </summary>
	public enum Type
	{
		HeadCard,
		BagEvolve,
		BagUpgradeMain,
		BagUpgradeMaterial,
		SelectMajor
	}
}
