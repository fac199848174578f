/*
 * Opens the guild panel once the player has unlocked it, choosing between the guild list and the
 * player's own guild. An OPEN_GUID notification checks the unlock value in the role's limits;
 * before the view exists, it either fetches the player's guild through CheckGetdata or opens at
 * once. Guild info and member notifications refresh the open view. The close button goes back to
 * the own-guild tab from the list when the player has a guild.
 */
using UnityEngine;
using System;
using PureMVC.Interfaces;
using System.Collections;
using System.Collections.Generic;

public class GuildMediator : BaseMediator
{
    new public const string MEDIATOR_NAME = "GuildMediator";
    public const string OPEN_GUID = "OPEN_GUID";

    public static GuildMediator Instance;

    GuildView view;
    GuildView.Tab currTab;
    GuildView.MainTab currMainTab;
    GuildData data;
    /// <summary>
    /// Turns true only after Init has built the view.
    /// </summary>
    bool hasInit;
	GuildView.Tab defattab;
    public GuildMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.First;
    }
    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
            {
                "OPEN_GUID",
                "OPEN_GUILD_ICON_SETTING",
                "UPDATA_GUILD_INFO",
                "UPDATA_GUILD_MEMBER",
            };
    }

    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        switch (notification.Name)
        {
            case "OPEN_GUID":

                // A missing entry counts as -1, i.e. locked, which shows the unlock description
                // instead of opening.
                int mIsOpen = UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Sociaty) ? UIDataManager.Instance.role.LimitDic[LimitIdEum.Sociaty] : -1;
                if (mIsOpen > 0)
                {
                    if (mIsOpen == 1)//从服务器重新获取开启状态，开启开启表现
                    {
                        Cmds1.SetLimitOpen(LimitIdEum.Sociaty, null);
                    }
                    // A null body means the guild list.
                    currTab = notification.Body == null ? GuildView.Tab.GuildList : (GuildView.Tab)(int)notification.Body;
                    if (view != null)
                    {
                        // Once Init has run, an open without a body keeps the view's current tab
                        // instead of resetting it to the list.
                        if (!hasInit || notification.Body != null)
                        {
							view.currTab = currTab;
                        }
                        OpenView();
                    }
                    else if (UIDataManager.Instance.sociatyConfig == null)//请求一次当前工会数据
                    {
                        CheckGetdata();
                    }
                    else
                    {
                        OpenView();
                    }
                }
                else
                {
                    UITool.ShowMsgBox(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.Sociaty).Discribe+"\nTips:完成任务能获得大量经验");
                }
                break;
            case "OPEN_GUILD_ICON_SETTING":
				// The body must be a SetGuildIconVO; the request is ignored until the view exists.
				SetGuildIconVO guildicovo=(SetGuildIconVO)notification.Body;
                if (view != null)
                {
                    Log.Cly("open guidSeting",String.Empty);
                    view.currTab = GuildView.Tab.GuildIconSetting;
                    view.guildIconSettingView.setVO(guildicovo);
                    view.Show(true);
                }
                break;
            case "UPDATA_GUILD_INFO":
                if(view!=null)
                    view.myGuildView.SetVO(UIDataManager.Instance.sociatyConfig);
                break;
            case "UPDATA_GUILD_MEMBER":
                if (view != null)
                    view.memberView.Update();
                break;
        }
    }
    protected override void Init()
    {
        go = UITool.FindUIGameObject("Guild", UITool.PanelType.Center);
        baseView = view = new GuildView(go);
        view.currTab = currTab;
        base.Init();
        hasInit = true;
    }

    protected override void AddEvent()
    {
        view.onClickCloseBtn = OnClickCloseBtn;
    }
    void OnClickCloseBtn()
    {

		// From the list with a guild, closing goes back to the player's own guild instead of
		// closing the panel.
		if (view.currTab== GuildView.Tab.GuildList && UIDataManager.Instance.sociatyConfig != null)
        {
            SendNotification("OPEN_GUID", GuildView.Tab.MyGuild);
        }
        else
        {
            Close();
        }
    }
    protected override void Open()
    {
        _isOpen = true;
        baseView.Show(true);
        // Refreshes content after showing, then registers with UIManager and brings the panel to
        // the top.
        UpdateView();
        UIManager.Instance.RegisterDisplay(this,recordLast);
        SetToTop();
    }

    void CheckGetdata() 
    {
        // With a cached guild, OpenView comes first so the opened view receives the guild data.
        if (UIDataManager.Instance.sociatyConfig != null)
        {
            OpenView();
            view.myGuildView.SetVO(UIDataManager.Instance.sociatyConfig);
            return;
        }
        UITool.ShowLoading(true,true);
        Cmds1.GetMySociaty((SociatyConfig data) =>
        {
            UITool.ShowLoading(false,true);
            // A null creator id means the player has no guild, so the cache is cleared and the
            // list opens.
            if (data.CreaterId == null)
            {

                UIDataManager.Instance.sociatyConfig = null;
                currTab = GuildView.Tab.GuildList;
                OpenView();
            }
            else
            {

                UIDataManager.Instance.sociatyConfig = data;
                currTab = GuildView.Tab.MyGuild;
                OpenView();
            }
        });
    }

}
