/*
 * Connects the Torredex chat service to the chat view. InitServer starts a coroutine that
 * initialises the API, registers this object as listener, logs out and logs in with the role's
 * nick. onLogin creates and enters the world and guild rooms, and each entered room asks for local
 * history. Received, sent and history messages all pass through MessageHanlder into
 * ChatRenderView, and audio is downloaded first. Music volume is muted during playback and
 * recording and restored from curMusicVolue. Start must run first, since it creates chatRenderView
 * and sets the static Instace.
 */
using UnityEngine;
using System.Collections;
using System;
using torredex;
using System.Collections.Generic;

public class ChatServer : TorredexMonoBehaviour
{
    /// <summary>
    /// Maximum recording length in milliseconds given to StartTalk; ChatRenderItem also scales its
    /// voice bar against 20000.
    /// </summary>
    public const int MaxMediaDuration = 20000;
    private const string Key = "YOUR_TORREDEX_APP_KEY";
    private TorredexAPI api = TorredexAPI.GetInstance();
    /*消息数量*/
    private int MaxInitMessageNum = 8;

    /*包名*/
    public static string PackName = "com.example.chatgame";
    /*世界聊天的ID*/
    public static int WorldKey = 750382;
    /*公会的ID*/
    public static int GuildKey = 750386;


    private TorredexRoom worldRoom;
    TorredexRoom guidRoom;

    public GameObject ShowPanel;
    ChatRenderView chatRenderView;
    private TorredexRoom curRoom;
    private ChatView.Tab curtab;
    // Use this for initialization
    void Start()
    {
        base.Start();
        chatRenderView = new ChatRenderView(ShowPanel);
        // Published statically so other code can reach the chat service through
        // ChatServer.Instace.
        Instace = this;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void InitServer()
    {
        StatisticsManager.carrier.StartCoroutine(ConnectServer());
    }

    public IEnumerator ConnectServer()
    {
        // Yielding null puts the connection work off until the next frame.
        yield return null;
        api.Init(Key, PackName);
        Log.Cly("初始化服务..:" + PackName );
        api.AddListener(this);
        // Logs out before logging in, so each connect starts from a logged-out state.
        api.Logout();
        TorredexStatusCode result = api.Login(UIDataManager.Instance.role.Nick, null);
        Log.Cly("TorredexStatusCode result:" + result);
    }

    public override void onLogin(TorredexStatusCode code, TorredexUser user)
    {
        StatisticsManager.carrier.StopCoroutine(ConnectServer());
        Log.Cly("登陆回调:" + code);
        worldRoom = new TorredexRoom(WorldKey);
        // curRoom starts as the world room, so sends made before any setChannel call go there.
        curRoom = worldRoom;
        guidRoom = new TorredexRoom(GuildKey);
        api.EnterRoom(worldRoom);
        api.EnterRoom(guidRoom);
    }
    public override void onEnterRoom(TorredexStatusCode code, TorredexRoom room)
    {
        Log.Cly("onEnterRoom:" + room.ID);
        api.GetLocalMessages(room, true);
    }
    void getHistoryMessage()
    {
        List<TorredexMessage> chatLog;
        chatLog = api.GetLocalMessages(worldRoom, true);
    }

    public override void onGetMessageList(TorredexStatusCode code, List<TorredexMessage> list)
    {
        if (list != null)
        {
            // A batch of 20 keeps the first 8; reversing then adds the list's first item last, so
            // it ends up at the bottom of the view.
            if (list.Count > MaxInitMessageNum)
            {
                list = list.GetRange(0, MaxInitMessageNum);
            }
            list.Reverse();
            foreach (var item in list)
            {
                MessageHanlder(item);
            }
        }
    }

    public override void onStartTalk(TorredexStatusCode code, bool isRealTime, int targetType, TorredexChatTarget target)
    {
        Log.Cly("onStartTalk");
    }

    public override void onStopTalk(TorredexStatusCode code, TorredexMessage message, bool isVoiceReal)
    {
        Log.Cly("onStopTalk");
        // The finished recording is sent straight away; its result comes back through
        // onSendMessage.
        api.SendMessage(message);
    }

    public override void onDownloadMessage(TorredexStatusCode code, TorredexMessage message)
    {
        Log.Cly("onDownloadMessage");
    }

    float curMusicVolue;
    public override void onPlayStart(TorredexStatusCode code, TorredexMessage message)
    {
        Log.Cly("Playing start...");
        //屏蔽音效
        curMusicVolue = AudioTool.musicVolume;
        AudioTool.musicVolume = 0;
    }

    public override void onPlayStop(TorredexStatusCode code)
    {
        Log.Cly("Playing end...");
        AudioTool.musicVolume = curMusicVolue;
    }

    public override void onReceiveMessage(TorredexMessage message)
    {
        MessageHanlder(message);
    }

    public override void onSendMessage(TorredexStatusCode code, TorredexMessage message)
    {
        Log.Cly("onSendMessage:" + code);
        // Renders the player's own message only after a successful send.
        MessageHanlder(message, code);
    }

    public override void onAddBlocked(TorredexStatusCode code, TorredexUser user)
    {
    }


    void MessageHanlder(TorredexMessage message, TorredexStatusCode code = TorredexStatusCode.CodeOK)
    {
        // Any non-OK code drops the message without rendering it.
        if (code != TorredexStatusCode.CodeOK)
        {
            return;
        }
        if (message.type == TorredexMessageType.Audio)
        {
            // Starts the audio download and adds the row without waiting for it to finish.
            api.DownloadMessage(message);
        }
        chatRenderView.AddMsg(message);
    }

    #region 发送消息
    public void SendTxtMsg(string msg)
    {
        TorredexMessage messsage = TorredexMessage.CreateTextMessage(curRoom, msg);
        api.SendMessage(messsage);
    }
    public void StartVoiceMsg()
    {
        // Mutes music while recording; StopVoiceMsg restores the saved volume.
        curMusicVolue = AudioTool.musicVolume;
        AudioTool.musicVolume = 0;
        api.StartTalk(curRoom, TorredexWhineMode.TorredexWhineModeDefault, false, MaxMediaDuration);
    }
    public void StopVoiceMsg()
    {
        api.StopTalk();
        AudioTool.musicVolume = curMusicVolue;
    }
    #endregion
    public void setChannel(ChatView.Tab tab)
    {
        if (curtab == tab)
        {
            return;
        }
        curtab = tab;
        // Switches the view first, then points curRoom at the matching room; any other tab leaves
        // curRoom unchanged.
        chatRenderView.setChannel(tab);
        switch (tab)
        {
            case ChatView.Tab.world:
                curRoom = worldRoom;
                break;
            case ChatView.Tab.guild:
                curRoom = guidRoom;
                break;
        }
    }

    public static ChatServer Instace;

}
