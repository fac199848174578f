/*
 * Drives the login screen. It loads and sorts the server list once and restores the last server
 * chosen under a PlayerPrefs key. It then walks the login chain: SDK or account login, device
 * login, activation check, role fetch, optional name registration, and finally entry into the game
 * by tutorial step. isLogining blocks repeat clicks while a request runs and mirrors the loading
 * indicator. DataSource.LoginOut stops the role steps from continuing after a logout.
 */
using System;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class LoginMediator : BaseMediator
{
	public const string MEDIATOR_NAME = "LoginMediator";
	/// <summary>
	/// Set by the constructor, so it refers to the most recently created mediator.
	/// </summary>
	public static LoginMediator Instance;
	public bool firstLogin;

	private LoginView.Tab currTab;
	private string userName;


	public bool sex;
	private int Lv; //主角等级

	private ServerVO _currServer;

	/// <summary>
	/// Assigning a server also points Global.ServerSource, the statistics server id and the
	/// resource download path at it. Assigning null changes only the stored value.
	/// </summary>
	public ServerVO currServer
	{
		get{ return _currServer; }
		set
		{
			_currServer = value;

			if(_currServer!=null){
			
				if (view != null) {
					view.loginStartView.currServerName = _currServer.name;
				}
			
				Global.ServerSource = _currServer.IP;
				StatisticsManager.Instance.serverId=_currServer.id;
                ResManager.Instance.netDataPath = value.ResURL;
			}
		}

	}

	
	private LoginView view;

	private Dictionary<string, ServerVO> serverConfig;

	private List<ServerVO> serverList;

	/// <summary>
	/// Every assignment also shows or hides the loading indicator, so set it false on every path
	/// that ends a request.
	/// </summary>
	private bool _isLogining;
	public bool isLogining {
		get{ return _isLogining; }
		set
		{
			_isLogining = value;
			UITool.ShowLoading(_isLogining,true);
		}
	}

	private string cacheServerKey;

	/// <summary>
	/// Set only when the server list callback has finished; until then the server and enter buttons
	/// show a loading message.
	/// </summary>
	private bool HasGetServeList = false;

	public LoginMediator() : base(MEDIATOR_NAME)
	{
		Instance = this;
		_uiLayer = UIManager.Layer.Fourth;
	}

	public override IList<string> ListNotificationInterests()
	{
		return new List<string>()
		{
			GameEvent.OPEN_LOGIN, GameEvent.SHOWSELECT,
			GameEvent.CLOSE_LOGIN,
			GameEvent.UPDATE_ROLE_INFO,
			"INITSEVERLIST"
		};
	}

	/// <summary>
	/// The XML rows are turned into ServerVO by AnalysisXmlNode; the keyed result arrives in
	/// GetServerList.
	/// </summary>
	public void LoadSeverListXml()
	{
		XmlManager.Instance.Regsiter<ServerVO>("Res/Xml/ServerList.xml", "Server_id", AnalysisXmlNode);
		serverList = new List<ServerVO>();
		XmlManager.Instance.GetXmlData<ServerVO>("Res/Xml/ServerList.xml", GetServerList);
	}


	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name) {
		case GameEvent.OPEN_LOGIN:
			if (view != null) {
                view.xuanzheBG.alpha = 0;
			}
			AudioTool.MainScene=true;
			// A null body means the start tab.
			currTab = notification.Body == null ? LoginView.Tab.LoginStart : (LoginView.Tab)notification.Body;
			if (view != null) {
				view.currTab = currTab;
			}
			// Going back to the start tab unregisters the other mediators and reloads the start
			// level.
			if (currTab == LoginView.Tab.LoginStart) { 
			
				StartupCommand.Instance.UnRegisterAllOtherMediators ();
				SceneControl.Instance.LoadStartLevel();
			}
			OpenView ();
			break;
		case GameEvent.SHOWSELECT:
				// The new-card list from the body is handed to the select view after the panel
				// opens.
				currTab = LoginView.Tab.Select;
				view.currTab = currTab;
                view.xuanzheBG.alpha = 1;
			    view.textBG.alpha = 0;
				OpenView();
				view.loginselectView.showByIndex((List<FirstGetNewCardConfig>)notification.Body);
			break;
		case GameEvent.CLOSE_LOGIN:
			CloseView();
			break;
		case GameEvent.UPDATE_ROLE_INFO:
				
			// A Lv of 0 means no level has been recorded yet, so the first update only stores it.
			// Later updates report a level-up when the level changes.
			if(Lv==0){
				Lv=UIDataManager.Instance.role.RoleInfo.Level;
			}else{
				if(UIDataManager.Instance.role==null)
					return;
				if(Lv!=UIDataManager.Instance.role.RoleInfo.Level){
					StatisticsManager.Instance.LevelUpdate();
					Lv=UIDataManager.Instance.role.RoleInfo.Level;
				}
			}
				
				break;
		case "INITSEVERLIST":
			// Repeat notifications after a successful load are ignored.
			if(HasGetServeList) return;
			Log.Print("Plat_Id:"+StatisticsManager.Instance.Plat_Id);
			LoadSeverListXml();
			break;
		}
	}

	protected override void Init()
	{
		go = GameObject.Instantiate (GameStart.Instance.loginPrefab) as GameObject;

		UITool.AddChild (go, UITool.PanelType.Center);
		baseView = view = new LoginView(go);
		view.currTab = currTab;
		recordLast = false;
		playUIAnimation=false;
		base.Init();
		// The server may have been chosen before the view existed, so its name is copied in here.
		view.loginStartView.currServerName = _currServer == null ? string.Empty : _currServer.name;
	}

	private ServerVO AnalysisXmlNode(Dictionary<string, string> dicBody)
	{
		return new ServerVO(dicBody);
	}

	private void GetServerList(Dictionary<string, ServerVO> data)
	{
		serverConfig = data;
		serverList.Clear();
		foreach (ServerVO vo in serverConfig.Values) {
			serverList.Add(vo);
		}
	
		// The list is ordered by ServerVO.Sort; index 0 becomes the fallback choice.
		serverList.Sort(ServerVO.Sort);

		// The key is built from whatever userName holds when the list arrives. GetRoleInfoSuccess
		// writes the server id under this same key.
		cacheServerKey = "Server_" + userName;
		firstLogin = !PlayerPrefs.HasKey (cacheServerKey);
		if (firstLogin) {
			// With no saved choice, the first sorted server is used and no entry is marked as
			// current.
			currServer = serverList [0];
			if (view != null) {
				view.serverListView.SetData (null, serverList);
			}
		}
		else
		{
			string selectId = PlayerPrefs.GetString (cacheServerKey);
			// A saved id that is no longer in the list falls back to the first sorted server.
			currServer = serverConfig.ContainsKey (selectId) ? serverConfig [selectId] : serverList [0];
			if (view != null) {
				view.serverListView.SetData (currServer, serverList);
			}
		}
		HasGetServeList = true;

	}

	protected override void AddEvent()
	{
		view.accountLoginView.onClickBtn = OnAccountLoginBtnClicked;
		view.loginStartView.onClickBtn = OnLoginStartBtnClicked;
		view.serverListView.SetOnClickBtn(OnServerListBtnClicked);
		view.registerNameView.onClickBtn = OnRegisterNameBtnClicked;
	    view.activationCodeView.onClickBtn= OnActiveiCodeBtnClicked;
	}


	private void OnLoginStartBtnClicked(string btnName)
	{
		// Ignored while a login request is running.
		if (isLogining) return;
		switch (btnName) {
		case "Server":
			
			if(HasGetServeList)
				view.ShowTab(LoginView.Tab.ServerList);
			else
				UITool.ShowFloatMsg("加载服务器配置中...");
			break;

		case "GameEnter":
			if(!HasGetServeList){
				UITool.ShowFloatMsg("加载服务器配置中...");
				return ;
			}
			
			DataSource.hasSelectServer=true;
			if(GameStart.Instance.sdkControl!=null){

				// With an SDK present, the SDK login is shown until its callback has come back;
				// after that the stored user and platform ids log in directly.
				if(!DataSource.hasQUASALIALoginBack){
					GameStart.Instance.sdkControl.ShowQUASALIALogin();
				}else{

					UserLogin(StatisticsManager.Instance.UserId,StatisticsManager.Instance.Plat_Id);
				}
			}
			else
				view.ShowTab(LoginView.Tab.AccountLogin);

			break;
		}	
	}

	private void OnServerListBtnClicked(object info)
	{
		// currServer is set through the property, so address, statistics id and resource path
		// follow the pick.
		ServerVO selectServerVo = info as ServerVO;
		currServer = selectServerVo;
		
		view.ShowTab (LoginView.Tab.LoginStart);
	}


	private void OnAccountLoginBtnClicked(string btnName)
	{
		if (isLogining) return;
		switch (btnName) {
		case "Login":
			if (string.IsNullOrEmpty (view.accountLoginView.account.value)) {
				UITool.ShowFloatMsg ("请输入账号");
				return;
			} 

			UserLogin(view.accountLoginView.account.value,StatisticsManager.Instance.Plat_Id);
			
			break;
		case "Register":
			break;
		}
	}
	

	private void OnRegisterNameBtnClicked(string btnName)
	{
		
		if (isLogining) return;
		switch (btnName) {
		case "Login":
			
			if(string.IsNullOrEmpty(view.registerNameView.name.value)){
				UITool.ShowFloatMsg("请输入名称");
				return ;
			}
			// Names longer than 4 characters are refused before any request.
			if(view.registerNameView.name.value.Length>4){
				UITool.ShowFloatMsg("名字长度不能超过4");
				return;
			}
			isLogining=true;
			// Sex is sent as "1" for true and "0" for false; on success the name is stored locally
			// and the game is entered.
			Cmds1.MakeNick (view.registerNameView.name.value,sex?"1":"0",(nick) => {
			UIDataManager.Instance.role.Nick = nick;
			UIDataManager.Instance.role.Sex=sex;

				isLogining = false;
			UIDataManager.Instance.role.Nick = nick;
			    StatisticsManager.Instance.AddUser();
				GameEnter ();
			},(error)=>{isLogining=false;});
			break;
		case "RandomName":
			break;
		case "Man":

			sex=true;
			break;
		case "Female":

			sex=false;
			break;
		}
	}
    private void OnActiveiCodeBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "ActivationCodBtn":
                // An empty code is refused without sending a request.
                if (view.activationCodeView.inputLab.text==string.Empty)
                {
                    UITool.ShowFloatMsg("请输入激活码");
                    return;
                }
                UserCode userCode=new UserCode();
                userCode.UserId = UIDataManager.Instance.user._id;
                userCode.Code = view.activationCodeView.inputLab.text;
                isLogining = true;
                // After the code is accepted, the flow goes on as a normal login through
                // CheckRoleInfo.
                Cmds1.UseLoginActivationCode(userCode, (bool callback) =>
                {
                    CheckRoleInfo();
                   StatisticsManager.Instance.LogActive();
                });
                break;
        }

    }
	/// <summary>
	/// Asks the server whether the game is open. The reply has its quotes stripped and is split on
	/// commas: a first field of true goes on to login, otherwise the second field is shown. A
	/// non-boolean first field makes bool.Parse throw.
	/// </summary>
	private IEnumerator CheckServer()
	{
		Log.Fenmetro("serverlist:"+Global.ServerSource);
		WWW www = new WWW(Global.ServerSource + "/api/user/IsGameStart");
		
		yield return www;
		
		isLogining = false;
		if (www.error != null) { UITool.ShowFloatMsg("请求失败"); }
		else { 
			string text = www.text.Replace("\"",string.Empty);
			Log.Fenmetro("CheckServer:"+text);
			string[] strArr = text.Split (',');
			bool state = bool.Parse(strArr[0]);
			if (state) {
				if(GameStart.Instance.sdkControl!=null)
					GameStart.Instance.sdkControl.ShowQUASALIALogin();
				else
					view.ShowTab(LoginView.Tab.AccountLogin);
			}else {
				UITool.ShowFloatMsg(strArr[1]);
			}
		}
	}



	public void UserLogin(string userName,int num)
	{

		// The user name is stored before the in-progress check, so a blocked call still changes
		// it.
		DataSource.LoginOut = false;
this.userName = userName;
		if (isLogining) return;

		// A device login is only sent when no user is held yet; otherwise the stored user goes
		// straight to the activation check.
		if (UIDataManager.Instance.user == null) {
			isLogining = true;
			Cmds1.LoginByDevice(userName,num, LoginSuccess, error => {
					UITool.ShowMsgBox(error);
					isLogining = false;
				});
		} else {

			// Activation is only demanded when the game requires it and the user has not
			// activated.
			if(UIDataManager.Instance.user.IsActivation||!GameStart.Instance.needActive)
            {
				CheckRoleInfo ();
			}else
            {
                     isLogining = false;
                     view.ShowTab(LoginView.Tab.ActiveCode);

            }
		}
	}

	private void LoginSuccess(User user)
	{
		Log.Fenritia("返回登陆成功","");
		UIDataManager.Instance.user = user;

        if (user.IsActivation || !GameStart.Instance.needActive)
        {
            isLogining = false;
            CheckRoleInfo ();
		}else
        {
                isLogining=false;
                view.ShowTab(LoginView.Tab.ActiveCode);

        }

	}

    private void CheckRoleInfo()
    {
		// Stops the chain if the player logged out while requests were in flight.
		if (DataSource.LoginOut)
						return;
        // A role already held skips the request and goes straight to the success step.
        if (UIDataManager.Instance.role==null)

        {

            isLogining = true;
            Cmds1.GetRoleInfo(UIDataManager.Instance.user._id, GetRoleInfoSuccess
                , error =>
                {
                    isLogining = false;
                }
                   );

        }else
        {
            GetRoleInfoSuccess(UIDataManager.Instance.role);
        }
    }

	private void GetRoleInfoSuccess(Role role)
	{
		if (DataSource.LoginOut)
						return;
		// Saves the server and account so the next server-list load preselects this server.
		PlayerPrefs.SetString(cacheServerKey, currServer.id);
		PlayerPrefs.SetString("Account", userName);

		UIDataManager.Instance.role = role;
		
		StatisticsManager.Instance.PlayerLogin();
		Log.Fenmetro(string.Format("GetRoleInfo: Role id= {0}, Name={1} TutorialStep={2}", role._id,role.Nick,role.RoleInfo.TutorialStep));

        // A local guide step past HAVEPETGO turns the new-player guide off.
        if (UIDataManager.Instance.localGuideStep > (int)GuideStep.HAVEPETGO)
        { DataSource.newguide = false; }
        
		TalkingDataFunc.InitAccount (role._id, role.RoleInfo.Level, currServer.name);

		if(GameStart.Instance.sdkControl!=null)
		{
			// A missing server is sent as empty strings.
			string serverName = currServer != null ? currServer.name : string.Empty;
			string id = currServer!=null? currServer.id:string.Empty;
			GameStart.Instance.sdkControl.QUASALIASendMsg (serverName, role._id, role.Nick, role.RoleInfo.Level,id);
		}

		// A role still carrying the default nick must pick a name first; RegisterName later calls
		// GameEnter itself.
		if (role.Nick == "未命名")
        {
			isLogining = false;
            view.ShowTab(LoginView.Tab.RegisterName);
            UIDataManager.Instance.newUser = true;
        }
        else
        {
			GameEnter ();
        }
	}

	private void GameEnter()
	{
		// Game data is read at most once; the read runs as a coroutine alongside the steps below.
		if (!DataReader.hasRead) {
			SceneControl.Instance.StartCoroutine (DataReader.ReadDataByVersion ());
		}
		isLogining = false; 
		int step = UIDataManager.Instance.role.RoleInfo.TutorialStep;

		// A step of 0 or less plays the scripted opening fight. Steps below FIRSTGETLIST go to the
		// starter card selection. Any later step enters the main game.
		if (step <= 0) {
			GameManager.GAMEMODE = GameManager.GameMODE.SHOWGAME;

			SceneControl.Instance.LoadFightLevel(SetShowGame.Chapter,SetShowGame.Stage,null);
		} else if (step < (int)TutorialStep.FIRSTGETLIST) {
			Cmds1.GetFirstGetNewCardList ((list) => {
				Facade.Instance.SendNotification(GameEvent.SHOWSELECT, list);
			});
		} else {
			SceneControl.Instance.GameStartEnter ();
		}
	}
}
