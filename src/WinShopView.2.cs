/*
 * Runs the shop paid with win points. It lists items in a three-column clip view, opens the buy
 * view on a click, and handles paid or free refreshes. On first Show it uses the cached item
 * dictionary in UIDataManager, or fetches it from the server. Both the fetch and a refresh store
 * the result there and then call GoodShow(true) to rebuild the list. UpdateData must run before a
 * refresh click, because freeTimes and price are only set there.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Linq;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

public class WinShopView : BaseView
{
    private GameObject refreshBtn;
    private UILabel moneyLabel;
    private UILabel freeLabel;
    private ClipView clipView;
    private List<ShopItemConfig> list;
    public ShopBuyView buyView;
    private int curlv = -1;

    public WinShopView(GameObject go) : base(go) { }

    private BuyTimesRecord buyTimes;
    /// <summary>
    /// Set on the first visible Show so items load once. The fetch error handler clears it so the
    /// next Show tries again.
    /// </summary>
    private bool Init;
    private int freeTimes;
    private int price;
    protected override void InitStatic()
    {
        moneyLabel = mTrans.Find("Gold_icon/Shengdian_lab").GetComponent<UILabel>();
        Transform t = mTrans.Find("Refresh");
        freeLabel = t.Find("FreeLabel").GetComponent<UILabel>();
        refreshBtn = t.Find("Refresh_Btn").gameObject;
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.onClickItem = new BaseItem.OnClick(OnShopItemClick);
        clipView.createItem = new BaseItem.Create(CreateItem);
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 3;
    }

    protected void OnShopItemClick(BaseItem source)
    {
        buyView.Show(source as ShopGoodItem);
    }

    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        // Every cell made here is tagged as a win-point shop item.
        return new ShopGoodItem(itemGO, itemVO) { shopType = ShopItemType.WinNum };
    }

    private void OnClickRefreshBtn(GameObject ob)
    {
        // Free refreshes are offered before any paid one. The win-point check only applies once
        // the free ones are used up.
        if (freeTimes > 0)
        {
            MsgBox.Instance.Show(EnterRefresh, string.Empty, "确定免费刷新吗？", "确定", "取消", true);
            return;
        }
        else
        {
            // The balance is checked here, before the confirm box appears, so an unaffordable
            // refresh never reaches the server.
            if(price > UIDataManager.Instance.role.RoleInfo.WinCount)
            {
                UITool.ShowFloatMsg("胜点不足",2f);
                return;
            }            
            MsgBox.Instance.Show(EnterRefresh, string.Empty, "确定花费" + price + "胜点刷新吗？", "确定", "取消", true);
        }        
    }

    private void EnterRefresh(bool isClick)
    {
        if (isClick)
        {
            UITool.ShowLoading(true, true);
            Cmds1.UpdateShopItemList(ShopItemType.WinNum, (param) =>
            {
                UIDataManager.Instance.WinShopItemConfigDictionary = param.ShopItemList[ShopItemType.WinNum];
                // The refresh reply's reward data is merged into the role before the list is
                // rebuilt.
                UIDataManager.Instance.AddRewardData(param.Reward, false, true);
                // true forces a rebuild even though the level has not changed.
                GoodShow(true);
                UITool.ShowLoading(false, true);
            });
        }
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(refreshBtn).onClick = OnClickRefreshBtn;
        base.AddEvent();
    }

    public void UpdateData()
    {
        buyTimes = UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.FreeShopRefleshCostByWin];
        price = DataReader.GetShopConfig(BuyShopItemType.ShopRefleshCostByWin.ToString()).currPrice;
        // For example, MaxTime 3 and CurrentTime 1 leave 2 free refreshes. The dictionary indexer
        // throws if the record key is absent.
        freeTimes = buyTimes.MaxTime - buyTimes.CurrentTime;
        freeLabel.text = "免费刷新：  " + freeTimes.ToString();
        moneyLabel.text = UIDataManager.Instance.role.RoleInfo.WinCount.ToString();
    }

    private void GoodShow(bool refresh = false)
    {
        if (UIDataManager.Instance.WinShopItemConfigDictionary == null)
        {
            return;
        }
        moneyLabel.text = UIDataManager.Instance.role.RoleInfo.WinCount.ToString();
        list = new List<ShopItemConfig>(UIDataManager.Instance.WinShopItemConfigDictionary[ShopItemType.WinNum].ToArray());
        int lv = UIDataManager.Instance.role.RoleInfo.Level;
        // Without a forced refresh, the list is rebuilt only when the level changes.
        if (lv == curlv && !refresh) { return; }
        curlv = lv;
        // Items above the player's level are hidden. For example, at level 20 an item with
        // MinLevel 25 is dropped.
        list = list.FindAll((ShopItemConfig a) => { return a.MinLevel <= lv; });
        list.Sort(DataSort.SortShopItemByPos);
        clipView.ResetAllItem(list);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow && !Init)
        {
            if (UIDataManager.Instance.WinShopItemConfigDictionary != null)
            {
                GoodShow(true);
            }
            else if (UIDataManager.Instance.WinShopItemConfigDictionary == null)
            {
                GetWinShopDic();
            }
            Init = true;
        }
    }

    public void GetWinShopDic()
    {
        UITool.ShowLoading(true, true);
        Cmds1.GetShopItemList(ShopItemType.WinNum, (param) =>
        {
            UIDataManager.Instance.WinShopItemListConfig = param;
            UIDataManager.Instance.WinShopItemConfigDictionary = param.ShopItemList[ShopItemType.WinNum];
            UITool.ShowLoading(false, true);
            GoodShow(true);
        },
            (error) => { UITool.ShowLoading(false, true); Init = false; });
    }
}
