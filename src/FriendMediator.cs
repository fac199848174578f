/*
 * Mediates the friend screen in PureMVC. It reacts to four notifications: it opens the view on a
 * requested tab, sends a friend invite to another player, or refreshes counts and lists from
 * UIDataManager.friendBag. Button callbacks from the view's tabs become server calls through
 * Cmds1, and most replies replace friendBag with the returned data. currCount and countMax cache
 * the friend count and limit, so adding or accepting friends is blocked at the limit. An invite
 * that comes before the friend list is cached loads the list first and then continues through a
 * callback.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using System.Collections;
using PureMVC.Patterns;
using UnityEngine;

public class FriendMediator : BaseMediator
{
    /// <summary>
    /// Set by the constructor, so it refers to the most recently created mediator.
    /// </summary>
    public static FriendMediator Instance;

    new public const string MEDIATOR_NAME = "FriendMediator";
    private FriendView view;

    /// <summary>
    /// Friend count from the last list load or refresh; compared with countMax before adding or
    /// accepting.
    /// </summary>
    private int currCount;
    private int countMax;
    private FriendView.Tab currTab;
    /// <summary>
    /// True while a friend list request is in flight.
    /// </summary>
    private bool isLoading;
    public FriendMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        var lists = new List<string>();
        lists.Add(NotificationName.OPEN_FRIEND);
        lists.Add(NotificationName.FRIEND_ADD_AID);
        lists.Add(NotificationName.UPDATE_FRIEND);
        lists.Add(NotificationName.UPDATE_ROLE_INFO);

        return lists;
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotificationName.OPEN_FRIEND:
                // A null body opens the Friend tab; otherwise the body must be a FriendView.Tab.
                currTab = notification.Body != null ? (FriendView.Tab)notification.Body : FriendView.Tab.Friend;
                OpenView();
                break;
            case NotificationName.FRIEND_ADD_AID:
                // With no cached friend list the invite waits for GetFriendList, so currCount is
                // set before AddFriendRequest compares it with the limit; the body is passed on as
                // the callback's argument.
                if (UIDataManager.Instance.friendBag == null)
                {
                    GetFriendList(AddFriendRequest, notification.Body);
                }
                else
                {
                    AddFriendRequest(notification.Body);
                }
                break;
            case NotificationName.UPDATE_FRIEND:
                // The limit is refreshed even when the view is not open; the lists and count go
                // only to an open view.
                countMax = UIDataManager.Instance.role.RoleInfo.MaxFriend;
                if (view != null)
                {
                    currCount = UIDataManager.Instance.friendBag.Friends.Count;
                    view.SetCount(currCount, countMax);
                    view.friendTab.clipView.ResetAllItem(UIDataManager.Instance.friendBag.Friends);
                    view.friendReqTab.clipView.ResetAllItem(UIDataManager.Instance.friendBag.Invites);
                }
                break;
            case NotificationName.UPDATE_ROLE_INFO:
                countMax = UIDataManager.Instance.role.RoleInfo.MaxFriend;
                if (view != null)
                {
                    if (UIDataManager.Instance.role == null || UIDataManager.Instance.friendBag == null)
                    {
                        return;
                    }
                    currCount = UIDataManager.Instance.friendBag.Friends.Count;
                    view.SetCount(currCount, countMax);
                }
                break;
        }
    }

    /// <summary>
    /// Expects a Role as target. At the limit it returns with no message; otherwise it invites only
    /// when relation is not 1 and reports success with the player's nick.
    /// </summary>
    private void AddFriendRequest(object target)
    {
        if (currCount >= countMax)
        {
            return;
        }

        Role playerRole = target as Role;
        if (playerRole.relation != 1)
        {
            Cmds1.SendInvite(playerRole._id, (FriendBag data) =>
            {
                UITool.ShowFloatMsg(string.Format("你已请求加 {0} 为好友", playerRole.Nick), 2f);
            }, null);
        }

    }

    protected override void Init()
    {
        // The view is built on the found GameObject and stored both as baseView and as the typed
        // view before base.Init.
        go = UITool.FindUIGameObject("Friend", UITool.PanelType.Center);
        baseView = view = new FriendView(go);
        base.Init();
    }

    protected override void Open()
    {
        // The tab chosen by OPEN_FRIEND is handed to the view before base.Open.
        view.currTab = currTab;
        base.Open();


    }

    private void GetFriendList(ObjectDelegate callback = null, object param = null)
    {
        // A call made while loading is dropped together with its callback and param.
        if (isLoading)
        {
            return;
        }

        UITool.ShowLoading(true, false);
        isLoading = true;
        Cmds1.GetFriendList((FriendBag data) =>
        {
            isLoading = false;
            UITool.ShowLoading(false, true);
            // On success the list is cached and the count refreshed before the callback runs; on
            // error only isLoading is cleared.
            UIDataManager.Instance.friendBag = data;
            currCount = UIDataManager.Instance.friendBag.Friends.Count;
            if (callback != null)
            {
                callback(param);
            }
        }, (string error) =>
        {
            isLoading = false;
        });
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnCilckBtn;
        view.friendReqTab.onClickBtn = OnFriendReBtnClicked;
        view.friendTab.onClickBtn = OnTabReBtnClicked;
        view.strangerTab.onClickBtn = OnSTabReBtnClicked;
        view.friendFindTab.onClickBtn = OnFrFiBtnClicked;
    }

    private void OnCilckBtn(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
        }
    }

    private void OnFriendReBtnClicked(string btnName)
    {
        // Each tab handler first needs a focused item and shows a prompt if there is none.
        if (view.friendReqTab.clipView.focusVO == null)
        {
            UITool.ShowFloatMsg("请选择操作对象", 2f);
            return;
        }
        FriendInfo friendInfo = view.friendReqTab.clipView.focusVO as FriendInfo;
        switch (btnName)
        {
            case "Btn_Confirm":
                // Accepting is blocked at the limit; refusing is not.
                if (currCount >= countMax)
                {
                    UITool.ShowFloatMsg("好友数量已达上限", 2f);
                    return;
                }
                UITool.ShowLoading(true, true);
                Cmds1.AcceptInvite(friendInfo.PlayID, (FriendBag data) =>
                {
                    UITool.ShowLoading(false, true);
                    UIDataManager.Instance.friendBag = data;
                }, null);
                break;
            case "Btn_Refuse":
                UITool.ShowLoading(true, true);
                Cmds1.RefuseInvite(friendInfo.PlayID, (FriendBag data) =>
                {
                    UITool.ShowLoading(false, true);
                    UIDataManager.Instance.friendBag = data;
                }, null);
                break;
        }
    }

    private void OnTabReBtnClicked(string btnName)
    {
        if (view.friendTab.clipView.focusVO == null)
        {
            UITool.ShowFloatMsg("请选择操作对象", 2f);
            return;
        }
        FriendInfo friendInfo = view.friendTab.clipView.focusVO as FriendInfo;
        switch (btnName)
        {
            case "Delete":
                // Deletion goes through a confirm box, and DeleteFriend reads the focused friend
                // again when the box answers.
                MsgBox.Instance.Show(DeleteFriend, "提 示", string.Format("确定要将玩家【{0}】从好友列表中删除？", friendInfo.Nick), "确 定", "取 消", true);
                break;
            case "Connect":
                break;
            case "Detail":
                // scrollToTop is cleared before the card detail built from the friend's head hero
                // opens.
                view.friendTab.scrollToTop = false;
                UITool.ShowCardDetail(friendInfo.HeadHero.GetHeroConfigFromSimple(false, 1), CardAttributelView.Tab.Atlas);
                break;
        }
    }

    private void DeleteFriend(bool prarm)
    {
        // Only a true answer sends the removal; the reply replaces friendBag.
        if (prarm)
        {
            UITool.ShowLoading(true, true);
            Cmds1.RemoveFriend((view.friendTab.clipView.focusVO as FriendInfo).PlayID, (FriendBag data) =>
            {
                UITool.ShowLoading(false, true);
                UIDataManager.Instance.friendBag = data;
            }, null);
        }

    }

    private void OnSTabReBtnClicked(string btnName)
    {
        if (view.strangerTab.clipView.focusVO == null)
        {
            UITool.ShowFloatMsg("请选择操作对象", 2f);
            return;
        }
        FriendInfo friendInfo = view.strangerTab.clipView.focusVO as FriendInfo;
        switch (btnName)
        {
            case "Add":
                if (currCount >= countMax)
                {
                    UITool.ShowFloatMsg("好友数量已达上限", 2f);
                    return;
                }
                UITool.ShowLoading(true, true);
                Cmds1.SendInvite(friendInfo.PlayID, (FriendBag data) =>
                {
                    UITool.ShowLoading(false, true);
                    UITool.ShowFloatMsg("请求已发送", 2f);
                }, null);
                break;
            case "Connect":

                break;
            case "Detail":
                view.strangerTab.scrollToTop = false;
                UITool.ShowCardDetail(friendInfo.HeadHero.GetHeroConfigFromSimple(false, 1), CardAttributelView.Tab.Atlas);
                break;
        }
    }

    private void OnFrFiBtnClicked(string btnName)
    {
        // Inviting by nickname needs no focused item, only room under the limit; the name comes
        // from the find tab's input.
        if (currCount >= countMax)
        {
            UITool.ShowFloatMsg("好友数量已达上限", 2f);
            return;
        }
        UITool.ShowLoading(true, true);
        Cmds1.SendInviteByNick(view.friendFindTab.InputName.value, (FriendConfig data) =>
        {
            UITool.ShowLoading(false, true);
            UITool.ShowFloatMsg("请求已发送", 2f);
        }, null);
    }
}
