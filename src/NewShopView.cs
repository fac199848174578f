/*
 * Shop panel with four tab views that share one ShopBuyView popup and are switched by four
 * UIToggles. ShowTab hides all four tabs and shows the chosen one, and each tab loads its own list
 * the first time it is shown. Opening the panel shows currTab and then switches on its toggle. The
 * close button's name is passed on through OnClickBtn.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NewShopView : BasePanel {

  /// <summary>
  /// Values 0 to 3 in this order; ToggleTab converts the boxed value back through int.
  /// </summary>
  public enum Tab {
    GoldShop, LilianShop, WinShop, Friend
  }

  public Dictionary<Tab, UIToggle> TabToggles;
  public StringDelegate OnClickBtn;


  public GoldShopView GoldShop;
  public LilianShopView LilianShop;
  public WinShopView WinShop;
  public FriendShopView FriendShop;

  ShopBuyView buyView;
  GameObject closeBtn;

  private DateTime dataServerTime;
  public NewShopView(GameObject go) : base(go) { }

  public Tab currTab { get; set; }

  protected override void InitStatic() {
    closeBtn = mTrans.Find("Close_btn").gameObject;
    TabToggles = new Dictionary<Tab, UIToggle>();
    TabToggles.Add(Tab.GoldShop, mTrans.Find("TabBtn/GoldShop").GetComponent<UIToggle>());
    TabToggles.Add(Tab.LilianShop, mTrans.Find("TabBtn/LilianShop").GetComponent<UIToggle>());
    TabToggles.Add(Tab.WinShop, mTrans.Find("TabBtn/WinShop").GetComponent<UIToggle>());
    TabToggles.Add(Tab.Friend, mTrans.Find("TabBtn/FriendShop").GetComponent<UIToggle>());
    // One popup is built here and handed to every tab, so all four open the same purchase box.
    buyView = new ShopBuyView(mTrans.Find("BuyBox").gameObject);
    GameObject go = mTrans.Find("Tab/GoldShop").gameObject;
    GoldShop = new GoldShopView(go);
    GoldShop.buyView = buyView;
    go = mTrans.Find("Tab/LilianShop").gameObject;
    LilianShop = new LilianShopView(go);
    LilianShop.buyView = buyView;
    go = mTrans.Find("Tab/WinShop").gameObject;
    WinShop = new WinShopView(go);
    WinShop.buyView = buyView;
    go = mTrans.Find("Tab/FriendShop").gameObject;
    FriendShop = new FriendShopView(go);
    FriendShop.buyView = buyView;
    base.InitStatic();
  }

  protected override void AddEvent() {
    MouseClickEvent.Get(closeBtn, 1f).onClick = OnBtnClick;
    base.AddEvent();
    UIChangeEvent.Add(TabToggles[Tab.GoldShop], ToggleTab, Tab.GoldShop);
    UIChangeEvent.Add(TabToggles[Tab.LilianShop], ToggleTab, Tab.LilianShop);
    UIChangeEvent.Add(TabToggles[Tab.WinShop], ToggleTab, Tab.WinShop);
    UIChangeEvent.Add(TabToggles[Tab.Friend], ToggleTab, Tab.Friend);
  }

  protected void OnBtnClick(GameObject ob) {
    //关闭
    if (OnClickBtn != null) {
      OnClickBtn(ob.name);
    }
  }

  private void ToggleTab(object tab) {
    Tab currentTab = (Tab)(int)tab;
    // The value check skips events where this toggle is off, and the currTab check skips a tab
    // that is already shown.
    if (TabToggles[currentTab].value && currTab != currentTab) {
      ShowTab(currentTab);
    }
  }

  public override void Show(bool isShow) {
    base.Show(isShow);
    if (isShow) {
      // ShowTab sets currTab first, so if turning the toggle on below raises ToggleTab, the tab is
      // not shown a second time.
      ShowTab(currTab);
      if (TabToggles.ContainsKey(currTab)) {
        TabToggles[currTab].value = true;
      }
    }
  }

  public void ShowTab(Tab tab) {
    currTab = tab;
    // All four are hidden before the switch, so at most one tab is visible afterwards.
    GoldShop.Show(false);
    LilianShop.Show(false);
    WinShop.Show(false);
    FriendShop.Show(false);
    switch (tab) {
      case Tab.GoldShop: GoldShop.Show(true); break;
      case Tab.LilianShop: LilianShop.Show(true); break;
      case Tab.WinShop: WinShop.Show(true); break;
      case Tab.Friend: FriendShop.Show(true); break;
    }
  }
}
