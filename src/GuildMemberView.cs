/*
 * Shows the member list of the player's guild and the actions on a chosen member. Showing the view
 * requests the members for the stored guild id and stores them with the player's own entry in
 * UIDataManager. It sorts them with SortConfigByContribution, fills a one-column clip view, and
 * initView lays out the buttons by the player's job. Clicking a row stores the focused member.
 * Friend, kick and leader-transfer check that a member other than the player is chosen, confirm,
 * then send the request; kick and transfer replace the list with the reply. The enroll button
 * opens the guild screen's enroll check tab.
 */
using System;
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using PureMVC.Patterns;

public class GuildMemberItem : BaseItem
{

    UILabel rankLabel;
    UILabel levelLabel;
    UILabel nameLabel;
    UILabel devoteLabel;
    UILabel jobLabel;   
    UILabel lastLoginLabel;
    UISprite sexSprite;
    SociatyMemberConfig vo;
    /// <summary>
    /// One row of the member list, drawing level, name, contribution and last login date from its
    /// SociatyMemberConfig.
    /// </summary>
    public GuildMemberItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {
    }
    protected override void InitStatic()
    {
        base.InitStatic();
        rankLabel = mGO.transform.Find("Rank/Label").GetComponent<UILabel>();
        levelLabel = mGO.transform.Find("Level/Label").GetComponent<UILabel>();
        nameLabel = mGO.transform.Find("Name/Label").GetComponent<UILabel>();
        devoteLabel = mGO.transform.Find("Devote/Label").GetComponent<UILabel>();
        lastLoginLabel = mGO.transform.Find("LastLogin/Label").GetComponent<UILabel>();
    }
    protected override void UpdateItemVO(object itemVO)
    {
        vo = itemVO as SociatyMemberConfig;
        base.UpdateItemVO(itemVO);
    }
    public override void Update()
    {
        if (vo != null)
        {
            levelLabel.text = "LV." + vo.Level;
            nameLabel.text = vo.Name;
            devoteLabel.text = vo.Contribution.ToString();
            // LastLoginTime is read as DateTime ticks and shown without zero padding, so month 3
            // day 7 appears as "/3/7".
            DateTime time = new DateTime(vo.LastLoginTime);
            lastLoginLabel.text = time.Year + "/" + time.Month + "/" + time.Day;
           
        }
    }
}

public class GuildMemberView : BaseView
{
    public ClipView clipView;
    GameObject friendBtn;
    GameObject tickBtn;
    GameObject assignLeaderBtn;
    GameObject GuildEnrollBtn;
   


    /// <summary>
    /// Set by a row click and used as the target id by every confirm callback below.
    /// </summary>
    SociatyMemberConfig curSociatyMemberConfig;

    /// <summary>
    /// List most recently shown, replaced by each server reply.
    /// </summary>
    List<SociatyMemberConfig> _data;  //原始数据

    public GuildMemberView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        friendBtn = mTrans.Find("Btns/Friend").gameObject;
        tickBtn = mTrans.Find("Btns/Tick").gameObject;
        assignLeaderBtn = mTrans.Find("Btns/AssignLeader").gameObject;
        GuildEnrollBtn = mTrans.Find("Btns/GuildEnroll").gameObject;

        //list view
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;
    }

    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        GuildMemberItem item = new GuildMemberItem(itemGO, itemVO);

        return item;
    }

    protected override void AddEvent()
    {
        clipView.onClickItem = OnClickItem;
        MouseClickEvent.Get(friendBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(tickBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(assignLeaderBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(GuildEnrollBtn).onClick = OnBtnClicked;

    }

    void OnClickItem(BaseItem item)
    {
      curSociatyMemberConfig = clipView.focusVO as SociatyMemberConfig;
        Debug.Log("curSociatyMemberConfig" + curSociatyMemberConfig.Name);
       
    }

    void OnBtnClicked(GameObject source)
    {
        // Enroll needs no selected member, so it bypasses the checks below.
        if (source.name == "GuildEnroll")
            Facade.Instance.SendNotification("OPEN_GUID", GuildView.Tab.EnrollCheck);
        else
        {
            if (curSociatyMemberConfig == null)
            {
                UITool.ShowFloatMsg("请选择操作对象", 2);
                return;
            }
            if (clipView.focusVO == null)
            {
                UITool.ShowFloatMsg("请选择操作对象", 2);
                return;
            }
            // Members are matched to the player by id, the same comparison Update uses to find the
            // player's own entry.
            if (curSociatyMemberConfig._id == UIDataManager.Instance.role._id)
            {
                UITool.ShowFloatMsg("不能操作自己", 2);
                return;
            }

            switch (source.name)
            {
                case "Friend":
                    MsgBox.Instance.Show(AddFriend, "提 示", string.Format("确定要将玩家【{0}】加为好友？", (clipView.focusVO as SociatyMemberConfig).Name), "确 定", "取 消", true);
                    break;
                case "Tick":
                    MsgBox.Instance.Show(TickMember, "提 示", string.Format("确定要将【{0}】踢出公会？", (clipView.focusVO as SociatyMemberConfig).Name), "确 定", "取 消", true);
                    break;
                case "AssignLeader":
                    MsgBox.Instance.Show(AssignLeader, "提 示", string.Format("确定要将会长权限移交给【{0}】？", (clipView.focusVO as SociatyMemberConfig).Name), "确 定", "取 消", true);
                    break;
            }
        }

    }

    /// <summary>
    /// prarm is the dialog result; the loading overlay is hidden only when the invite reply
    /// arrives.
    /// </summary>
    void AddFriend(bool prarm)
    {    if(prarm)
        {
            UITool.ShowLoading(true, true, string.Empty);
            Cmds1.SendInvite(curSociatyMemberConfig._id, data =>
            {
                UITool.ShowLoading(false, true, string.Empty);
                UITool.ShowFloatMsg("请求已经发送", 2);
            }
                , null);

        }
    }

    void TickMember(bool prarm)
    {
        if (prarm)
        {
            UITool.ShowLoading(true, true, string.Empty);
            // The reply is the new member list; it is shown in the order received, without
            // SortConfigByContribution as in Update.
            Cmds1.RemoveSociatyMember(curSociatyMemberConfig._id, data =>
            {
                UITool.ShowLoading(false, true, string.Empty);
                UIDataManager.Instance.mSociatyMembers = data;
                clipView.ResetAllItem(UIDataManager.Instance.mSociatyMembers);
                clipView.ScrollValue = 0f;
                // Empties the previous list object before the field is pointed at the reply;
                // mSociatyMembers was already reassigned above.
                _data.Clear();
                _data = data;

            }
            , null);
        }
    }

    void AssignLeader(bool prarm)
    {
        if(prarm)
        {
            UITool.ShowLoading(true, true, string.Empty);
            // Sends leader transfer for the selected member; the reply list is stored and shown
            // the same way as after a kick.
            Cmds1.EnhanceSociatyMember(curSociatyMemberConfig._id, data =>
            {
                UITool.ShowLoading(false, true, string.Empty);
                UIDataManager.Instance.mSociatyMembers = data;
                _data.Clear();
                clipView.ResetAllItem(UIDataManager.Instance.mSociatyMembers);
                clipView.ScrollValue = 0f;
                _data = data;

            }
            , null);
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        clipView.Show(isShow);
        // Every showing refetches the member list, so the view reflects server state each time it
        // opens.
        if (isShow)
            Update();
    }

    public void Update()
    {
        UITool.ShowLoading(true, true, string.Empty);
        // Reads sociatyConfig._id, so the player must have a stored guild config before this view
        // is shown.
        Cmds1.HandleSociatyMemberList(UIDataManager.Instance.sociatyConfig._id, data =>
        {
            UITool.ShowLoading(false, true, string.Empty);
            UIDataManager.Instance.mSociatyMembers = data;
            // The player's own entry, found by role id; null if absent, and initView then leaves
            // the buttons as they were.
            UIDataManager.Instance.mSociatyMemberConfig = data.Find(a => a._id == UIDataManager.Instance.role._id);
            _data = data;
            _data.Sort(SortConfigByContribution);
            clipView.ResetAllItem(_data);
            clipView.ScrollValue = 0f;
            initView();
        }
        , null);
    }

    /// <summary>
    /// Chairman gets all four buttons spread across the row, vice chairman loses leader transfer
    /// with kick moved to the middle, and any other job keeps only the friend button at x -34.
    /// </summary>
    void initView()
    {
        if (UIDataManager.Instance.mSociatyMemberConfig != null)
        {
            SociatyMemberConfig con = UIDataManager.Instance.mSociatyMemberConfig;
            switch (con.Job)
            {
                case SociatyMemberJob.Chairman:
                    NGUITools.SetActive(tickBtn, true);
                    NGUITools.SetActive(assignLeaderBtn, true);
                    NGUITools.SetActive(GuildEnrollBtn, true);
                    friendBtn.transform.localPosition = new Vector3(-318, -10, 0);
                    tickBtn.transform.localPosition = new Vector3(-95f, -10, 0);
                    assignLeaderBtn.transform.localPosition = new Vector3(129, -10, 0);
                    GuildEnrollBtn.transform.localPosition = new Vector3(353.2f, -10, 0);
                    break;
                case SociatyMemberJob.Vice_Chairman:
                    NGUITools.SetActive(tickBtn, true);
                    NGUITools.SetActive(assignLeaderBtn, false);
                    NGUITools.SetActive(GuildEnrollBtn, true);
                    friendBtn.transform.localPosition = new Vector3(-318, -10, 0);
                    tickBtn.transform.localPosition = new Vector3(2f, -10, 0);
                    GuildEnrollBtn.transform.localPosition = new Vector3(353.2f, -10, 0);
                    break;
                default:
                    NGUITools.SetActive(tickBtn, false);
                    NGUITools.SetActive(assignLeaderBtn, false);
                    NGUITools.SetActive(GuildEnrollBtn, false);
                    friendBtn.transform.localPosition = new Vector3(-34, -10, 0);
                    break;
            }
        }
    }

    /// <summary>
    /// Orders by job descending, then level ascending, then contribution ascending; two members of
    /// the same job at levels 10 and 20 give 10 first. Either argument null gives 0.
    /// </summary>
    static int SortConfigByContribution(SociatyMemberConfig a, SociatyMemberConfig b)
    {
        if (a != null && b != null)
        {
            if (a.Job < b.Job) return 1;
            else if (a.Job > b.Job) return -1;
            if (a.Level < b.Level) return -1;
            else if (a.Level > b.Level) return 1;
            if (a.Contribution < b.Contribution) return -1;
            else if (a.Contribution > b.Contribution) return 1;
        }

        return 0;
    }


}
