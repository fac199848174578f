/*
 * Shows one of two scrolling lists: helper players fetched from the server, or the player's own
 * heroes that can be made leader. Show picks the list from curTab. Helper data sits in a static
 * dictionary shared across instances. It is fetched again when missing, when refresh is set, or
 * when it is older than 30 minutes of estimated server time. Button clicks go to the mediator
 * through onClickBtn, keyed by game-object name, and tapping a leader entry clears the guide
 * marker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AidSelectView : BasePanel
{
    public enum Tab
    {
        AISSELECT,
        LEADERSELECT,
    }
    /// <summary>
    /// Set by the mediator to force the next helper-tab Show to fetch again; cleared when that
    /// fetch returns.
    /// </summary>
    public bool refresh = false;
    public StringDelegate onClickBtn;
    public ClipView clipView;

    public ClipView LeaderClipView;
    List<HeroConfig> heros = new List<HeroConfig>();
    List<FriendInfo> helpList = new List<FriendInfo>();
    GameObject confirmBtn;
    GameObject cancelBtn; 
    GameObject closeBtn;
    /// <summary>
    /// Static, so fetched helpers outlive this view. GetHelpList lists key 1 entries first, then
    /// key 0 entries.
    /// </summary>
    public static Dictionary<int, List<FriendInfo>> helperDic;
    /// <summary>
    /// Server time when helperDic was last received; compared with the estimated current server
    /// time to expire the cache.
    /// </summary>
    DateTime dataServerTime;
    public Tab curTab;
    public UISprite TitleSp;
    /// <summary>
    /// False until the first helper-tab Show, which lets that first Show reuse a static helperDic
    /// left by an earlier instance without any age check.
    /// </summary>
    bool Inited;
    public AidSelectView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        confirmBtn = mTrans.Find("Btn_Confirm").gameObject;
        cancelBtn = mTrans.Find("Btn_Cancel").gameObject;
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        clipView = new ClipView( mTrans.Find( "ClipView" ).gameObject );
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2( 5, 5 );
        // One item per row in both lists.
        clipView.MaxPerLine = 1;

        LeaderClipView = new ClipView(mTrans.Find("LeaderClipView").gameObject);
        LeaderClipView.createItem = CreateItem2;
        LeaderClipView.Padding = new Vector2(5, 5);
        LeaderClipView.MaxPerLine = 1;
        LeaderClipView.onClickItem = LeaderClipViewClckItem;

        TitleSp = mTrans.Find("Sprite_Bg/Title").GetComponent<UISprite>();
    }

    BaseItem CreateItem( GameObject itemGO,object itemVO )
    {
		AidPlayerItem item = new AidPlayerItem(itemGO, itemVO);
        return item;
    }

    BaseItem CreateItem2(GameObject itemGO, object itemVO)
    {
        LeaderPlayerItem item = new LeaderPlayerItem(itemGO, itemVO);
        return item;
    }

    void LeaderClipViewClckItem(BaseItem source)
    {
        NewGuildManager.Instance.removeGuild( cachedGO, true );
    }

    protected override void AddEvent( )
    {
        MouseClickEvent.Get(confirmBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(cancelBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked( GameObject source )
    {
        // The button's game-object name, e.g. "Btn_Confirm", is the value the mediator switches
        // on.
        if ( onClickBtn != null )
            onClickBtn( source.name );
    }

    public override void Show( bool isShow )
    {
        base.Show( isShow );
        if ( isShow )
        {
            if ( curTab == Tab.AISSELECT )
            {
                TitleSp.spriteName = "选择玩家助阵";
                TitleSp.width = 206;
                TitleSp.height = 43;
                LeaderClipView.Show(false);
                // The list stays hidden until data is ready; when a fetch runs, its callback shows
                // the list.
                clipView.Show( false );
                clipView.ScrollValue = 0;
                // First show with existing static data builds the list at once and skips the age
                // check.
                if ( !Inited && helperDic != null )
                {
                    GetHelpList();
                    clipView.ResetAllItem<FriendInfo>( helpList );
                    clipView.Show( true );
                }
                else
                {
                    if ( helperDic == null || refresh )
                    {
                        GetHelperDic( );
                    }
                    else
                    {
                        // Estimates current server time by shifting local UTC ticks by the offset
                        // between the local and server ticks recorded in UIDataManager.
                        DateTime crtTime = new DateTime( System.DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks );
                        TimeSpan span = crtTime - dataServerTime;
                        // Data older than 30 minutes is fetched again; otherwise the list already
                        // built is shown as it is.
                        if( span.TotalMinutes > 30 ){
                            GetHelperDic( );
                        }
                        else{
                            clipView.Show( true );
                        }
                    }
                }
                Inited = true;
            }
            else
            {
                TitleSp.spriteName = "设为统帅";
                TitleSp.width = 137;
                TitleSp.height = 45;
                clipView.Show( false );
                LeaderClipView.Show( true );
                // The hero list is rebuilt on every leader-tab Show from CardItem.CList, skipping
                // cards without a hero and aid heroes.
                if ( heros.Count > 0 )
                {
                    heros.Clear( );
                }
                foreach ( CardItem card in CardItem.CList )
                {
                    if ( card.MyHerosMs.hero != null && !card.IsAidHeros )
                    {
                        heros.Add( card.MyHerosMs.hero );
                    }
                }
                LeaderClipView.ResetAllItem<HeroConfig>(heros);
                LeaderClipView.ScrollValue = 0;
            }
        }
    }

    void GetHelperDic( )
    {
        // The loading indicator stays up until the callback runs; the callback then builds and
        // shows the helper list.
        UITool.ShowLoading( );
        Cmds1.GetHelperList( ( Dictionary<int, List<FriendInfo>> data ) =>
        {
            UITool.ShowLoading( false );
            helperDic = data;
            // Stamps the data with the server tick count current when the reply arrives.
            dataServerTime = new DateTime( UIDataManager.Instance.serverTicks );
            GetHelpList( );
            clipView.ResetAllItem<FriendInfo>( helpList );
            clipView.Show( true );
            if ( refresh ){
                refresh = false;
            }
        } );
    }

    /// <summary>
    /// Rebuilds helpList from helperDic. Key 1 entries come first, each set to relation 1, which
    /// changes the stored objects; key 0 entries follow, and missing or null keys are skipped. E.g.
    /// {1:[A], 0:[B,C]} gives [A,B,C].
    /// </summary>
    void GetHelpList( )
    {
        helpList.Clear( );
        if ( helperDic != null ){
            if ( helperDic.ContainsKey( 1 ) && helperDic[ 1 ] != null )
            {
                List<FriendInfo> tmp = helperDic[ 1 ];
                for ( int i = 0, size = tmp.Count; i < size; i++ )
                {
                    tmp[ i ].relation = 1;
                }
                helpList.AddRange( tmp );
            }
            if ( helperDic.ContainsKey( 0 ) && helperDic[ 0 ] != null )
                helpList.AddRange( helperDic[ 0 ] );
        }
    }

}
