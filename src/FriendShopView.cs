/*
 * Shows the friendship-point shop tab as a three-column grid. The grid is built from the cached
 * FriendnShopItemConfigDictionary list, keeps only items at or below the role's level, and is
 * sorted by position. The first Show draws the cache or fetches it with Cmds1.GetShopItemList. The
 * refresh button confirms and then calls Cmds1.UpdateShopItemList, which replaces the cache and
 * redraws. freeTimes and price are read by the refresh handler and set only by UpdateData. Item
 * clicks open the shared buyView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendShopView : BaseView {

  //刷新
  public ShopBuyView buyView;
  GameObject refreshBtn;
  //item
  UILabel moneyLabel;
  UILabel freeLabel;
  ClipView clipView;
  List<ShopItemConfig> list;
  List<int> flashtimes = new List<int>() { 7, 12, 18 };
  BuyTimesRecord buyTimes;
  /// <summary>
  /// Set on the first Show, so the list is drawn or requested once; the fetch's error callback
  /// clears it so a later Show retries.
  /// </summary>
  bool Init;
  /// <summary>
  /// Role level the grid was last built for; starts at -1 so it does not match the level on the
  /// first GoodShow.
  /// </summary>
  int curlv = -1;
  int freeTimes;
  int price;

  public FriendShopView(GameObject go) : base(go) { }

  protected override void InitStatic() {
    moneyLabel = mTrans.Find("Gold_icon/Fiend_lab").GetComponent<UILabel>();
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
    // PointNum tells ShopBuyView to check the role's Point balance for items bought from this
    // grid.
    item.shopType = ShopItemType.PointNum;
    return item;
  }

  void OnClickRefreshBtn(GameObject ob) {
    //刷新
    if (freeTimes > 0) {
      MsgBox.Instance.Show(EnterRefresh, string.Empty, "确定免费刷新吗？", "确定", "取消", true);
    } else {
      // Only the paid path compares the price with the balance; e.g. price 50 with 30 points shows
      // the shortage message and opens no confirmation.
      if (price > UIDataManager.Instance.role.RoleInfo.Point) {
        UITool.ShowFloatMsg("友情点不足", 2);
        return;
      }
      MsgBox.Instance.Show(EnterRefresh, string.Empty, "确定花费" + price + "友情点刷新吗？", "确定", "取消", true);
    }
  }

  private void EnterRefresh(bool isClick) {
    if (isClick) {
      UITool.ShowLoading(true, true);
      Cmds1.UpdateShopItemList(ShopItemType.PointNum, (param) => {
        UIDataManager.Instance.FriendnShopItemConfigDictionary = param.ShopItemList[ShopItemType.PointNum];
        UIDataManager.Instance.AddRewardData(param.Reward, false, true);
        // Passing true forces a redraw even though the role's level has not changed.
        GoodShow(true);
        UITool.ShowLoading(false);
      }, null);
    }
  }

  protected override void AddEvent() {
    MouseClickEvent.Get(refreshBtn, 1f).onClick = OnClickRefreshBtn;

    base.AddEvent();
  }

  public void UpdateData() {
    buyTimes = UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.FreeShopRefleshCostByPoint];
    price = DataReader.GetShopConfig(BuyShopItemType.ShopRefleshCostByPoint.ToString()).currPrice;
    // E.g. MaxTime 3 and CurrentTime 1 leave 2 free refreshes; at 0 or below, OnClickRefreshBtn
    // takes the paid path.
    freeTimes = buyTimes.MaxTime - buyTimes.CurrentTime;
    freeLabel.text = "免费刷新：  " + freeTimes;
    moneyLabel.text = UIDataManager.Instance.role.RoleInfo.Point.ToString();
  }

  void GoodShow(bool refresh = false) {
    if (UIDataManager.Instance.FriendnShopItemConfigDictionary == null)
      return;
    int lv = UIDataManager.Instance.role.RoleInfo.Level;
    // With refresh false and an unchanged level, the grid is left as it is.
    if (lv == curlv && !refresh) return;
    curlv = lv;
    moneyLabel.text = UIDataManager.Instance.role.RoleInfo.Point.ToString();
    // Filtering and sorting work on a new list, so the cached collection is not reordered.
    list = new List<ShopItemConfig>(UIDataManager.Instance.FriendnShopItemConfigDictionary[ShopItemType.PointNum].ToArray());
    // At level 20, an item with MinLevel 25 is dropped and one with MinLevel 20 is kept.
    list = list.FindAll(delegate (ShopItemConfig a) {
      return a.MinLevel <= lv;
    });
    list.Sort(DataSort.SortShopItemByPos);
    clipView.ResetAllItem(list);
  }

  public override void Show(bool isShow) {
    base.Show(isShow);
    if (isShow && !Init) {
      Init = true;
      if (UIDataManager.Instance.FriendnShopItemConfigDictionary != null) {
        GoodShow(true);
      } else {
        GetFriendShopDic();
      }
    }
  }

  public void GetFriendShopDic() {
    UITool.ShowLoading(true, true);
    Cmds1.GetShopItemList(ShopItemType.PointNum, (param) => {
      UIDataManager.Instance.FriendShopItemListConfig = param;
      UIDataManager.Instance.FriendnShopItemConfigDictionary = param.ShopItemList[ShopItemType.PointNum];
      UITool.ShowLoading(false);
      GoodShow(true);
    }, (error) => {
      Init = false;
    });
  }


}
