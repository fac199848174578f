/*
 * Controls the mail and notice panel in the PureMVC style. OPEN_MAIL and OPEN_NOTICE notifications
 * pick a tab and open the view, and Open either fills the mail list or starts showing notices one
 * at a time. Mail data is cached in UIDataManager.MailList and fetched from the server only when
 * missing or when refresh is set; it is sorted unread first, then newest first. Claiming an
 * attachment sends a read request, merges the reward and removes the mail from the list;
 * CheckNextNotice then shows the next queued notice or closes the detail popup. Closing the detail
 * closes the whole panel on the notice tab but only the popup on the mail tab.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Interfaces;
using System.Collections.Generic;

public class MailMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "MailMediator";

    /// <summary>
    /// Set on each construction, so it points to the most recently created mediator.
    /// </summary>
    public static MailMediator Instance;

    MailView view;

    //当前显示页签
    MailView.Tab currTab;

    NoticeConfig currNotice;

    public MailMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;

        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string> { NotificationConst.OPEN_MAIL, NotificationConst.OPEN_NOTICE };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotificationConst.OPEN_MAIL:
                currTab = MailView.Tab.Mail;
                OpenView();
                break;

            case NotificationConst.OPEN_NOTICE:
                //没有公告不打开
                if (UIDataManager.Instance.NoticeList.Count <= 0)
                {
                    // Without queued notices the notification is ignored, and currTab keeps its
                    // old value.
                    return;
                }
                currTab = MailView.Tab.Notice;
                OpenView();
                break;
                
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("Mail", UITool.PanelType.Center);
        // view and baseView reference the same MailView, so the base class manages the panel that
        // this class configures.
        baseView = view = new MailView(go);

        base.Init();
    }

    /// <summary>
    /// When true, the next mail-tab Open requests the list from the server even if a cached one
    /// exists; the server callback resets it.
    /// </summary>
    public bool refresh;
    protected override void Open()
    {
        // The tab is handed to the view before base.Open, so it is in place when MailView.Show
        // chooses between the list and the detail popup.
        view.currTab = currTab;

        if (currTab == MailView.Tab.Notice)
        {
            CheckNextNotice();
        }
        else
        {
            //邮件需要也服务器请求
            if (UIDataManager.Instance.MailList != null && !refresh)
            {
                UIDataManager.Instance.MailList.Sort(SortByRead);
                // Scrolling is reset to the top whenever the list is rebuilt.
                view.clipView.ScrollValue = 0;
                view.clipView.ResetAllItem(UIDataManager.Instance.MailList);
            }
            else
            {
                Cmds1.GetNoticeList((List<NoticeConfig> data) =>
                {
                    refresh = false;
                    UIDataManager.Instance.MailList = data;
                    UIDataManager.Instance.MailList.Sort(SortByRead);
                    view.clipView.ScrollValue = 0;
                    view.clipView.ResetAllItem(UIDataManager.Instance.MailList);
                });
            }
        }

        base.Open();
    }

    /// <summary>
    /// Orders unread mail before read mail; for example, an unread a against a read b returns -1,
    /// so a comes first. Within the same read state, b's parsed date is compared with a's, which
    /// puts the newest first, and equal times fall back to comparing the date strings.
    /// DateTime.Parse throws on an unparsable ShowDay, and a null on either side returns 0.
    /// </summary>
    private int SortByRead(NoticeConfig a, NoticeConfig b) 
    {
        if (a != null && b != null)
        {
            if (a.IsRead == b.IsRead)
            {
                var aT = System.DateTime.Parse(b.ShowDay);
                var bT = System.DateTime.Parse(a.ShowDay);

                var compare = aT.CompareTo(bT);
                if (compare != 0)
                {
                    return compare;
                }
                else
                {
                    return a.ShowDay.CompareTo(b.ShowDay);
                }
            }
            else
            {
                if (a.IsRead)
                {
                    return 1;
                }
                else if (b.IsRead)
                {
                    return -1;
                }
            }
        }
        return 0;
    }

    protected override void AddEvent()
    {
        //界面绑定
        view.onClickBtn = OnCilckBtn;
        view.mailDetailView.onClickBtn = OnCilckMailDetailViewBtn;
        view.clipView.onClickItem = OnClickItem;
    }

    private void OnClickItem(BaseItem source)
    {
        currNotice = source.itemVO as NoticeConfig;
        // Clicking a row remembers its config for the claim button and opens the detail popup with
        // the default type.
        view.mailDetailView.SetVO(currNotice);
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    /// <param name="btnName"></param>
    void OnCilckBtn(string btnName)
    {
        // Any button name closes the panel.
        Close();
    }

    void OnCilckMailDetailViewBtn(string btnName)
    {
        switch (btnName)
        {
            case "Close":
                CloseMailDetail();
                break;

            case "GetReward":

                if (!currNotice.IsRead)
                {
                    //附件里是否有卡牌
                    RewardForShow rewardForShow = UIDataManager.Instance.GetRewardFromString(currNotice.GitSt);
                    // Card rewards need bag room for as many cards as there are card entries, and
                    // the claim stops before any request when UITool.CheckBagFull returns true.
                    if (rewardForShow.CardDic.Count > 0 && UITool.CheckBagFull(rewardForShow.CardDic.Count)) return; //英雄满仓不能操作


                    //统计资源
                    StatisticsManager.Instance.remain_Coin = UIDataManager.Instance.role.RoleInfo.Coin;
                    // The balances are captured before the request, and the Log calls in the
                    // callback run only after AddRewardData has merged the reward.
                    StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
                    //领取附件
                    StatisticsManager.Instance.CoinType = (int)MoneyCostType.Account_Reward_receive;
                    StatisticsManager.Instance.GoldType = (int)DiamondCostType.Account_Reward_receive;


                    // The loading indicator stays up until the server callback, which is the only
                    // place on this path that hides it.
                    UITool.ShowLoading(true, true, string.Empty);
                    Cmds1.ReadedNotice(currNotice._id, (data) =>
                    {
                        // The mail is marked read locally only after the server answers.
                        currNotice.IsRead = true;
                        UIDataManager.Instance.AddRewardData(data);
                        UITool.ShowLoading(false, true, string.Empty);

                        //统计资源
                        StatisticsManager.Instance.LogUserCoin();
                        StatisticsManager.Instance.LogUserGold();


                        //领取后删除
                        if (UIDataManager.Instance.MailList != null)
                        {
                            // A claimed mail is removed from the cached list and the list view is
                            // rebuilt; when the list is null this step is skipped.
                            UIDataManager.Instance.MailList.Remove(currNotice);
                            view.clipView.ResetAllItem(UIDataManager.Instance.MailList);
                        }

                        CheckNextNotice();
                    });
                }
                else
                {
                    // An already read mail skips the request and goes straight to the next notice
                    // or to closing the popup.
                    CheckNextNotice();
                }
                break;
        }
    }

    /// <summary>
    /// 关闭详情(MailDetailView),因为公告和邮件打开的比较特殊，所以有这么肮脏的逻辑，其实可以通过配置“类型”来控制。。。
    /// </summary>
    void CloseMailDetail()
    {
        if (currTab == MailView.Tab.Notice)
        {
            Close();
        }
        else
        {
            view.mailDetailView.Show(false);
        }
    }

    /// <summary>
    /// Notices are consumed from the front of UIDataManager.NoticeList. With 3 queued, opening
    /// shows the first and leaves 2; each later GetReward click shows the next one, and the click
    /// after the last closes the panel, while "Close" closes it at once.
    /// </summary>
    void CheckNextNotice()
    {
        //是否还有下一个公告
        if (currTab == MailView.Tab.Notice&&UIDataManager.Instance.NoticeList.Count > 0)
        {
            currNotice = UIDataManager.Instance.NoticeList[0];
            UIDataManager.Instance.NoticeList.RemoveAt(0);
            // Type 0 is passed for notices.
            view.mailDetailView.SetVO(currNotice, 0);
        }
        else
        {
            CloseMailDetail();
        }
    }
}
