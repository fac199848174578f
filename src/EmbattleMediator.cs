/*
 * Mediator for the lineup panel. It opens and closes the panel on notifications, refreshes its bag
 * selection, and draws new-player guide arrows chosen by the current guide step. Confirming the
 * lineup commits the team through the view's embattle component, then closes the panel and, for
 * level battles, asks for the battle to open. Closing sets lastMediator from role limits and
 * battle mode, then broadcasts UP_FIGHT.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class EmbattleMediator : BaseMediator
{
	public const string MEDIATOR_NAME = "EmbattleMediator";
	/// <summary>
	/// Set by the constructor, so it refers to the most recently constructed instance.
	/// </summary>
	public static EmbattleMediator Instance;
	EmbattleView view;
	List<HeroConfig> data;
	bool iscaiwenju = false;
	public EmbattleMediator():base(MEDIATOR_NAME)
	{
		Instance = this;
		this._uiLayer = UIManager.Layer.Second;
	}
	public override IList<string> ListNotificationInterests()
	{
		return new List<string>()
		{
			MsgConst.OPEN_EMBATTLE,
			MsgConst.CLOSE_EMBATTLE,
			MsgConst.ADD_BATTILE_GUILD,
			MsgConst.ADD_GUILD_SKILl,
			MsgConst.ADD_FIGHT_GUILD,
			MsgConst.ADD_EQUIMENT_GUILD,
			MsgConst.REFRESH_EMBATTLE
		};
	}
	public override void HandleNotification(INotification notification)
	{
		switch (notification.Name)
		{
		case MsgConst.OPEN_EMBATTLE:
			OpenView();
			break;
		case MsgConst.CLOSE_EMBATTLE:
			CloseView();
			break;
		// All four guide notifications share one handler. They are ignored until Init has created
		// the view. addNewGuild picks what to draw from the current guide step, not from which
		// notification arrived.
		case MsgConst.ADD_BATTILE_GUILD:
		case MsgConst.ADD_GUILD_SKILl:
		case MsgConst.ADD_FIGHT_GUILD:
		case MsgConst.ADD_EQUIMENT_GUILD:
			if (view != null)
			{
				addNewGuild();
			}
			break;
		case MsgConst.REFRESH_EMBATTLE:
			// Refreshes the bag selection only while the panel is open.
			if (isOpen)
			{
				view.bagSelectView.Update();
			}
			break;
		}
	}
	protected override void Init()
	{
		go = UITool.FindUIGameObject("Embattle", UITool.PanelType.Center);
		// view and baseView hold the same object, so the base mediator's lifecycle drives this
		// typed view.
		baseView = view = new EmbattleView(go);
		base.Init();
	}
	protected override void Update()
	{
		data = UIDataManager.Instance.Bag;   
	}
	protected override void Close()
	{
        // The return target is chosen before base.Close runs. It is the battle mediator when the
        // Helper limit is absent in normal mode. Otherwise it is the challenge mediator when the
        // Jjc limit exists during a challenge battle. In any other case lastMediator keeps its
        // previous value.
        if( UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Helper) == false && GameManager.GAMEMODE == GameManager.GameMODE.NORMAL )
		{
			lastMediator = BattleMediator.Instance;
		}
		else if( UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.Jjc) && SceneControl.Instance.battleType == SceneControl.BattleType.Challenge )
		{
			lastMediator = ChallengeMediator.Instance;
		}

		base.Close();
		Facade.Instance.SendNotification (GameCmd.UP_FIGHT);
	}
	protected override void AddEvent()
	{
		view.onClickBtn = OnBtnClicked;
	}
	void OnBtnClicked(string btnName)
	{
		// Clicks are ignored entirely while the new-player guide flag is set.
		if (DataSource.newguide)
		{
			return;
		}
		
		// Shows a warning and keeps the panel open when the commit check passes but the team
		// cannot be stored.
		if (view.embattleComp.CommitZhenToServer() && !view.embattleComp.TryStoreTeam())
		{
			UITool.ShowFloatMsg("至少上阵一名武将", 2);
			return;
		}
		// For level battles not entered from aid selection, lastMediator is cleared before Close
		// and the battle is opened by notification. Close can still reassign lastMediator through
		// its own role checks.
		if (SceneControl.Instance.battleType == SceneControl.BattleType.Level && lastMediator != AidSelectMediator.Instance)
		{
			lastMediator = null;
			Close();
			SendNotification(GameCmd.OPEN_BATTLE);
		}
		else
			Close();
	}
	void OnClickItem(object vo)
	{
		UITool.ShowCardDetail(vo, CardAttributelView.Tab.Atlas);
	}
	private void addNewGuild()
	{
		// Each guide step places one arrow on the panel at fixed local offsets; guide actions not
		// listed here draw nothing.
		if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step4)
		{
			NewGuildManager.Instance.addGuild(this.view.cachedGO, new UnityEngine.Vector3(-40f, -126f, 0), NewGuildManager.ARROW_ROTATION_RIGHT, 1.5f, 0,string.Empty);
		}
		else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step5)
		{
			NewGuildManager.Instance.addGuild(this.view.cachedGO, new UnityEngine.Vector3(-46f, 3f, 0), NewGuildManager.ARROW_ROTATION_RIGHT, 1.5f, 0, string.Empty);
		}
		else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step6)
		{
			NewGuildManager.Instance.addGuild(this.view.cachedGO, new UnityEngine.Vector3(95f, 3f, 0), NewGuildManager.ARROW_ROTATION_RIGHT, 1.5f, 0, string.Empty);
		}
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step7)
		{
			// Step 7 also retargets the Guide8 sprite's tween, shows Guide8 and limits dragging to
			// a single card.
			this.view.cachedGO.GetComponent<UiEmbattle>().Guide8.transform.Find("Sprite").GetComponent<TweenPosition>().to = new UnityEngine.Vector3(-270f, 220f, 0);
			NewGuildManager.Instance.addGuild(this.view.cachedGO, new UnityEngine.Vector3(233f, -122f, 0), NewGuildManager.ARROW_ROTATION_UP, 1.5f, 150, "3D UI");
			this.view.cachedGO.GetComponent<UiEmbattle>().Guide8.gameObject.SetActive(true);
			// Only the card whose MyHeroId equals the given id stays draggable; every other card
			// in CardItem.CList has its drag component disabled.
			foreach (CardItem card in CardItem.CList)
			{
				if (card.MyHeroId == "20516")
				{
					card.GetComponent<MyDragDrop>().enabled = true;
				}
				else
				{
					card.GetComponent<MyDragDrop>().enabled = false;
				}
			}
		}
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step8)
		{
			NewGuildManager.Instance.addGuild(this.view.cachedGO, new UnityEngine.Vector3(292.00f, -246.93f, 0), NewGuildManager.ARROW_ROTATION_UP, 1.5f, 0,string.Empty);
		}
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step11 || NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EQUIMENT_STEP9 || NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Fighting4)
        {

            // Three different guide actions share this one arrow position.
            NewGuildManager.Instance.addGuild(this.view.cachedGO, new UnityEngine.Vector3(770, -403f, 0), NewGuildManager.ARROW_ROTATION_RIGHT, 1.5f, 0, string.Empty);
        }
	}
}
