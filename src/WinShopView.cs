/*
 * Shows the win-point shop tab as a three-column grid of the cached WinShopItemConfigDictionary
 * list, sorted by position. The first Show draws the cache or fetches it with
 * Cmds1.GetShopItemList. The refresh button confirms and calls Cmds1.UpdateShopItemList, which
 * replaces the cache and redraws. UpdateData sets the free-refresh count, the refresh price and
 * the WinCount label, and the refresh handler reads the first two. Item clicks open the shared
 * buyView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WinShopView : BaseView {

  //刷新
  public ShopBuyView buyView;
  GameObject refreshBtn;
  UILabel moneyLabel;
  UILabel freeLabel;
  //item
  ClipView clipView;
  List<ShopItemConfig> list;
  BuyTimesRecord buyTimes;

  int freeTimes;
  int price;
  bool Init;

  public WinShopView(GameObject go) : base(go) { }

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
    // WinNum makes ShopBuyView check the role's WinCount against each item's price.
    item.shopType = ShopItemType.WinNum;
    return item;
  }

  void OnClickRefreshBtn(GameObject ob) {
    //刷新
    if (freeTimes > 0) {
      MsgBox.Instance.Show(EnterRefresh, string.Empty, "确定免费刷新吗？", "确定", "取消", true);
    } else {
      // The paid refresh price goes through CheckGoldLack; true means the balance is short and no
      // confirmation opens.
      if (UITool.CheckGoldLack(price, "亲，元宝有点不足，提高VIP等级，可获得更多的免费刷新次数哦！"))
        return;
      MsgBox.Instance.Show(EnterRefresh, string.Empty, "确定花费" + price + "元宝刷新吗？", "确定", "取消", true);
    }
  }

  private void EnterRefresh(bool isClick) {
    if (isClick) {
      UITool.ShowLoading(true, true);
      Cmds1.UpdateShopItemList(ShopItemType.WinNum, (param) => {
        // The refreshed list replaces the cache before GoodShow reads it.
        UIDataManager.Instance.WinShopItemConfigDictionary = param.ShopItemList[ShopItemType.WinNum];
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
    buyTimes = UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.FreeShopRefleshCostByCoin];
    price = DataReader.GetShopConfig(BuyShopItemType.ShopRefleshCostByCoin.ToString()).currPrice;
    // E.g. MaxTime 5 and CurrentTime 5 give 0, so the next refresh is charged price.
    freeTimes = buyTimes.MaxTime - buyTimes.CurrentTime;
    freeLabel.text = "免费刷新：  " + freeTimes;
    // The label shows WinCount, the balance that purchases in this tab are checked against.
    moneyLabel.text = UIDataManager.Instance.role.RoleInfo.WinCount.ToString();
  }

  void GoodShow() {
    // Sorting works on a new list, so the cached collection keeps its order.
    list = new List<ShopItemConfig>(UIDataManager.Instance.WinShopItemConfigDictionary[ShopItemType.WinNum].ToArray());
    list.Sort(DataSort.SortShopItemByPos);
    clipView.ResetAllItem(list);
  }

  public override void Show(bool isShow) {
    base.Show(isShow);
    // Init is set on the first Show even while a fetch is pending; a failed fetch clears it so
    // showing the tab again retries.
    if (isShow && !Init) {
      Init = true;
      if (UIDataManager.Instance.WinShopItemConfigDictionary != null) {
        GoodShow();
      } else if (UIDataManager.Instance.WinShopItemConfigDictionary == null) {
        GetWinShopDic();
      }
    }
  }

  public void GetWinShopDic() {
    UITool.ShowLoading(true, true);
    Cmds1.GetShopItemList(ShopItemType.WinNum, (param) => {
      UIDataManager.Instance.WinShopItemListConfig = param;
      // The cache is filled before GoodShow, which reads it without a null check.
      UIDataManager.Instance.WinShopItemConfigDictionary = param.ShopItemList[ShopItemType.WinNum];
      UITool.ShowLoading(false);
      GoodShow();
    }, (error) => {
      // This is the only tab that hides itself when the list fetch fails; the loading indicator is
      // hidden too.
      UITool.ShowLoading(false);
      Init = false;
      Show(false);
    });
  }
}
