/*
 * Drives the arena challenge screen: a mediator reacts to open, close, role-update and refresh
 * notifications, and the views it builds show the player's rank, remaining attempts, defence
 * cards, up to five rivals and a list of recent battle records. Opening the screen checks the
 * arena unlock level, builds ChallengeView on first use and loads the rival list through Cmds1,
 * keeping it in PvPRivalDic for later opens. Rival items call back into the mediator's static
 * Instance to start a battle, which stores the rival and its formation in shared globals before
 * sending OPEN_EMBATTLE. Record items reach the static ChallengeView.recordView in the same way.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Mediator for the challenge screen; its constructor publishes itself as Instance, which rival
/// items rely on when their challenge button is pressed.
/// </summary>
public class ChallengeMediator : BaseMediator
{
	/// <summary> 模块名字 </summary>
	public const string MEDIATOR_NAME = "ChallengeMediator";

	/// <summary> 单例 </summary>
	public static ChallengeMediator Instance;

	/// <summary> 主视图 </summary>
	public ChallengeView view;

	/// <summary>
	/// Set to true by Init just before InitMainView runs, and cleared again at the end of
	/// InitMainView.
	/// </summary>
	private bool isInit = false;

	/// <summary>
	/// 上次请求时间
	/// </summary>
	public DateTime dataServerTime;

	/// <summary>
	/// the pvp rival dic.
	/// </summary>
	public Dictionary<int, JjcRole> PvPRivalDic = null;

	/// <summary>
	/// Backing field for the static refresh property; while it is true, the next InitMainView
	/// reloads rivals even when PvPRivalDic is already filled.
	/// </summary>
	private static bool _refresh = false;

	public ChallengeMediator() : base(MEDIATOR_NAME)
	{
		Instance = this;
		_uiLayer = UIManager.Layer.First;
	}

	// 返回感兴趣的通知列表 
	public override IList<string> ListNotificationInterests()
	{
		return new List<string>()
            {
                UiNotifyConst.OPEN_CHALLENGE,
                UiNotifyConst.CLOSE_CHALLENGE,
                UiNotifyConst.UPDATE_ROLE_INFO,
                UiNotifyConst.REFRESH_CHALLENGE,
            };
	}

	// 收到通知，进行相应的处理
	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{

			case UiNotifyConst.OPEN_CHALLENGE:
                {
                    // A missing Jjc entry in LimitDic counts as -1, so the screen stays closed and
                    // the unlock description is shown instead.
                    int level = UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Jjc)?UIDataManager.Instance.role.LimitDic[LimitIdEum.Jjc]:-1;
                    if (level > 0)
                    {
                        // Level 1 sends SetLimitOpen before the screen opens; any level above 1
                        // opens it without that request.
                        if (level == 1)
                        {
                            //发送查看请求。
                            Cmds1.SetLimitOpen(LimitIdEum.Jjc);
                        }
                        //界面的功能。（开了二级界面界面 -> PvP挑战）
                        OpenView();
                        // The rank and attempt count are passed as strings, because the view turns
                        // the rank into digit sprites one character at a time.
                        view.SetMainViewInfo(UIDataManager.Instance.role.jjcRank.ToString(), UIDataManager.Instance.role.RoleInfo.LeftJJCNum.ToString());
                        //界面消除叹号。
                        if (MainSceneManager.Instance != null)
                        {
                            // Only the first entry of newGuideList is hidden here.
                            MainSceneManager.Instance.newGuideList[0].SetActive(false);
                        }
                    }
                    else
                    {
                        UITool.ShowMsgBox(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.Jjc).Discribe + "\nTips:完成任务能获得大量经验");
                    }
                    break;
                }

			case UiNotifyConst.CLOSE_CHALLENGE:
				CloseView();
				break;

			// The view is null until the screen has been opened once, so earlier role updates are
			// ignored here.
			case UiNotifyConst.UPDATE_ROLE_INFO:
				if (view != null)
				{
					view.SetMyChallengeTimeUiLabel(UIDataManager.Instance.role.RoleInfo.LeftJJCNum.ToString());
				}
				break;
			case UiNotifyConst.REFRESH_CHALLENGE:
				{
					GetPvPRivalList();
					break;
				}

		}
	}

	/// <summary>
	/// Finds the panel, creates the view and assigns it to both baseView and view before base.Init,
	/// then loads or shows the rivals.
	/// </summary>
	protected override void Init()
	{
		go = UITool.FindUIGameObject("Challenge", UITool.PanelType.Center);
		baseView = view = new ChallengeView(go);
		base.Init();
		isInit = true;
		InitMainView();
	}

	protected override void AddEvent()
	{
		view.onClickBtn = OnClickBtn;
	}

	/// <summary>
	/// Receives the name of the clicked GameObject from ChallengeView.OnBtnClicked; only the name
	/// "Btn_Close" has an effect.
	/// </summary>
	private void OnClickBtn(string btnName)
	{
		switch (btnName)
		{
			case "Btn_Close":
				Close();
				break;
		}

	}

	/*
	 * 初始化视图
	 */
	private void InitMainView()
	{

		// The first branch runs when no rivals are loaded yet or a refresh was requested, and
		// clears the flag so one request is enough.
		if (PvPRivalDic == null || refresh == true)
		{
			GetPvPRivalList();
			refresh = false;
		}
		else if (PvPRivalDic != null && isInit == true)
		{
			view.SetChallengeRoles(PvPRivalDic);
		}
		else {
			// Server-adjusted current time: the local ticks that have passed since localTicks are
			// added to serverTicks. For example, with localTicks at 1,000 and serverTicks at
			// 5,000, a current UtcNow of 1,600 gives 5,600.
			DateTime date = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
			TimeSpan timeSpan = date - dataServerTime;
			// A new request is sent only when the stored list is at least 30 minutes old and
			// BattleMediator has not already marked a request; that flag is then set so the
			// request is not sent again.
			if (timeSpan.TotalMinutes >= 30 && !BattleMediator.Instance.hasRespvpList)
			{
				BattleMediator.Instance.hasRespvpList = true;
				Debug.Log("开始请求对手列表........");
				GetPvPRivalList();
			}
		}
		isInit = false;
	}

	public static bool refresh
	{
		get
		{
			return _refresh;
		}
		set
		{
			_refresh = value;
		}
	}


	/// <summary>
	/// Shows the loading mask, requests the rivals, then in the callback stores them, fills the
	/// five items, stamps dataServerTime with serverTicks and hides the mask. No error callback is
	/// passed.
	/// </summary>
	private void GetPvPRivalList()
	{
		UITool.ShowLoading(true, true);
		Cmds1.GetPvPRivalList(data =>
			{
				PvPRivalDic = data;
				view.SetChallengeRoles(PvPRivalDic);
				dataServerTime = new DateTime(UIDataManager.Instance.serverTicks);

				UITool.ShowLoading(false, true);
			}, null
		);
	}

	/// <summary>
	/// 挑战按钮的截获点
	/// </summary>
	/// <param name="role"></param>
	public void ChallengeBtn(JjcRole role)
	{
		//视图没有被加载进来。
		if (role == null)
		{
			return;
		}
		//加入检测，挑战数不足提示。
		if (UIDataManager.Instance.role.RoleInfo.LeftJJCNum < 1)
		{
			UITool.ShowMsgBox("剩余挑战次数为0");
			Debug.Log("-------------------- 剩余挑战次数为0 ! --------------------- xyz ");
			return;
		}

		SceneControl.Instance.battleType = SceneControl.BattleType.Challenge;

		GameManager.GAMEMODE = GameManager.GameMODE.PVP;

		//现在对手保存的是整个角色对象。
		Global.ChallengeRole = role;

		// The rival's DefaultZhen is written to both DataSource and Global, so the embattle screen
		// opened next can read it from either.
		DataSource.JjcCurrentEnemyZhen = role.DefaultZhen;
		Global.ChallengeRoleZhenConfig = role.DefaultZhen;


		SceneControl.Instance.battleType = SceneControl.BattleType.Challenge;

		//进入战斗界面。
		SendNotification(UiNotifyConst.OPEN_EMBATTLE);
	}
}

/// <summary>
/// Panel for the challenge screen; builds its widgets in InitStatic, wires the buttons in AddEvent
/// and exposes setters that the mediator calls with role data.
/// </summary>
public class ChallengeView : BasePanel
{
	/// <summary> 关闭按钮 </summary>
	private GameObject closeBtn;

	/// <summary>
	/// Set by ChallengeMediator.AddEvent; receives the name of the clicked close button.
	/// </summary>
	public StringDelegate onClickBtn;

	/// <summary> 竞技场按钮队列 </summary>
	public List<UIButton> ArenaBtns = new List<UIButton>();


	//*************************************主视图******

	/// <summary>
	/// 主视图的main。
	/// </summary>
	public GameObject MainViewGO;

	//我的排名。
	public UILabel MyRankingUiLabel;

	//我的排名数字。
	private List<UISprite> numbers;

	//剩余挑战次数。
	public UILabel MyChallengeTimeUiLabel;

	//我的战斗力。
	public UILabel MyFightUiLabel;

	//排行对手生存拉起。
	public List<ChallengeRoleItem> ChallengeRoles = new List<ChallengeRoleItem>();

	//规则。
	public GameObject RuleGO;

	//信息
	public UILabel RuleUiLabel;

	public GameObject RuleCloseBtn;

	/// <summary>
	/// Static so that RecorItemView can reach the record list without holding a reference to the
	/// panel.
	/// </summary>
	public static RecordView recordView;
	private DefendCardItemView defendView;

	/// <summary> 消息提示星星 </summary>
	private UISprite recordTips;

	/// <summary>
	/// Shop entry for buying extra attempts; its price, effect and id are used in the confirm text
	/// and the purchase request.
	/// </summary>
	private ShopConfig bagGridProp;
	public ChallengeView(GameObject go) : base(go)
	{
		bagGridProp = DataReader.GetShopConfig(BuyShopItemType.BuyJJCNum.ToString());
	}


	protected override void InitStatic()
	{
		//*********************
		MainViewGO = mTrans.Find("Center/MainView").gameObject;
		closeBtn = mTrans.Find("Btn_Close").gameObject;

		// The order in which buttons are added to ArenaBtns sets their indexes 0 to 5, and
		// AddEvent binds handlers by those indexes, so both lists must change together.
		UIButton uiButton = MainViewGO.transform.Find("MyRoleInfo/Btns/Button_Rule").gameObject.GetComponent<UIButton>();
		ArenaBtns.Add(uiButton);
		uiButton = MainViewGO.transform.Find("MyRoleInfo/Btns/Button_Ranking").gameObject.GetComponent<UIButton>();
		ArenaBtns.Add(uiButton);
		uiButton = MainViewGO.transform.Find("MyRoleInfo/Btns/Button_Record").gameObject.GetComponent<UIButton>();
		recordTips = MainViewGO.transform.Find("MyRoleInfo/Btns/Button_Record/Tips").gameObject.GetComponent<UISprite>();
		ArenaBtns.Add(uiButton);
		uiButton = MainViewGO.transform.Find("Defend/Button_SetCards").gameObject.GetComponent<UIButton>();
		ArenaBtns.Add(uiButton);
		uiButton = MainViewGO.transform.Find("MyRoleInfo/Btns/Button_buychance").gameObject.GetComponent<UIButton>();
		ArenaBtns.Add(uiButton);
		uiButton = MainViewGO.transform.Find("MyRoleInfo/Btns/Button_refresh").gameObject.GetComponent<UIButton>();
		ArenaBtns.Add(uiButton);
		MyRankingUiLabel = MainViewGO.transform.Find("MyRoleInfo/Ranking/Label_Ranking").gameObject.GetComponent<UILabel>();

		numbers = new List<UISprite>();
		// Six digit sprites, Sprite0 to Sprite5, are cached for the rank display.
		for (int i = 0; i < 6; i++)
		{
			numbers.Add(MainViewGO.transform.Find("MyRoleInfo/Ranking/Numbers/Sprite" + i).GetComponent<UISprite>());
		}

		MyChallengeTimeUiLabel = MainViewGO.transform.Find("MyRoleInfo/Chance/Label_Time").gameObject.GetComponent<UILabel>();

		MyFightUiLabel = MainViewGO.transform.Find("MyRoleInfo/Fight/Label_Ranking").gameObject.GetComponent<UILabel>();

		//*********************
		RuleGO = mTrans.Find("Center/Rule").gameObject;

		RuleUiLabel = mTrans.Find("Center/Rule/Panel/Label").gameObject.GetComponent<UILabel>();
		RuleCloseBtn = mTrans.Find("Center/Rule/Btn_Close").gameObject;

		//最近战报。
		recordView = new RecordView(mTrans.Find("Center/Record").gameObject);

		// The scene holds one rival template; it becomes item 0 and is cloned four times below.
		GameObject onceRole = MainViewGO.transform.Find("Challenge/Role").gameObject;
		Vector3 position = onceRole.transform.localPosition;
		ChallengeRoleItem roleItem = new ChallengeRoleItem(onceRole);
		ChallengeRoles.Add(roleItem);

		for (int i = 1; i < 5; i++)
		{
			GameObject newRole = UnityEngine.Object.Instantiate(onceRole) as GameObject;
			UITool.AddChild(newRole, onceRole.transform.parent.gameObject);
			// Each clone is placed 170 units further right than the template, so item 4 ends up
			// 680 units to its right.
			newRole.transform.localPosition = position + new Vector3(170 * i, 0, 0);
			roleItem = new ChallengeRoleItem(newRole);
			ChallengeRoles.Add(roleItem);
		}

		defendView = new DefendCardItemView(MainViewGO.transform.Find("Defend").gameObject);
	}

	protected override void AddEvent()
	{
		MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;

		MouseClickEvent.Get(RuleCloseBtn).onClick = ClickRuleClose;

		EventDelegate.Add(ArenaBtns[0].onClick, ClickRuleBtn);
		EventDelegate.Add(ArenaBtns[1].onClick, ClickRankingBtn);
		EventDelegate.Add(ArenaBtns[2].onClick, ClickRecordBtn);
		EventDelegate.Add(ArenaBtns[3].onClick, ClickSetCardsBtn);
		// 购买挑战次数
		EventDelegate.Add(ArenaBtns[4].onClick, buyChanceBtn);

		EventDelegate.Add(ArenaBtns[5].onClick, refreshChangeler);
	}

	private void OnBtnClicked(GameObject source)
	{
		// Forwards the clicked GameObject's name, which the mediator matches against "Btn_Close".
		if (onClickBtn != null)
			onClickBtn(source.name);
	}
	private void refreshChangeler()
	{
		// Sends REFRESH_CHALLENGE, which the mediator handles by requesting the rival list again.
		SendNotification(UiNotifyConst.REFRESH_CHALLENGE);
	}

	/// <summary>
	/// 購買作戰
	/// </summary>
	private void buyChanceBtn()
	{
		// BuyShopItem is called before the confirm box is shown; the purchase itself is only sent
		// from RefreshData once the player confirms.
		UIDataManager.Instance.BuyShopItem(BuyShopItemType.BuyJJCNum);
		MsgBox.Instance.Show(EnterRefrashBtn, string.Empty
			, "确定花费 [ff0000]" + bagGridProp.currPrice + "[-]元宝购买 [00ff00]"
			+ bagGridProp.effectValue + "[-]个" + bagGridProp.effect + "？");
	}


	/// <summary>
	/// 购买次数
	/// </summary>
	/// <param name="isClick"></param>
	private void EnterRefrashBtn(bool isClick)
	{
		// The message box passes false when the player declines, and in that case nothing is sent.
		if (isClick)
		{
			RefreshData();
		}
	}

	private void RefreshData()
	{
		BuyTimesRecord record = UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.BuyJJCNum];
		// When the purchase count for today is used up, the loading mask is hidden and nothing is
		// sent; the gold check below runs only after this one passes.
		if (UITool.CheckFrequencyLack(record.CurrentTime, record.MaxTime, "亲，购买次数不足，提高VIP等级，可获得更多购买次数！"))
		{
			UITool.ShowLoading(false, true);
			return;
		}
		if (UITool.CheckGoldLack(bagGridProp.currPrice, "额，元宝有点不足，要不小充来一发？"))
			return;

		BuyData buyData = new BuyData()
		{
			BuyShopItemType = bagGridProp._id,
		};

		// On success the returned rewards are added through AddRewardData before the success
		// message is shown.
		Cmds1.BuyShopItem(buyData, param =>
		{
			UIDataManager.Instance.AddRewardData(param);
			UITool.ShowLoading(false, true);
			UITool.ShowFloatMsg("购买成功");
		}, null);
	}

	#region 点击事件。=============================================

	//挑战规则按钮。
	private void ClickRuleBtn()
	{
		AudioTool.PlaySound("Ui_button.mp3");

		ShowRuleGO();
	}

	//查看排行按钮。
	private void ClickRankingBtn()
	{
		AudioTool.PlaySound("Ui_button.mp3");
		SendNotification(UiNotifyConst.OPEN_ArenaRank);
	}

	//最近战报按钮。
	private void ClickRecordBtn()
	{
		AudioTool.PlaySound("Ui_button.mp3");

		ShowRecordGO();
	}

	//设置防守卡组按钮。
	private void ClickSetCardsBtn()
	{
		AudioTool.PlaySound("Ui_button.mp3");
		// The defence flag is set before OPEN_EMBATTLE is sent, so the embattle screen is opened
		// in defence mode instead of for a challenge.
		UiEmbattle.IsDefence = true;
		SceneControl.Instance.battleType = SceneControl.BattleType.Challenge;
		SendNotification(UiNotifyConst.OPEN_EMBATTLE);
	}

	#endregion =============================

	private void SetMyRankingUiLabel(string ranking)
	{
		MyRankingUiLabel.text = ranking;
		// All six digits are hidden first, so a shorter rank leaves no stale digits from a longer
		// one.
		foreach (UISprite num in numbers)
		{
			num.alpha = 0;
		}
		// Character i of the rank becomes the sprite name at index i. For example, "305" shows
		// Sprite0 to Sprite2 as "3", "0" and "5". The rank can therefore use at most the six
		// sprites cached in InitStatic.
		for (int i = 0, len = ranking.Length; i < len; i++)
		{
			var value = ranking.Substring(i, 1);

			numbers[i].alpha = 1;
			numbers[i].spriteName = value;
		}
	}


	public void SetMyChallengeTimeUiLabel(string time)
	{
		// A count of "0" gets a different color tag from every other count; the total is always
		// shown as 5.
		string str = time == "0" ? "[ff0000]" : "[32CD32]";

		MyChallengeTimeUiLabel.text = str + time + "[-] / 5";
	}

	private void SetMyFightUiLabel(string value)
	{
		MyFightUiLabel.text = value;
	}

	public void SetMainViewInfo(string ranking, string challengeTime)
	{
		SetMyRankingUiLabel(ranking);
		SetMyChallengeTimeUiLabel(challengeTime);
		SetDefendCards();
	}

	/// <summary>
	/// Reads the player's arena formation, draws it and then shows the sum of fighting power that
	/// the defence view computed.
	/// </summary>
	public void SetDefendCards()
	{
		List<HeroConfig> heroCofigs = UIDataManager.Instance.GetArenaZhen();
		defendView.SetDefendCards(heroCofigs);
		SetMyFightUiLabel(defendView.fight + "");
	}

	/*
	 * 按照排名。
	 */
	public void SetChallengeRoles(Dictionary<int, JjcRole> list)
	{
		// Null entries are skipped, and the remaining rivals are sorted by ascending jjcRank, so
		// the best-ranked rival fills the first item.
		List<JjcRole> l = new List<JjcRole>();
		foreach (var item in list.Values)
		{
			if (item == null)
			{
				continue;
			}
			l.Add(item);
		}


		l = l.OrderBy<JjcRole, int>(role => role.jjcRank).ToList<JjcRole>();


		// Item k gets the k-th sorted rival. The list must hold at most five rivals, one for each
		// item, and items past its count keep what they showed before.
		for (int j = l.Count, k = 0; k < j; k++)
		{
			ChallengeRoles[k].ResetItemVO(l[k]);
		}
	}

	public void ShowRuleGO()
	{
		if (!NGUITools.GetActive(RuleGO))
		{
			NGUITools.SetActive(RuleGO, true);
		}
		SetRuleUiLabel();
	}
	public void CloseRuleGO()
	{
		if (NGUITools.GetActive(RuleGO))
		{
			NGUITools.SetActive(RuleGO, false);
		}
	}
	/// <summary>
	/// With no argument the label keeps its existing text; only a non-empty string replaces it.
	/// </summary>
	private void SetRuleUiLabel(string content = null)
	{
		if (!string.IsNullOrEmpty(content))
		{
			RuleUiLabel.text = content;
		}
	}

	private void ClickRuleClose(GameObject source)
	{
		CloseRuleGO();
	}
	//最近战报。
	public void ShowRecordGO()
	{
		// Opening the record list while it is already active does nothing, so no second fetch is
		// sent.
		if (NGUITools.GetActive(recordView.RecordGO))
		{
			return;
		}
		recordView.Show();
	}

	public override void Show(bool isShow = true)
	{
		base.Show(isShow);

		if (isShow)
		{
			SetDefendCards();
		}

		// The record-button star is shown only when the Challenge module has a news flag set to
		// true; a missing key or a false flag hides it.
		if (MainSceneManager.HasNews.ContainsKey((int)ModuleEum.Challenge)) {
			setRecordTips = MainSceneManager.HasNews[(int)ModuleEum.Challenge] ? 1 : 0;
		}
		else {
			setRecordTips = 0;
		}

	}

	/// <summary>
	/// Write-only; the value is used as the star's alpha, where 1 shows it and 0 hides it.
	/// </summary>
	public int setRecordTips { set { recordTips.alpha = value; } }
}

/// <summary>
/// One rival slot: name, rank and fight labels, a head-card icon and a challenge button, all filled
/// from the JjcRole given to it.
/// </summary>
public class ChallengeRoleItem : BaseItem
{
	public JjcRole role;
	//
	public List<HeroConfig> teamConfigs;

	//label控件
	public List<UILabel> Labels;

	public UIButton ChallegenBtn;
	private CardGridItem cardGrid;

	public ChallengeRoleItem(GameObject go) : base(go, null)
	{
		teamConfigs = new List<HeroConfig>();
	}

	protected override void InitStatic()
	{
		Labels = new List<UILabel>();

		// Labels are indexed 0 for name, 1 for rank and 2 for fighting power, and Update and
		// SetChallengeRoleInfo write to them by those indexes.
		Labels.Add(mTrans.Find("Label_Name").gameObject.GetComponent<UILabel>());
		Labels[0].text = string.Empty;

		Labels.Add(mTrans.Find("Label_Ranking").gameObject.GetComponent<UILabel>());
		Labels[1].text = string.Empty;
		Labels.Add(mTrans.Find("Label_fight").gameObject.GetComponent<UILabel>());
		Labels[2].text = string.Empty;


		ChallegenBtn = mTrans.Find("Button_Challenge").gameObject.GetComponent<UIButton>();

		cardGrid = new CardGridItem(mTrans.Find("Icon").gameObject);
	}

	protected override void AddEvent()
	{
		EventDelegate.Add(ChallegenBtn.onClick, ClickChallengeBtn);

		MouseClickEvent.Get(cardGrid.cachedGO).onClick = ClickIcon;
	}

	private void ClickIcon(GameObject go) {
		// Tapping the head card opens the shared detail view for this slot's rival.
		RoleDetailView.Instance.Show(role);
	}

	private void ClickChallengeBtn()
	{
		AudioTool.PlaySound("Ui_button.mp3");

		ChallengeMediator.Instance.ChallengeBtn(role);
	}

	protected override void UpdateItemVO(object itemVO)
	{
		// Anything that is not a JjcRole leaves role null, and Update then clears the slot.
		role = itemVO as JjcRole;
		base.UpdateItemVO(itemVO);
	}

	public override void Update()
	{
		if (role != null)
		{
            // The head card is expanded with the rival's talent level so that the icon matches
            // that rival.
            HeroConfig heroConfig = role.headCard.GetHeroConfigFromSimple(false, role.TalentLevel);
			cardGrid.ResetItemVO(heroConfig);
			SetChallengeRoleInfo(role.Nick, role.jjcRank.ToString());
			Labels[2].text = "战斗力:" + role.Fighting.ToString();
		}
		else
		{
			cardGrid.ResetItemVO(null);
			SetChallengeRoleInfo(string.Empty, string.Empty);
		}
	}

	public void SetChallengeRoleInfo(string roleName, string roleRanking)
	{
		Labels[0].text = roleName;
		Labels[1].text = "排名: " + roleRanking;
	}



}


/// <summary>
/// Row of up to five defence cards; it hides empty slots and adds up the fighting power of the
/// cards shown.
/// </summary>
public class DefendCardItemView : BaseView
{
	private const int MaxDefendNum = 5;
	// 战斗力
	public double fight = 0;
	public int currDefendNum;
	// 防守卡组
	private List<CardGridItem> defendCards = new List<CardGridItem>();

	private UILabel fightLab;
	private UIGrid uiGrid;

	private bool autoNew;

	/// <summary>
	/// Builds exactly MaxDefendNum slots, all hidden. With autoNew the template is cloned as Icon1
	/// to Icon4, 125 units apart; without it those objects must already exist under Cards.
	/// </summary>
	public DefendCardItemView(GameObject go, bool autoNew = true) : base(go)
	{
		this.uiGrid = mTrans.Find("Cards").GetComponent<UIGrid>();
		this.defendCards = new List<CardGridItem> ();
		GameObject icon = mTrans.Find ("Cards/Icon").gameObject;
		Vector3 position = icon.transform.localPosition;
		CardGridItem card = new CardGridItem(icon);
		card.Show (false);
		defendCards.Add (card);
		for (int i = 1; i < MaxDefendNum; i++) {
			GameObject tmp;
			if (autoNew) {
				tmp = UnityEngine.Object.Instantiate (icon) as GameObject;
				tmp.name = "Icon" + i;
				UITool.AddChild (tmp, icon.transform.parent.gameObject);
				tmp.transform.localPosition = position + new Vector3 (125 * i, 0, 0);
			} else {
				tmp = mTrans.Find ("Cards/Icon"+i).gameObject;
			}
			card = new CardGridItem (tmp);
			card.Show (false);
			defendCards.Add (card);
		}
		// The grid is repositioned only when clones were added here.
		if (uiGrid != null && autoNew)
			uiGrid.Reposition ();
	}


	protected override void InitStatic()
	{
		Transform fightTran = mTrans.Find("FightLabel");
		// FightLabel is optional; without it the fighting power is computed but not written
		// anywhere.
		if (fightTran != null)
		{
			this.fightLab = fightTran.GetComponent<UILabel>();
		}
	}

	/// <summary>
	/// 设置防守的6只武将。
	/// </summary>
	/// <param name="role">Role.</param>
	public void SetDefendCards(FiefWaveConfig role,List<HeroSimpleConfig> Bag,int TalentLevel,bool isMine = false)
	{
		//检查卡牌配置。
		List<HeroConfig> heroConfigs = new List<HeroConfig>();

		HeroConfig card = null;

		if (role != null && role.Heros != null)
		{
			string cardId;

			// Each hero id is looked up in the player's bag when isMine is true, otherwise in the
			// given bag and expanded with TalentLevel. Ids that are not found are dropped, so the
			// cards after them move one slot to the left.
			foreach (var item in role.Heros.Values)
			{
				cardId = item;
				card = null;
				if (isMine)
				{
					card = UIDataManager.Instance.Bag.Find(
							   a => a._id == cardId
						   );
				}
				else if (Bag != null)
				{
					HeroSimpleConfig simple = Bag.Find(a => a._id == cardId);
					if (simple != null)
						card = simple.GetHeroConfigFromSimple (false,TalentLevel);
				}
                if (card != null)
                    heroConfigs.Add(card);
            }
		}
		SetDefendCards(heroConfigs);
	}

	public void SetDefendCards(List<HeroConfig> heroConfigs)
	{
		fight = 0;

		// A null list counts as zero cards, so every slot is hidden and fight stays 0.
		currDefendNum = heroConfigs != null ? heroConfigs.Count : 0;
		bool ShowCard;
		CardGridItem card;
		HeroConfig cardConfig;
		for (int i = 0, count = MaxDefendNum; i < count; ++i)
		{
			// Only the first five configs are shown. For example, with three configs slots 0 to 2
			// are filled and slots 3 and 4 are hidden. A null entry also hides its slot and adds
			// nothing to fight.
			ShowCard = i < currDefendNum;
			card = defendCards[i];
			cardConfig = ShowCard ? heroConfigs[i] : null;

			if (cardConfig != null)
			{
				// fight is reset at the start, so after each call it holds only the sum for the
				// cards shown.
				fight += cardConfig.HeroFightNum();
				cardConfig.sortType = HeroCardSortType.Level;
				card.ResetItemVO(cardConfig);
				card.Show(true);
			}
			else
			{
				card.Show(false);
			}
		}

		if (fightLab != null)
		{
			fightLab.text = "战斗力：[aaff00]" + fight + "[-]";
		}
	}
}

/// <summary>
/// Recent battle records, laid out in a ClipView with one row per line; the list is fetched through
/// Cmds1.Revenge when the view is shown.
/// </summary>
public class RecordView : BaseView
{
	/// <summary>
	/// 记录关闭按钮。
	/// </summary>
	public UIButton RecordCloseBtn;

	public UIGrid RecordUiGrid;

	public GameObject RecordGO;
	//复仇队列。
	private List<RecorItemView> items;
	private ClipView clipView;
	/// <summary>
	/// True until the first fetch; it is distinct from any Init method of the base classes.
	/// </summary>
	private bool Init = true;

	public RecordView(GameObject go) : base(go) { }

	protected override void InitStatic()
	{
		items = new List<RecorItemView>();
		RecordGO = mGO;

		RecordCloseBtn = mTrans.Find("Button_Close").gameObject.GetComponent<UIButton>();

		clipView = new ClipView(mTrans.Find("ClipView").gameObject);
		clipView.createItem = CreateItem;
		// Rows are 130 units apart vertically and MaxPerLine is 1, which gives a single column.
		clipView.Padding = new Vector2(0, 130);
		clipView.MaxPerLine = 1;
	}

	BaseItem CreateItem(GameObject itemGO, object itemVO)
	{
		// Each row is created with toggleValue false.
		return new RecorItemView(itemGO, itemVO) { toggleValue = false };
	}

	protected override void AddEvent()
	{
		EventDelegate.Add(RecordCloseBtn.onClick, ClickRecordClose);
	}

	public override void Show(bool isShow = true)
	{
		base.Show(isShow);
		if (isShow)
		{
			// The first Show always fetches the records. Later shows fetch only while the
			// Challenge news flag is true.
			if (Init || (MainSceneManager.HasNews.ContainsKey((int)ModuleEum.Challenge) && MainSceneManager.HasNews[(int)ModuleEum.Challenge]))
			{
				Init = false;
				UITool.ShowLoading(true, true);
				// The loading mask is hidden in the callback, and the whole list is replaced with
				// the response.
				Cmds1.Revenge((list) =>
				{
					UITool.ShowLoading(false, true);
					clipView.ResetAllItem(list);
				}, null);
			}
		}
	}

	/*
	 * 隐藏界面视图e 
	 */
	public void CloseRecordGO()
	{
		Show(false);
	}

	/// <summary>
	/// 记录关闭按钮。
	/// </summary>
	private void ClickRecordClose()
	{
		AudioTool.PlaySound("Ui_button.mp3");
		CloseRecordGO();
	}


	/// <summary>
	/// 立刻复仇WG_
	/// </summary>
	public void AgainBtnDelegate(JjcLogConfig jjcSaveConfig)
	{
		// A second request while the game state is Connecting is refused, and the state is set to
		// Connecting before the log line.
		if (UiGameInfo.GAME_STATE == (int)GameState.Connecting)
		{
			Debug.Log("正在连接服务器!");
			return;
		}
		UiGameInfo.GAME_STATE = (int)GameState.Connecting;
		Debug.Log("向 " + jjcSaveConfig + "发起复仇!");
	}


	/*
	 * 复仇请求回调函数。
	 */
	private void AgainCallback(JjcRole role)
	{
		//不管成功失败，都恢复游戏状态。
		if (UiGameInfo.GAME_STATE == (int)GameState.Connecting)
		{
			UiGameInfo.GAME_STATE = (int)GameState.Playing;
		}
		//如果复仇对象 问题。
		if (role == null)
		{
			Debug.Log("get role from id. role is null!");
			return;
		}
		//对手队伍
		Global.ChallengeRole = role;

		GameManager.GAMEMODE = GameManager.GameMODE.EXPERIENCE;

		//跳转到复仇战斗界面。
		CloseRecordGO();
		SceneControl.Instance.battleType = SceneControl.BattleType.Challenge;
		//进入战斗界面。
		SendNotification(UiNotifyConst.OPEN_EMBATTLE);
	}

}

/*
 * 
 * 复仇列表子项目控制器。
 * 
 */
public class RecorItemView : BaseItem
{
	//复仇者玩家。
	private Role _role;

	private JjcLogConfig vo;
	//立刻去复仇~~~IMMEDIAT
	public UIButton AgainBtn;

	public UILabel MUiLabel;

	public List<GameObject> ShowGO;

	public UISprite WinIcon;
	public UISprite IconUiSprite;
	
	/// <summary>
	/// The JjcLogConfig passed here is read back in UpdateItemVO into vo.
	/// </summary>
	public RecorItemView(GameObject go, object itemVO) : base(go, itemVO)
	{
	}

	protected override void InitStatic()
	{
		// The row object is activated, while the Win marker and the again button are hidden when
		// the row is built.
		cachedGO.SetActive(true);

		ShowGO = new List<GameObject>();

		ShowGO.Add(mTrans.Find("Win").gameObject);
		mTrans.Find("Win").gameObject.SetActive(false);

		ShowGO.Add(mTrans.Find("Button_Again").gameObject);
		AgainBtn = mTrans.Find("Button_Again").GetComponent<UIButton>();
		mTrans.Find("Button_Again").gameObject.SetActive(false);

		MUiLabel = mTrans.Find("Label_Tip0").GetComponent<UILabel>();

		WinIcon = mTrans.Find("WinIcon").GetComponent<UISprite>();

		IconUiSprite = mTrans.Find("Icon/Sprite_Icon").GetComponent<UISprite>();
	}

	protected override void AddEvent()
	{
		EventDelegate.Add(AgainBtn.onClick, AgainBtnCallback);
	}

	protected override void UpdateItemVO(object itemVO)
	{
		vo = itemVO as JjcLogConfig;
		base.UpdateItemVO(itemVO);
	}

	public override void Update()
	{
		if (vo != null)
		{
			//复仇对战者队伍。
			bool state = vo.winNum == 1;
			// The insert date is converted to local time and shown as day of month and time,
			// without month or year.
			SetRecordInfo(vo.Nick, vo.InsertDate.ToLocalTime() .ToString("dd HH:mm:ss"), state);
		}

	}

	/*
	 * 立刻复仇按钮回调函数。
	 */
	private void AgainBtnCallback()
	{
		AudioTool.PlaySound("Ui_button.mp3");
		if (ChallengeView.recordView != null)
		{
			ChallengeView.recordView.AgainBtnDelegate(vo);
		}

	}


	private void SetRecordInfo(string roleName, string dateTime, bool state)
	{
		string stack;
		// The win sprite is shown when this player was the challenger and the log marks a win,
		// or when this player defended and the log marks a loss. Every other case uses the
		// smaller lose sprite.
		if (state == (vo.FromPlayerId == UIDataManager.Instance.role._id))
		{
			WinIcon.spriteName = "win";
			int w = 149;
			WinIcon.height = w;
			WinIcon.width = w;
			stack = "你胜利了";

		}
		else
		{
			WinIcon.spriteName = "lose";
			int w2 = 108;
			WinIcon.height = w2;
			WinIcon.width = w2;
			stack = "你失败了";
		}

        HeroConfig tableCard;
		// When the player was the challenger, the icon and text come from the defender's fields;
		// otherwise they come from the challenger's head card and nickname.
		if (vo.FromPlayerId == UIDataManager.Instance.role._id)
		{
            tableCard = vo.ToHeadCard.GetHeroConfigFromSimple (true, 0);
			MUiLabel.text = " 你在 " + dateTime + " 挑战了 " + vo.ToNick + "," + stack;

		}
        else {
            tableCard = vo.HeadCard.GetHeroConfigFromSimple (false, 1);

			MUiLabel.text = roleName + " 在 " + dateTime + " 挑战你, " + stack;
		}
		// If the head card cannot be expanded, the icon is left as it was, but the text and win
		// sprite set above stay.
		if(tableCard == null) return;
		UITool.SetCardIcon(IconUiSprite, null, tableCard.Name, tableCard.LvData.Quality);
	}
}
