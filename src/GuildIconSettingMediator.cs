/*
 * Runs the guild icon settings panel. An open notification carries a SetGuildIconVO that is handed
 * to the view, and confirm joins the view's three icon parts into a comma-separated string. In
 * create mode that string goes with the shared creation data in a create-guild request. In setting
 * mode a modify request is sent instead. Both replies store the returned guild config, close the
 * panel and ask the guild screen to open on its own-guild tab.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// 设置工会icon画面中介类
/// </summary>
public class GuildIconSettingMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "GuildIconSettingMediator";
    public static GuildIconSettingMediator Instance;

    private GuildIconSettingView view;

    private int iconCode;

    private SetGuildIconVO setIconVo;

    public GuildIconSettingMediator()
        : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.Second;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>();
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "OPEN_GUILD_ICON_SETTING":
                setIconVo = (SetGuildIconVO)notification.Body;
                // Before the first open the view does not exist yet; the VO is still kept in
                // setIconVo, and Init applies it once the view is built.
                if(view!=null)
                {
                    view.setVO(setIconVo);
                }
                OpenView();
                break;
            case "CLOSE_GUILD_ICON_SETTING":
                CloseView();
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("GuildIconSetting", UITool.PanelType.Center);
        baseView = view = new GuildIconSettingView(go);
        base.Init();
        // Uses the value saved by HandleNotification; it is null if Init runs before any open
        // notification.
        view.setVO(setIconVo);
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnClickBtn;
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    private void OnClickBtn(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
               
                break;
            case "Btn_Confirm":
                // Example: parts 3, 1 and 5 give "3,1,5". GuildItem later splits this on commas
                // into sprite suffix, shade suffix and colour code, so the third part must parse
                // as an int.
                string str = view.ioncId[0] + "," + view.ioncId[1] + "," + view.ioncId[2];
                switch (view.openType)
                {
                    case GuildIconSettingView.OpenType.CreatRole:
                        // The icon is stored on the shared creation data first, because the
                        // request below reads all three fields from that instance.
                        CearGuildVO.Instance.creatGuilDIcon = str;
                        // The loading overlay is hidden only inside the success callback; the last
                        // argument passed to the request is null.
                        UITool.ShowLoading(true, true, string.Empty);
                        Cmds1.CreateSociaty(CearGuildVO.Instance.creatGuildName, string.Empty,
                            CearGuildVO.Instance.creatGuilDes, CearGuildVO.Instance.creatGuilDIcon, delegate(KeyValuePair<SociatyConfig, RewardConfig> data)
                            {
                                Debug.Log("返回创建公会");
                                UITool.ShowLoading(false, true, string.Empty);
                                UIDataManager.Instance.sociatyConfig = data.Key;
                                UIDataManager.Instance.AddRewardData(data.Value, false,true);
                                // Sent after the new guild config and rewards are stored, so
                                // handlers of the role update can read them.
                                SendNotification("UPDATE_ROLE_INFO");
                                CloseView();
                                SendNotification("OPEN_GUID", GuildView.Tab.MyGuild);
                            }
                , null);
                        break;

                    case GuildIconSettingView.OpenType.Setting:

                        UITool.ShowLoading(true, true, string.Empty);

                        // The first argument is empty and the description is the one already
                        // stored, so only the icon string comes from this screen.
                        Cmds1.ModifySociatyInfo(string.Empty, UIDataManager.Instance.sociatyConfig.Desc, str, delegate(SociatyConfig data)
                        {
                            UIDataManager.Instance.sociatyConfig = data;
                            UITool.ShowLoading(false, true, string.Empty);
                            CloseView();
                            SendNotification("OPEN_GUID", GuildView.Tab.MyGuild);
                        }
                , null);
                        break;
                }
                break;
        }
    }

  
}
