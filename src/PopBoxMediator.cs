/*
 * Runs the shared pop-up box that holds the hero menu, three sort lists and the sell dialog.
 * Notifications or the Open*Sort methods pick a tab and open the view, and Open copies that tab
 * and the notification body into the view, which shows only that panel. Button names from each
 * sub-view come back here. Sort choices become enum values and reach the caller's callback only
 * when they differ from the last choice. A sell confirmation goes to the server and then updates
 * the bag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// 弹出窗口（菜单、排序、出售）
/// </summary>
public class PopBoxMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "PopBoxMediator";

    public delegate void HeroCardSort(HeroCardSortType type);

    public delegate void PartCardSort(DebrisCardSortType type);
    /// <summary>
    /// 实例引用
    /// </summary>
    public static PopBoxMediator Instance;
    private PopBoxView view;
    /// <summary>
    /// Tab to show on the next open. Notifications and the Open*Sort methods set it before calling
    /// OpenView.
    /// </summary>
    private PopBoxView.Tab currTab = PopBoxView.Tab.HeroMenu;

    private PartCardSort partEquipSortCallback;
    private PartCardSort partSortCallback;
    private HeroCardSort sortCallback;

    private object vo;

    /// <summary>
    /// Reused between hero menu opens and cleared before each use.
    /// </summary>
    private List<int> filterIndex;
    /// <summary>
    /// 上一次的英雄排序方式
    /// </summary>
    private HeroCardSortType lastCardSortType;

    /// <summary>
    /// 英雄的排序方式
    /// </summary>
    private HeroCardSortType cardSortType;

    /// <summary>
    /// 上一次的碎片排序方式
    /// </summary>
    private DebrisCardSortType lastPartCardSortType = DebrisCardSortType.Count;
    private DebrisCardSortType lastPartEquipSortType = DebrisCardSortType.Count;

    /// <summary>
    /// 碎片的排序方式
    /// </summary>
    private DebrisCardSortType partCardSortType;

    /// <summary>
    /// 装备碎片的排序方式
    /// </summary>
    private DebrisCardSortType partEquipSortType;

    private DebrisCardSortType sortType;
    public PopBoxMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.Fourth;
    }
    public override IList<string> ListNotificationInterests()
    {
        return (new List<string> {
            "OPEN_BAG_MENU",
            "OPEN_SELLCARD"
        });
    }

    public override void HandleNotification(INotification notification)
    {
        // The body is kept for every notification. It is a CardGridItem for OPEN_BAG_MENU and a
        // BagCardView.SellView for OPEN_SELLCARD, which is how PopBoxView casts it.
        vo = notification.Body;
        switch (notification.Name)
        {
            case "OPEN_BAG_MENU":
                currTab = PopBoxView.Tab.HeroMenu;
                break;
            case "OPEN_SELLCARD":
                currTab = PopBoxView.Tab.SellCard;
                break;
        }

        OpenView();
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("PopBox", UITool.PanelType.Center);
        baseView = view = new PopBoxView(go);
        recordLast = false;
        base.Init();
    }

    protected override void Open()
    {
        // Both values are copied before base.Open because PopBoxView.Show reads currTab and vo
        // when it shows.
        view.currTab = currTab;
        view.vo = vo;
        base.Open();
    }

    protected override void AddEvent()
    {
        // The sub-views only pass button names; each one's events are routed to its own handler
        // here.
        view.onClickBtn = OnBtnClicked;
        view.heroMenu.onClickBtn = OnClickMenuBtn;
        view.heroSort.onClickBtn = OnClickHeroSortBtn;
        view.partSort.onClickBtn = OnClickPartSortBtn;
        view.partEquipSort.onClickBtn = OnClickPartEquipSortBtn;
        view.sellCard.onClickBtn = OnClickSellCardBtn;
    }

    private void OnClickSellCardBtn(string source)
    {
        switch (source)
        {
            case "Cannel":
                Close();
                break;

            case "SellBtn":
                // The loading overlay stays up until the success callback hides it.
                UITool.ShowLoading(true, true);
                // The coin total is captured before the request, while role info still holds the
                // amount from before the sale.
                StatisticsManager.Instance.remain_Coin = UIDataManager.Instance.role.RoleInfo.Coin;
                StatisticsManager.Instance.CoinType = 8;
                Cmds1.SellCards(view.sellCard.sellIDs, (data) =>
                {
                    UIDataManager.Instance.role.RoleInfo = data;
                    var list = view.sellCard.sellList;
                    // Each sold card returns its equipment and leaves the bag before
                    // UPDATE_ROLE_INFO and UPDATE_BAG tell other mediators to redraw.
                    for (int i = 0, imax = list.Count; i < imax; i++)
                    {
                        UIDataManager.Instance.role.BackEquipment(list[i]);
                        UIDataManager.Instance.Bag.Remove(list[i]);
                    }
                    SendNotification("UPDATE_ROLE_INFO");
                    SendNotification("UPDATE_BAG");
                    Close();
                    UITool.ShowLoading(false, true);
                    StatisticsManager.Instance.LogUserCoin();
                }, null);
                break;
        }
    }

    private void OnBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Mask":
                Close();
                break;
        }
    }

    private void OnClickMenuBtn(string source)
    {
        // The box closes for every menu button, including ones that then only show a message.
        Close();
        switch (source)
        {
            case "Close":
                break;
            case "Item0":
                // 如果玩家级别小于6，不开放换英雄
                if (UIDataManager.Instance.role.RoleInfo.Level <= 5)
                {
                    // Level 5 or lower is refused here, so level 6 is the first level that can
                    // change the hero.
                    UITool.ShowFloatMsg("该功能未开启,6级后开放！", 2f);
                    return;
                }
                if (filterIndex == null) filterIndex = new List<int>();
                filterIndex.Clear();
                // When the menu has a hero, its bag index goes to the bag selector along with the
                // hero item and the HeadCard type.
                if (view.heroMenu.heroItem.vo != null)
                {
                    filterIndex.Add(UIDataManager.Instance.GetBagIndex(view.heroMenu.heroItem.vo));
                }
                UITool.OpenBagSelect(filterIndex, null, view.heroMenu.heroItem as BaseItem, BagSelectMediator.Type.HeadCard);
                break;
            case "Item1":
                break;
            case "Item2":
                SendNotification("OPEN_SYSTEM");
                break;
            case "Item3":
                SendNotification("OPEN_ATLAS_VIEW");
                break;
        }
    }

    private void OnClickHeroSortBtn(string source)
    {
        switch (source)
        {
            case "Country":
                cardSortType = HeroCardSortType.Country;
                break;
            case "Quality":
                cardSortType = HeroCardSortType.Quality;
                break;
            case "Career":
                cardSortType = HeroCardSortType.Career;
                break;
            case "CollectTime":
                cardSortType = HeroCardSortType.CollectTime;
                break;
            case "Fight":
                cardSortType = HeroCardSortType.Fight;
                break;
            case "Attack":
                cardSortType = HeroCardSortType.Attack;
                break;
        }
        // The callback fires only when the choice changes. If the box opened with CollectTime,
        // tapping Fight closes it, calls back with Fight and records Fight. Tapping the active
        // sort leaves the box open and does nothing.
        if (lastCardSortType != cardSortType)
        {
            Close();
            if (sortCallback != null)
            {
                sortCallback(cardSortType);
            }
            lastCardSortType = cardSortType;
        }
    }

    private void OnClickPartSortBtn(string source)
    {
        switch (source)
        {
            case "Country":
                partCardSortType = DebrisCardSortType.Country;
                break;
            case "Quality":
                partCardSortType = DebrisCardSortType.Quality;
                break;
            case "Career":
                partCardSortType = DebrisCardSortType.Career;
                break;
            case "Count":
                partCardSortType = DebrisCardSortType.Count;
                break;
            case "Fight":
                partCardSortType = DebrisCardSortType.Fight;
                break;
            case "Attack":
                break;
        }

        // Fragments follow the same rule, and lastPartCardSortType starts at Count.
        if (lastPartCardSortType != partCardSortType)
        {
            Close();
            if (partSortCallback != null)
            {
                partSortCallback(partCardSortType);
            }
            lastPartCardSortType = partCardSortType;
        }
    }

    private void OnClickPartEquipSortBtn(string source)
    {
        switch (source)
        {
            case "Quality":
                partEquipSortType = DebrisCardSortType.Quality;
                break;
            case "Count":
                partEquipSortType = DebrisCardSortType.Count;
                break;
        }

        // Equipment fragments follow the same rule and map only Quality and Count.
        if (lastPartEquipSortType != partEquipSortType)
        {
            Close();
            if (partEquipSortCallback != null)
            {
                partEquipSortCallback(partEquipSortType);
            }
            lastPartEquipSortType = partEquipSortType;
        }
    }

    public void OpenHeroCardSort(HeroCardSort callback, HeroCardSortType type = HeroCardSortType.CollectTime)
    {
        sortCallback = callback;
        // The given type becomes the last type, so picking the sort that is already active does
        // not call back.
        lastCardSortType = type;
        currTab = PopBoxView.Tab.HeroSort;
        OpenView();
        // type.ToString() must equal a toggle name in the sort view, such as CollectTime, or
        // SetDefault selects nothing.
        string tab = type.ToString();
        view.heroSort.SetDefault(tab);
    }

    public void OpenPartCardSort(PartCardSort callback, DebrisCardSortType type = DebrisCardSortType.Count)
    {
        sortType = type;
        partSortCallback = callback;
        currTab = PopBoxView.Tab.PartSort;
        OpenView();
        string tab = type.ToString();
        view.partSort.SetDefault(tab);
    }

    public void OpenPartEquipSort(PartCardSort callback, DebrisCardSortType type = DebrisCardSortType.Count)
    {
        partEquipSortCallback = callback;
        currTab = PopBoxView.Tab.PartEquipSort;
        OpenView();
        string tab = type.ToString();
        view.partEquipSort.SetDefault(tab);
    }
}
