/*
 * Shows the guild list as a one-column clip view of GuildItem rows. On showing, a pending search
 * result left in SearchGuildView.searchResultList is displayed once and cleared. Otherwise the
 * player's apply list is fetched if not yet loaded, and then the full guild list. Selecting a row
 * sets curTab to Join or Cancel by whether the player already applied to that guild. The join
 * button then confirms and applies, or cancels directly, and both replies replace the shared apply
 * list and redraw rows. Join and create buttons appear only when the player has no guild.
 */
using System;
using PureMVC.Interfaces;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Security.Cryptography;
using PureMVC.Patterns;

/// <summary>
/// 
/// 公会列表
/// </summary>
public class GuildItem : BaseItem
{
    UILabel detailLabel;
    UILabel countLabel;
    UILabel timeLabel;
    UISprite guildColor;
    UISprite guildShade;
    UISprite iconSprite;
    UILabel nameLabel;
    UILabel inviteLabel;

    SociatyConfig vo;

    /// <summary>
    /// One row of the guild list, drawing the SociatyConfig it is given.
    /// </summary>
    public GuildItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {
    }

    /// <summary>
    /// Each path must exist under the row, otherwise GetComponent is called on a null Transform and
    /// throws.
    /// </summary>
    protected override void InitStatic()
    {
        base.InitStatic();
        nameLabel = mTrans.Find("Name").GetComponent<UILabel>();
        detailLabel = mTrans.Find("Detail").GetComponent<UILabel>();
        countLabel = mTrans.Find("Count/Label").GetComponent<UILabel>();
        iconSprite = mTrans.Find("Icon/Icon").GetComponent<UISprite>();
        guildShade = mTrans.Find("Icon/Shade").GetComponent<UISprite>();
        guildColor = mTrans.Find("Icon/Color").GetComponent<UISprite>();
        inviteLabel = mTrans.Find("inviteLabel").GetComponent<UILabel>();
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // A value that is not a SociatyConfig leaves vo null, and Update then draws nothing.
        vo = itemVO as SociatyConfig;
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo != null)
        {
            string str = string.Empty;
            if (UIDataManager.Instance.ApplySociatyList != null && UIDataManager.Instance.ApplySociatyList.Find(a => a.ApplySociatyId == vo._id) != null)
            {
                Debug.Log("申请长度:" + UIDataManager.Instance.ApplySociatyList.Count);
                str = "(已申请)";
            }

            // Checked after the applied mark, so the player's own guild shows the own-guild tag
            // even if it is also in the apply list.
            if (UIDataManager.Instance.mSociatyMemberConfig != null && vo._id == UIDataManager.Instance.sociatyConfig._id)
            {
                str = "(我的公会)";
            }
            inviteLabel.text = str;
            nameLabel.text = vo.Name + "   LV." + vo.Level;
            countLabel.text = vo.CurCount + "/" + vo.MaxMember;
            // IcoInfo needs at least three comma parts, e.g. "3,1,5" gives sprites gonghui_icon3
            // and gonghui_icontext1 and Config.GetColor(5).
            string[] iconInfo = vo.IcoInfo.Split(',');
            iconSprite.spriteName = "gonghui_icon" + iconInfo[0];
            guildShade.spriteName = "gonghui_icontext" + iconInfo[1];
            guildColor.color = Config.GetColor(int.Parse(iconInfo[2]));
            detailLabel.text = vo.Desc;
        }
    }
}

public class GuildListView : BaseView
{
    public ClipView clipView;

    GameObject joinBtn;
    GameObject createBtn;
    GameObject searchBtn;

    /// <summary>
    /// Last list instance received from the server, compared by reference to skip re-sorting when
    /// the same list comes back.
    /// </summary>
    List<SociatyConfig> _data; //原始数据

    /// <summary>
    /// Join when the focused guild is not in the apply list, Cancel when it is.
    /// </summary>
    public enum Tab  //按钮状态
    {
        Join,
        Cancel
    }

    Tab curTab;

    public GuildListView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        joinBtn = mTrans.Find("Btn_Join").gameObject;
        createBtn = mTrans.Find("Btn_Create").gameObject;
        searchBtn = mTrans.Find("Btn_Search").gameObject;
      
        //list view
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;
    }

    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        GuildItem item = new GuildItem(itemGO, itemVO);

        return item;
    }

    protected override void AddEvent()
    {
        clipView.onClickItem = OnClickItem;
        MouseClickEvent.Get(joinBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(createBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(searchBtn).onClick = OnBtnClicked;
    }

    void OnClickItem(BaseItem item)
    {
        // Reads the clip view's focused VO rather than the clicked item; a null apply list means
        // no applications, so Join.
        if (UIDataManager.Instance.ApplySociatyList != null)
            curTab = UIDataManager.Instance.ApplySociatyList.Find(a => a.ApplySociatyId == (clipView.focusVO as SociatyConfig)._id) != null ? Tab.Cancel : Tab.Join;
        else
            curTab = Tab.Join;

        showButtonState();
    }

    void showButtonState()
    {
    }

    void OnBtnClicked(GameObject source)
    {
        switch (source.name)
        {
            case "Btn_Join":
                if (clipView.focusVO == null)
                {
                    return;
                }
                // Join asks for confirmation first; Cancel calls JoinGuild directly with true and
                // skips the dialog.
                if (curTab == Tab.Join)
                    MsgBox.Instance.Show(JoinGuild, "提 示", string.Format("确定要加入【{0}】公会？", (clipView.focusVO as SociatyConfig).Name), "确 定", "取 消", true);
                else
                    JoinGuild(true);
                break;
            case "Btn_Create":
                Facade.Instance.SendNotification("OPEN_GUID", GuildView.Tab.CreatGuild);
                break;
            case "Btn_Search":
                Facade.Instance.SendNotification("OPEN_GUID", GuildView.Tab.SearchGuild);
                break;
        }
    }

    /// <summary>
    /// param is the dialog result; false does nothing.
    /// </summary>
    void JoinGuild(bool param)
    {
        if (param)
        {
            if (curTab == Tab.Join)
            {
                Cmds1.AddSociatyByScId((clipView.focusVO as SociatyConfig)._id, data =>
                {
                    UIDataManager.Instance.ApplySociatyList = data;
                    Debug.Log("申请加入公会返回");
                    UITool.ShowFloatMsg("请求已发送", 2);
                    // Refreshing redraws the shown rows against the new apply list.
                    clipView.Refresh();
                }
                , null);
            }
            else
            {
                Cmds1.CancelAddSociaty((clipView.focusVO as SociatyConfig)._id, data =>
                {
                    Debug.Log("取消申请加入公会返回");
                    UIDataManager.Instance.ApplySociatyList = data;
                    clipView.Refresh();
                    // Reset to Join so the next click on the same row applies again.
                    curTab = Tab.Join;
                    showButtonState();
                }
                , null);
            }
        }
    }

    public override void Show(bool isShow)
    {      
        base.Show(isShow);
        clipView.Show(isShow);

        if (show)
        {      
            //搜索结果
            if (SearchGuildView.searchResultList != null)
            {
                SearchGuildView.searchResultList.Sort(SortConfigByLevel);
                // LINQ orderby is stable, so the final order is by name descending and the level
                // sort only decides among equal names.
                var ba = from pet in SearchGuildView.searchResultList orderby pet.Name descending select pet;
                clipView.ResetAllItem(ba.ToList());
                SearchGuildView.searchResultList = null;
                return;
            }
            else
            {
                // The apply list is fetched once and before the guild list, so rows can show their
                // applied mark when drawn.
                if (UIDataManager.Instance.ApplySociatyList == null)
                {
                    //自己申请的公会列表
                    Cmds1.GetRoleApplyList(data =>
                    {
                        UIDataManager.Instance.ApplySociatyList = data;
                        GetGuildListData();
                    }
                    , null);
                }
                else
                {
                    //所有公会列表
                    GetGuildListData();
                }
            }

            // The search button sits at x -230 when the player has no guild and moves to -22 when
            // join and create are hidden.
            Vector3 position = UIDataManager.Instance.sociatyConfig == null ? new Vector3(-230f,-280f,0f) :new Vector3(-22f,-280f,0f);
            searchBtn.transform.localPosition = position;
            NGUITools.SetActive(joinBtn,UIDataManager.Instance.sociatyConfig == null);
            NGUITools.SetActive(createBtn,UIDataManager.Instance.sociatyConfig == null);
        }
    }

    void GetGuildListData()
    {
        Cmds1.GetSociatyList(data =>
        {
            Debug.Log("返回公会列表..........................:" + data.Count);
            // The same list instance skips the sort and reset, but the scroll is still returned to
            // the top.
            if (_data != data)
            {
                data.Sort(SortConfigByLevel);
                var ba = from pet in data orderby pet.Name descending select pet;
                clipView.ResetAllItem(ba.ToList());
                _data = data;
            }
            clipView.ScrollValue = 0f;
        }
        , null);
    }

    /// <summary>
    /// Puts the player's own guild first, then orders by ascending level; levels 3 and 5 give -1,
    /// so 3 comes first. Either argument null gives 0.
    /// </summary>
    static int SortConfigByLevel(SociatyConfig a, SociatyConfig b)
    {
        if (a != null && b != null)
        {
            if (UIDataManager.Instance.sociatyConfig != null)
            {
                if (a._id == UIDataManager.Instance.sociatyConfig._id)
                    return b._id == a._id ? 0 : -1;
                else if (b._id == UIDataManager.Instance.sociatyConfig._id)
                    return 1;
            }

            if (a.Level < b.Level) return -1;
            else if (a.Level > b.Level) return 1;
        }

        return 0;
    }
}
