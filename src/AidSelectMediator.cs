/*
 * Runs a panel for choosing either a helper player or a team leader before a battle. An open
 * notification can carry a tab number. A guide notification places a guide marker, but only once
 * the view exists. Button names from the view arrive in OnClickBtn. Confirm stores the choice,
 * either as the helper role in UIDataManager or as the leader card id in PlayerPrefs, and then
 * reopens the embattle screen. Close returns to a screen that depends on the tab and the battle
 * type.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;

public class AidSelectMediator : BaseMediator
{
	public const string MEDIATOR_NAME = "AidSelectMediator";
	/// <summary>
	/// Set by the constructor, so it refers to the most recently built mediator.
	/// </summary>
	public static AidSelectMediator Instance;
	/// <summary>
	/// Kept apart from the view because the view may not exist yet when the open notification
	/// arrives; Init copies it into a newly built view.
	/// </summary>
	private AidSelectView.Tab currTab;
	private AidSelectView view;

	public AidSelectMediator( ) : base( MEDIATOR_NAME )
	{
		Instance = this;
        _uiLayer = UIManager.Layer.Second;
	}

	/// <summary>
	/// Write-only. It forwards to the view so that the next helper-tab Show fetches fresh data, and
	/// it is ignored before the view is built.
	/// </summary>
	public bool refresh
	{
		set
		{
			if (view != null)
			{
				view.refresh = value;
			}
		}
	}

	public override IList<string> ListNotificationInterests( )
	{
		return new List<string>( )
		{
			"OPEN_AID_SELECT","ADD_BATTILE_GUILD",
		};
	}

	public override void HandleNotification( INotification notification )
	{
		switch ( notification.Name )
		{
		case "OPEN_AID_SELECT":
			// A null body falls back to 0, which is AISSELECT; otherwise the body must be a boxed
			// int, e.g. 1 opens LEADERSELECT.
			currTab = ( AidSelectView.Tab )( notification.Body != null ? ( int )notification.Body : 0 );
			if ( view != null )
			{
				view.curTab = currTab;
			}
			OpenView( );
			break;
		case "ADD_BATTILE_GUILD":
			// The guide marker attaches to the view's game object, so nothing happens before the
			// view exists.
			if (view != null)
			{
				addNewGuild();
			}
			break;
		default:
			break;
		}
	}

	protected override void Init( )
	{
		go = UITool.FindUIGameObject( "AidSelect", UITool.PanelType.Center );
		baseView = view = new AidSelectView( go );
		view.curTab = currTab;
		recordLast = false;
		base.Init( );
	}

	protected override void AddEvent( )
	{
		view.onClickBtn = new StringDelegate( OnClickBtn );
	}

	void OnClickBtn( string btnName )
	{
		switch ( btnName )
		{
		case "Btn_Close":
			Close( );
			// On the helper tab, closing reopens the screen that matches the current battle type;
			// a battle type not listed here only closes the panel.
			if ( currTab == AidSelectView.Tab.AISSELECT )
			{
				switch ( SceneControl.Instance.battleType )
				{
				case SceneControl.BattleType.Level:
					SendNotification( "OPEN_BATTLE" );
					break;
				case SceneControl.BattleType.PaTaDup:
					SendNotification( "OPEN_DUP", DupView.Tab.PataDup );
					break;
				case SceneControl.BattleType.TimeLimitDup:
					SendNotification( "OPEN_DUP", DupView.Tab.TimeLimitDup );
					break;
				case SceneControl.BattleType.Challenge:
					SendNotification( "OPEN_CHALLENGE" );
					break;
				case SceneControl.BattleType.Boss:
					SendNotification("Open_Boss");
					break;
				case SceneControl.BattleType.Experience:
					SendNotification("OPEN_EXPERICENCE_VIEW");
					break;
				case SceneControl.BattleType.FIELD:
					Facade.Instance.SendNotification("OPEN_NATIONAL_VIEW");
					break;
				default:
					break;
				}
			}
			else
			{
				// Closing the leader tab goes back to embattle and resets both the mediator and
				// the view to the helper tab for the next open.
				Facade.Instance.SendNotification( "OPEN_EMBATTLE" );
				view.curTab = currTab = AidSelectView.Tab.AISSELECT;
			}
			break;
		case "Btn_Confirm":
			if ( currTab == AidSelectView.Tab.AISSELECT )
			{
				FriendInfo aidSelectFriend = view.clipView.focusVO as FriendInfo;
				UIDataManager.Instance.AidRole = FriendInfo.FriendInfoToRole( aidSelectFriend );
			}
			else
			{
				HeroConfig aidSelectHero = view.LeaderClipView.focusVO as HeroConfig;
				// Each game mode keeps its own saved leader under "TeamLeader" + key, e.g. PVP
				// saves to "TeamLeader2"; modes not listed use "1".
				string key = "1";
				switch ( GameManager.GAMEMODE )
				{
				case GameManager.GameMODE.PVP:
					key = "2";
					break;
				case GameManager.GameMODE.FIELD:
					key = "4";
					break;
                case GameManager.GameMODE.EXPERIENCE:
                    key = "3";
                    break;
				default:
					key = "1";
					break;
				}
				// aidSelectHero is null when no hero is focused; the saved leader is then kept.
				if ( aidSelectHero != null )
				{
					PlayerPrefs.SetString( "TeamLeader" + key, aidSelectHero.CardId );
				}
			}
			Facade.Instance.SendNotification( "OPEN_EMBATTLE" );
			// Clears the guide marker on the panel after confirming.
			NewGuildManager.Instance.removeGuild(view.cachedGO, true);
			break;
		case "Btn_Cancel":
			if ( currTab == AidSelectView.Tab.AISSELECT )
			{
				// Cancelling on the helper tab drops any previously chosen helper role.
				UIDataManager.Instance.AidRole = null;
			}
			Facade.Instance.SendNotification( "OPEN_EMBATTLE" );
			break;
		default:
			break;
		}
	}

	private void addNewGuild()
	{
		// Only these two guide steps place a marker, each at its own fixed offset on the panel;
		// any other step does nothing.
		if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step9)
		{
            NewGuildManager.Instance.addGuild(view.cachedGO, new UnityEngine.Vector3(-4,-165,0), 3, 1.5f, 0, string.Empty);
		}
		else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step10)
		{
            NewGuildManager.Instance.addGuild(view.cachedGO, new UnityEngine.Vector3(561,-388,0), 3, 1.5f, 0, string.Empty);
		}
	}
}
