/*
 * Runs the card collection panel. On open it loads the collection from the server into
 * UIDataManager.cardCollectConfig, or reuses what is already there, and hands every entry to the
 * view. UPDATE_BAG only sets a flag. The next open then marks each collected card whose name is in
 * the bag as seen before refreshing the view.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections.Generic;
using System.Linq;

public class AtlasMediator : BaseMediator
{
	public const string MEDIATOR_NAME = "AtlasMediator";
	public static AtlasMediator Instance;
	private AtlasView view;
	bool isLoading;
	/// <summary>
	/// Set by UPDATE_BAG and cleared by CheckDataInBag; makes the next open compare the collection
	/// with the bag.
	/// </summary>
	bool needCheckBag;
	private List<CardItemConfig> cardList;

	public AtlasMediator( )
		: base( MEDIATOR_NAME )
	{
		cardList = new List<CardItemConfig>( );
		Instance = this;
        _uiLayer = UIManager.Layer.Second;
	}

	public override IList<string> ListNotificationInterests( )
	{
		return new List<string>( )
		{
			"OPEN_ATLAS_VIEW","CLOSE_ATLAS_VIEW","UPDATE_BAG",
		};
	}

	/// <summary>
	/// Set by Getdata once it has started or finished loading; later opens with data present skip
	/// loading.
	/// </summary>
	private bool renderList;

	public override void HandleNotification( INotification notification )
	{
		switch ( notification.Name )
		{
		case "OPEN_ATLAS_VIEW":
			OpenView( );
			// Data present with a pending bag update refreshes the seen flags. No data, or nothing
			// rendered yet, starts a load. Otherwise the view keeps its current list.
			if ( UIDataManager.Instance.cardCollectConfig.Count != 0 && needCheckBag )
			{
				CheckDataInBag( true );
			}
			else if ( UIDataManager.Instance.cardCollectConfig.Count == 0 || renderList == false )
			{
				needCheckBag = false;
				Getdata( );
			}
			break;
		case "CLOSE_ATLAS_VIEW":
			CloseView( );
			break;
		case "UPDATE_BAG":
			needCheckBag = true;
			UnityEngine.Debug.Log( "atlas update bag" );
			break;
		default:
			break;
		}
	}

	protected override void Init( )
	{
		go = UITool.FindUIGameObject( "Atlas", UITool.PanelType.Center );
		baseView = view = new AtlasView( go );
		base.Init( );
	}

	private void Getdata( )
	{
		if ( UIDataManager.Instance.cardCollectConfig.Count == 0 )
		{
			// Blocks duplicate requests while one is outstanding; the error callback clears the
			// flag so a later open can retry.
			if ( isLoading )
			{
				return;
			}
			isLoading = true;
			Cmds1.GetCardCollection( ( CardCollectionConfig data ) =>
			{
				isLoading = false;
                UnityEngine.Debug.Log("返回图鉴列表.........................." + data.Cards.Count);
			    foreach ( CardItemConfig card in data.Cards )
                {
                    UIDataManager.Instance.cardCollectConfig.Add(card.Name, card);
                }
                CheckDataInBag( false );
            }, ( string error ) => isLoading = false );
        }
        else{
            CheckDataInBag( false );
        }
        // Set straight away, even while the request is still pending.
        renderList = true;
    }

	protected override void AddEvent( )
	{
		view.onClickBtn = new StringDelegate( OnClickBtn );
	}

	private void OnClickBtn( string btnName )
	{
		switch ( btnName )
		{
		case "Btn_Close":
			Close( );
			break;
		default:
			break;
		}
	}

	private void CheckDataInBag( bool checkedBag = false )
	{
		needCheckBag = false;
		if ( checkedBag )
		{
			foreach ( HeroConfig card in UIDataManager.Instance.Bag )
			{
				CardsQualityDataConfig quality = card.LvData;
                int level = quality.Quality;
                if (level % 2 == 1)
                {
                    level -= 1; 
                }
                if (UIDataManager.Instance.cardCollectConfig.ContainsKey(card.Name))
                {
                    // Cards found in the bag get CardSeen 2; bag heroes whose names are not in the
                    // collection are skipped.
                    UIDataManager.Instance.cardCollectConfig[card.Name].CardSeen = 2;
                }
			}
		}
		cardList.Clear( );
		cardList.AddRange( UIDataManager.Instance.cardCollectConfig.Values );
        // dataChange is set before dataSource so that the view's next ShowTab rebuilds instead of
        // restoring the old scroll position.
        view.dataChange = true;
		view.dataSource = cardList;
	}
}
