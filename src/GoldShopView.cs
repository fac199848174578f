/*
 * Shows the diamond shop tab as a three-column grid of the cached NewShopItemConfigDictionary
 * list, sorted by position and with no level filter. The first Show draws the cache or fetches it
 * with Cmds1.GetShopItemList. The refresh button confirms and calls Cmds1.UpdateShopItemList,
 * which replaces the cache and redraws. freeTimes and price are read by the refresh handler and
 * set only by UpdateData. Item clicks open the shared buyView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoldShopView : BaseView {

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
  /// Marks that the first Show has drawn or requested the list; a failed fetch clears it so the
  /// next Show retries.
  /// </summary>
  bool Init;
  int freeTimes;
  int price;

  public GoldShopView(GameObject go) : base(go) { }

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
    // DiamondNum makes ShopBuyView charge diamonds, except for items whose own ShopType is
    // CoinNum, which are checked against coins.
    item.shopType = ShopItemType.DiamondNum;
    return item;
  }

  void OnClickRefreshBtn(GameObject ob) {
    //刷新
    if (freeTimes > 0) {
      MsgBox.Instance.Show(EnterRefresh, string.Empty, "确定免费刷新吗？", "确定", "取消", true);
    } else {
      // CheckGoldLack returning true means the balance is short, so no confirmation opens.
      if (UITool.CheckGoldLack(price, "亲，元宝有点不足，提高VIP等级，可获得更多的免费刷新次数哦！"))
        return;
      MsgBox.Instance.Show(EnterRefresh, string.Empty, "确定花费" + price + "元宝刷新吗？", "确定", "取消", true);
    }
  }

  private void EnterRefresh(bool isClick) {
    if (isClick) {
      UITool.ShowLoading(true, true);
      Cmds1.UpdateShopItemList(ShopItemType.DiamondNum, (param) => {
        UIDataManager.Instance.NewShopItemConfigDictionary = param.ShopItemList[ShopItemType.DiamondNum];
        UIDataManager.Instance.AddRewardData(param.Reward, false, true);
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
    buyTimes = UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.FreeShopRefleshCostByDiamond];
    price = DataReader.GetShopConfig(BuyShopItemType.ShopRefleshCostByDiamond.ToString()).currPrice;
    // E.g. MaxTime 2 and CurrentTime 2 give 0, so the next refresh is charged price.
    freeTimes = buyTimes.MaxTime - buyTimes.CurrentTime;
    freeLabel.text = "免费刷新：  " + freeTimes;
    moneyLabel.text = UIDataManager.Instance.role.RoleInfo.Diamond.ToString();
  }

  void GoodShow() {
    // Has no null check of its own; each caller here checks or sets the cache first. Sorting a new
    // list leaves the cached collection in its order.
    list = new List<ShopItemConfig>(UIDataManager.Instance.NewShopItemConfigDictionary[ShopItemType.DiamondNum].ToArray());
    list.Sort(DataSort.SortShopItemByPos);
    clipView.ResetAllItem(list);
  }

  public override void Show(bool isShow) {
    base.Show(isShow);
    if (isShow) {
      // Draws straight from the cache if an earlier fetch filled it; otherwise requests the list.
      if (!Init) {
        if (UIDataManager.Instance.NewShopItemConfigDictionary != null) {
          GoodShow();
        } else if (UIDataManager.Instance.NewShopItemConfigDictionary == null) {
          GetGoldShopDic();
        }
      }
      // Set after the branch, so it stays true while a fetch is pending and repeated Shows send no
      // second request.
      Init = true;
    }
  }

  public void GetGoldShopDic() {
    UITool.ShowLoading(true, true);
    Cmds1.GetShopItemList(ShopItemType.DiamondNum, (param) => {
      UIDataManager.Instance.ShopItemListConfig = param;
      UIDataManager.Instance.NewShopItemConfigDictionary = param.ShopItemList[ShopItemType.DiamondNum];
      UITool.ShowLoading(false);
      GoodShow();
    }, (error) => {
      UITool.ShowLoading(false);
      Init = false;
    });
  }


}
