/*
 * Drives the chat panel as a PureMVC mediator, reacting to OPEN_CHAT, CLOSE_CHAT and UPDATE_CHAT
 * notifications. Init builds a ChatView over the "chat" UI object, and the mediator turns the
 * view's button names into actions. Sending puts the role id and '&' in front of the filtered
 * input text and hands it to the view's ChatServer. The hold-to-talk button starts voice capture
 * on press and stops it on release. Showing and hiding slide the two panel parts with LeanTween;
 * showing also starts the shared ChatServer once and checks guild membership to decide whether the
 * occlusion button stays visible.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;

public class ChatMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "ChatMediator";
    /// <summary>
    /// Set by the constructor, so it points at the most recently constructed mediator.
    /// </summary>
    public static ChatMediator Instance;
    ChatView view;
    /// <summary>
    /// Tab copied into the view by Init; OPEN_CHAT resets it to world before opening.
    /// </summary>
    ChatView.Tab currTab;
    /// <summary>
    /// Guards ChatServer.Instace.InitServer so it runs only on the first Button_Show click.
    /// </summary>
    bool InitServer;
    /// <summary>
    /// Role id cached in Init and used as the sender prefix of each text message.
    /// </summary>
    string RoleId;
    public ChatMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.MainUI;

        // Registers as main UI at construction time, on the MainUI layer set just above.
        UIManager.Instance.RegisterMainUI(this);
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            "OPEN_CHAT",
            "CLOSE_CHAT",
            "UPDATE_CHAT"
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "OPEN_CHAT":
                currTab = ChatView.Tab.world;
                OpenView();
                break;

            case "CLOSE_CHAT":
                // view stays null until Init has built it, so a close that arrives before the
                // first open does nothing.
                if(view != null)
                {
                   showChat(false);
                }
                break;

            case "UPDATE_CHAT":
                UpdateData();
                break;
        }
    }
    protected override void Init()
    {
        RoleId = UIDataManager.Instance.role._id;
        DordeFen.KeywordsFilterClass.Init();
        // The filter call happens on a later one-second timer tick rather than during Init;
        // LoadTextFiter unregisters itself after its first run.
        TimerMgr.Instance.AddCallBack(LoadTextFiter, TimerMgr.RepeatType.OneSecond);
        go = UITool.FindUIGameObject("chat", UITool.PanelType.Center);
        baseView = view = new ChatView(go);
        view.currTab = currTab;
        view.InitShow();
        base.Init();
        // Overrides the position that ChatView's constructor set, after base.Init has run.
        go.transform.localPosition = new Vector3(-284, 2, 13);
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnClickBtn;
        // Voice recording is bound to press and release on the same button, not to a click.
        MouseDownEvent.Get(view.Button_yuyin).onDown = OnDownClick;
        MouseDownEvent.Get(view.Button_yuyin).onUP = OnUpClick;


    }

    void OnClickBtn(string btnName)
    {
        switch (btnName)
        {
            case "Send":
                // Message format is RoleId + '&' + filtered text; for example, role id "r1" typing
                // "hi" sends "r1&hi" when the filter leaves the text unchanged.
                view.chatServer.SendTxtMsg(RoleId + "&" + DordeFen.TextFilter.FilterForStr(view.inp.value));
                view.inp.value = string.Empty;
                break;
            case "Button_Hide":
                showChat(false);
                break;
            case "Button_Show":
                showChat(true);
                // showChat(true) sets the panel depth to 5 and SetTolayer then sets it to 15, so
                // this order leaves the panel at depth 15.
                SetTolayer();
                if(!InitServer)
                {
                    InitServer = true;
                    ChatServer.Instace.InitServer();
                }
                break;
            case "Button_Occlusion":
                // Button_Occlusion only reacts while no guild data is cached, and then it only
                // shows a float message.
                if(UIDataManager.Instance.sociatyConfig == null)
                {
                    UITool.ShowFloatMsg("请先加入公会");
                }
                break;
        }
    }

    void OnDownClick(GameObject parame)
    {
        view.chatServer.StartVoiceMsg();
        view.YuyinTips.SetActive(true);
    }

    void OnUpClick(GameObject parame)
    {
        view.chatServer.StopVoiceMsg();
        view.YuyinTips.SetActive(false);
    }

    void SetTolayer()
    {
        view.cachedGO.GetComponent<UIPanel>().depth = 15;
    }

    void showChat(bool value)
    {
        if(value)
        {
            NGUITools.SetActive(view.sprite_Bg, true);
            NGUITools.SetActive(view.hideBtn, true);
            NGUITools.SetActive(view.showBtn, false);
            // Showing slides the background to x=133 and the side sprite to x=647 over 0.5 s.
            // Hiding moves them back to -844 and -330, the same start positions that
            // ChatView.InitShow sets.
            LeanTween.moveLocalX(view.sprite_Bg, 133, 0.5f);
            LeanTween.moveLocalX(view.sprite, 647, 0.5f);

            // Runs before the depth change; if a server request is needed, its callback can toggle
            // occlusionBtn later.
            checkHasGuild();
            view.cachedGO.GetComponent<UIPanel>().depth = 5;
        }
        else 
        {
            NGUITools.SetActive(view.hideBtn, false);
            NGUITools.SetActive(view.showBtn, true);
            LeanTween.moveLocalX(view.sprite_Bg, -844, 0.5f);
            LeanTween.moveLocalX(view.sprite, -330, 0.5f);

            // On hide, the occlusion button follows only the cached sociatyConfig, with no server
            // request.
            if(UIDataManager.Instance.sociatyConfig == null)
            {
                NGUITools.SetActive(view.occlusionBtn, true);
            }
            else
            {
                NGUITools.SetActive(view.occlusionBtn, false);
            }
        }
    }

    protected void UpdateData()
    {
        if (view != null)
        {
        }
    }

    void LoadTextFiter()
    {
        // Calls the filter once on an empty string, then unregisters so the timer does not call
        // this again.
        DordeFen.TextFilter.FilterForStr(string.Empty);
        TimerMgr.Instance.RemoveCallBack(LoadTextFiter, TimerMgr.RepeatType.OneSecond);
    }

    private void checkHasGuild()
    {
        if(UIDataManager.Instance.sociatyConfig == null)
        {
            // With no guild cached, asks the server. A reply with a non-null CreaterId is stored
            // in UIDataManager, so later checks skip the request.
            Cmds1.GetMySociaty(data =>
            {
                if (data.CreaterId != null)
                {
                    NGUITools.SetActive(view.occlusionBtn, false);
                    UIDataManager.Instance.sociatyConfig = data;
                }
                else
                {
                    NGUITools.SetActive(view.occlusionBtn, true);
                }
            });
        }
        else
        {
            NGUITools.SetActive(view.occlusionBtn, false);
        }
    }
}
