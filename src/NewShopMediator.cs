/*
 * PureMVC mediator that opens the shop panel and relays notifications to its four tabs.
 * OPEN_NEWSHOP records the requested tab and opens the view. UPDATE_ROLE_INFO refreshes each tab's
 * free-refresh count, price and balance label. Each UPDATE_NEWSHOP_* notification refetches one
 * tab's list and is ignored until Init has created the view.
 */
using UnityEngine;
using System.Collections;

public class NewShopMediator : BaseMediator {
  public const string MEDIATOR_NAME = "NewShopMediator";
  public static NewShopMediator Instance;
  NewShopView view;
  /// <summary>
  /// Tab requested by the last OPEN_NEWSHOP; Open copies it into the view.
  /// </summary>
  NewShopView.Tab curTanView;

  public NewShopMediator() : base(MEDIATOR_NAME) {
    Instance = this;
    _uiLayer = UIManager.Layer.First;
  }

  public override System.Collections.Generic.IList<string> ListNotificationInterests() {
    return new System.Collections.Generic.List<string>(){
      "OPEN_NEWSHOP",
      "UPDATE_ROLE_INFO",
      "UPDATE_NEWSHOP_Gold",
      "UPDATE_NEWSHOP_LiLian",
      "UPDATE_NEWSHOP_Friend",
      "UPDATE_NEWSHOP_Win"
    };
  }

  public override void HandleNotification(PureMVC.Interfaces.INotification notification) {
    switch (notification.Name) {
      case "OPEN_NEWSHOP":
        // A null body opens GoldShop, the enum member with value 0.
        curTanView = notification.Body != null ? (NewShopView.Tab)notification.Body : 0;
        OpenView();
        break;
      case "UPDATE_ROLE_INFO":
        UpdateData();
        break;
      case "UPDATE_NEWSHOP_Gold":
        if (view != null) {
          view.GoldShop.GetGoldShopDic();
        }
        break;
      case "UPDATE_NEWSHOP_LiLian":
        if (view != null) {
          view.LilianShop.GetLilianShopDic();
        }
        break;
      case "UPDATE_NEWSHOP_Friend":
        if (view != null) {
          view.FriendShop.GetFriendShopDic();
        }
        break;
      case "UPDATE_NEWSHOP_Win":
        if (view != null) {
          view.WinShop.GetWinShopDic();
        }
        break;
    }
  }

  public void UpdateData() {
    if (view != null) {
      RoleInfo roleInfo = UIDataManager.Instance.role.RoleInfo;
      view.FriendShop.UpdateData();
      view.WinShop.UpdateData();
      view.GoldShop.UpdateData();
      view.LilianShop.UpdateData();
    }
  }

  protected override void Init() {
    go = UITool.FindUIGameObject("NewShop", UITool.PanelType.Center);
    // UpdateData runs as soon as the view exists, so every tab has its price and free count before
    // base.Init.
    baseView = view = new NewShopView(go);
    UpdateData();
    base.Init();
  }

  protected override void Open() {
    // Set before base.Open so the tab is in place when the panel is shown.
    view.currTab = curTanView;
    base.Open();
  }

  protected override void AddEvent() {
    view.OnClickBtn = OnBtnClick;
    base.AddEvent();
  }

  private void OnBtnClick(string str) {
    // Any button routed here closes the panel; the name is not checked.
    Close();
  }
}
