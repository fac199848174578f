/*
 * Popup that shows one shop item and buys it. A tab passes the clicked cell to Show, which loads
 * its config into the popup's own ShopGoodItem. The buy button runs BuyShopGood, which checks VIP
 * level, the balance in the tab's currency and bag room, then calls Cmds1.BuyAShopItem. On success
 * it applies the reward, marks the config bought and updates the source cell. The mask, buy button
 * and item grid share one click handler that tells them apart by GameObject name.
 */
using System;
using UnityEngine;

public class ShopBuyView : BaseView {

  GameObject closeBtn;
  GameObject buyBtn;
  UILabel descLabel;
  ShopGoodItem goodItem;
  /// <summary>
  /// Tab cell that opened the popup; its shopType picks the currency checked, and it is updated
  /// after a purchase.
  /// </summary>
  ShopGoodItem sourceItem;
  ShopItemConfig vo;

  public ShopBuyView(GameObject go) : base(go) { }

  protected override void InitStatic() {
    closeBtn = mTrans.Find("Mask").gameObject;
    MouseClickEvent.Get(closeBtn, 1f).onClick = OnBtnClicked;
    buyBtn = mTrans.Find("BuyBtn").gameObject;
    MouseClickEvent.Get(buyBtn, 1f).onClick = OnBtnClicked;

    descLabel = mTrans.Find("GoodDesc").GetComponent<UILabel>();
    goodItem = new ShopGoodItem(mTrans.Find("Item").gameObject, null);
    MouseClickEvent.Get(goodItem.goodGrid.cachedGO, 1f).onClick = OnBtnClicked;

  }

  void OnBtnClicked(GameObject source) {
    // Dispatch is by child name, so renaming Mask, BuyBtn or Grid stops that button from working.
    switch (source.name) {
      case "Mask":
        Show(false);
        break;
      case "BuyBtn":
        BuyShopGood();
        break;
      case "Grid":
        // Heroes with Leadership below 900 open the atlas detail; other heroes open nothing,
        // though the popup still closes.
        if (goodItem.goodGrid.rewardType == RewardGrid.Type.Hero && goodItem.heroConfig.LvData.Leadership < 900) {
          UITool.ShowCardDetail(goodItem.heroConfig, CardAttributelView.Tab.Atlas);
        } else if (goodItem.goodGrid.rewardType == RewardGrid.Type.Fragment) {
          UITool.ShowCardDetail(goodItem.fragmentConfig, CardDetailView.Tab.BagDebris);
        }
        Show(false);
        break;
    }
  }

  public void Show(ShopGoodItem sourceItem) {
    this.sourceItem = sourceItem;
    vo = sourceItem.vo;
    // An item already bought does not open the popup.
    if (vo.IsBuy) return;
    goodItem.ResetItemVO(vo);
    descLabel.text = goodItem.showTips;
    Show(true);
  }

  void BuyShopGood() {
    Log.Wsy("购买商店商品：" + vo.ItemName);
    // VIP gate by the item's own type: a VIP 4 role buying a Vip5Num item sees the message and the
    // popup closes.
    switch (vo.ShopType) {

      case ShopItemType.Vip5Num:
        int vip = UIDataManager.Instance.role.RoleInfo.VIP;
        if (vip < 5) {
          UITool.ShowFloatMsg("要到vip5才能购买");
          Show(false);
          return;
        }
        break;
      case ShopItemType.Vip8Num:
        int vip2 = UIDataManager.Instance.role.RoleInfo.VIP;
        if (vip2 < 8) {
          UITool.ShowFloatMsg("要到vip8才能购买");
          Show(false);
          return;
        }
        break;

    }
    // Balance check by the tab's currency; e.g. 80 Lilian against a price of 100 stops here.
    switch (sourceItem.shopType) {

      case ShopItemType.CoinNum:
        if (UIDataManager.Instance.role.RoleInfo.Coin < vo.Price) {
          UITool.ShowFloatMsg("金币不足");
          Show(false);
          return;
        }
        break;
      case ShopItemType.DiamondNum:
        // The diamond tab can hold coin-priced items, which are checked against coins instead of
        // through CheckGoldLack.
        if (vo.ShopType == ShopItemType.CoinNum) {
          if (UIDataManager.Instance.role.RoleInfo.Coin < vo.Price) {
            UITool.ShowFloatMsg("金币不足");
            Show(false);
            return;
          }
        } else {
          if (UITool.CheckGoldLack(vo.Price, "额，元宝有点不足，要不小充来一发？")) {
            Show(false);
            return;
          }
        }
        break;
      case ShopItemType.LilianNum:
        if (UIDataManager.Instance.role.RoleInfo.Lilian < vo.Price) {
          UITool.ShowFloatMsg("历练币不足");
          Show(false);
          return;
        }
        break;
      case ShopItemType.WinNum:
        if (UIDataManager.Instance.role.RoleInfo.WinCount < vo.Price) {
          UITool.ShowFloatMsg("胜点不足");
          Show(false);
          return;
        }
        break;
      case ShopItemType.PointNum:
        if (UIDataManager.Instance.role.RoleInfo.Point < vo.Price) {
          UITool.ShowFloatMsg("友情点不足");
          Show(false);
          return;
        }
        break;
    }
    var reward = UIDataManager.Instance.GetRewardFromString(vo.ItemDesc);
    // Only card rewards need the bag check.
    if (reward.RewardType == RewardType.CardDic && UITool.CheckBagFull(2)) {
      Show(false);
      return;
    }
    UITool.ShowLoading(true, true);
    // Pre-purchase diamond and coin balances and the ShopBuy type are recorded for the statistics
    // calls in the success callback.
    StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
    StatisticsManager.Instance.GoldType = (int)Item.ItemType.ShopBuy;
    StatisticsManager.Instance.remain_Coin = UIDataManager.Instance.role.RoleInfo.Coin;
    StatisticsManager.Instance.CoinType = (int)Item.ItemType.ShopBuy;
    // Sends the tab's type as int, the item id and the item's own ShopType.
    Cmds1.BuyAShopItem((int)sourceItem.shopType, vo._id, vo.ShopType, (param) => {
      UITool.ShowLoading(false);
      UIDataManager.Instance.AddRewardData(param, false, true);
      vo.IsBuy = true;
      sourceItem.Update();
      StatisticsManager.Instance.LogUserGold();
      StatisticsManager.Instance.LogUserCoin();
      UITool.ShowFloatMsg("购买成功");
      if (sourceItem.shopType == ShopItemType.DiamondNum) {
        StatisticsManager.Instance.Cost();
      }
    }, null);
    // The popup closes as soon as the request is sent; IsBuy and the cell update happen later in
    // the callback.
    Show(false);
  }
}
