/*
 * Shows the Lilian-coin shop tab as a three-column grid of the cached
 * LilianShopItemConfigDictionary list, sorted by position. The first Show either draws the cache
 * or fetches it with Cmds1.GetShopItemList. The refresh button confirms, then calls
 * Cmds1.UpdateShopItemList, which replaces the cache and redraws. UpdateData sets the free-refresh
 * count, the refresh price and the balance label, and the refresh handler depends on the first
 * two. Clicking a cell hands it to the shared buyView.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LilianShopView : BaseView {

  //刷新
  public ShopBuyView buyView;
  GameObject refreshBtn;
  //item
  UILabel moneyLabel;
  UILabel freeLabel;
  ClipView clipView;
  List<ShopItemConfig> list;
  BuyTimesRecord buyTimes;
  /// <summary>
  /// True once the first Show has drawn or requested the list; the fetch's error callback clears
  /// it.
  /// </summary>
  bool Init;
  int freeTimes;
  int price;

  public LilianShopView(GameObject go) : base(go) { }

  protected override void InitStatic() {
    moneyLabel = mTrans.Find("Gold_icon/Shengdian_lab").GetComponent<UILabel>();
    Transform trans = mTrans.Find("Refresh");
    freeLabel = trans.Find("FreeLabel").GetComponent<UILabel>();
    refreshBtn = trans.Find("Refresh_Btn").gameObject;
    clipView = new ClipView(mTrans.Find("ClipView").gameObject);
    clipView.onClickItem = OnShopItemClick;
    clipView.createItem = CreateItem;
    clipView.Padding = new Vector2(5f, 5f);
    clipView.MaxPerLine = 3;
  }

  protected void OnShopItemClick(BaseItem source) {
    ShopGoodItem good = source as ShopGoodItem;
    buyView.Show(good);
  }

  private BaseItem CreateItem(GameObject itemGO, object itemVO) {
    ShopGoodItem item = new ShopGoodItem(itemGO, itemVO);
    // LilianNum makes ShopBuyView check the role's Lilian balance against each item's price.
    item.shopType = ShopItemType.LilianNum;
    return item;
  }

  void OnClickRefreshBtn(GameObject ob) {
    //刷新
    if (freeTimes > 0) {
      MsgBox.Instance.Show(EnterRefresh, string.Empty, "确定免费刷新吗？", "确定", "取消", true);
    } else {
      // E.g. price 100 with 80 Lilian shows the shortage message and stops before the
      // confirmation.
      if (price > UIDataManager.Instance.role.RoleInfo.Lilian) {
        UITool.ShowFloatMsg("历练币不足", 2);
        return;
      }
      MsgBox.Instance.Show(EnterRefresh, string.Empty, "确定花费" + price + "历练币刷新吗？", "确定", "取消", true);
    }
  }

  private void EnterRefresh(bool isClick) {
    if (isClick) {
      UITool.ShowLoading(true, true);
      Cmds1.UpdateShopItemList(ShopItemType.LilianNum, (param) => {
        UIDataManager.Instance.LilianShopItemConfigDictionary = param.ShopItemList[ShopItemType.LilianNum];
        UIDataManager.Instance.AddRewardData(param.Reward, false, true);
        // Redraws from the cache just replaced above, so the grid matches the refreshed list.
        GoodShow();
        UITool.ShowLoading(false);
      }, null);
    }
  }

  protected override void AddEvent() {
    MouseClickEvent.Get(refreshBtn, 1f).onClick = OnClickRefreshBtn;

    base.AddEvent();
  }

  public void UpdateData() {
    buyTimes = UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.FreeShopRefleshCostByLiLian];
    price = DataReader.GetShopConfig(BuyShopItemType.ShopRefleshCostByLiLian.ToString()).currPrice;
    // E.g. MaxTime 4 and CurrentTime 1 leave 3 free refreshes; at 0 the paid path runs.
    freeTimes = buyTimes.MaxTime - buyTimes.CurrentTime;
    freeLabel.text = "免费刷新：  " + freeTimes;
    moneyLabel.text = UIDataManager.Instance.role.RoleInfo.Lilian.ToString();
  }

  void GoodShow() {
    // Sorts a new local list, so the cached collection keeps its order.
    var data = new List<ShopItemConfig>(UIDataManager.Instance.LilianShopItemConfigDictionary[ShopItemType.LilianNum].ToArray());
    data.Sort(DataSort.SortShopItemByPos);
    clipView.ResetAllItem(data);
  }

  public override void Show(bool isShow) {
    base.Show(isShow);
    if (isShow && !Init) {
      // Set before the request so further Shows while it is pending don't send another.
      Init = true;
      if (UIDataManager.Instance.LilianShopItemConfigDictionary != null) {
        GoodShow();
      } else if (UIDataManager.Instance.LilianShopItemConfigDictionary == null) {
        GetLilianShopDic();
      }
    }
  }

  public void GetLilianShopDic() {
    UITool.ShowLoading(true, true);
    Cmds1.GetShopItemList(ShopItemType.LilianNum, (param) => {
      UIDataManager.Instance.LilianShopItemListConfig = param;
      UIDataManager.Instance.LilianShopItemConfigDictionary = param.ShopItemList[ShopItemType.LilianNum];
      UITool.ShowLoading(false);
      GoodShow();
    }, (error) => {
      UITool.ShowLoading(false);
      // Clearing Init lets the next Show of this tab request the list again.
      Init = false;
    });
  }
}
