/*
 * Builds a battle by loading the player's and the enemy's hero models, filling each model's
 * RoleData from config, seating the models, wiring their skills and UI, and then calling
 * GameManager.StartGame. Each mode has a public entry point that clears HeroManager's static
 * lists, runs Setup and starts both loads. Loading is asynchronous. The nested SetPlayer and
 * SetEnemy classes each request one model. When it arrives they add it to AllPlayerHeros or
 * AllEnemyHeros and call the current mode's ResCheck method. That method compares the LoadCount
 * against the ResCount, and the shared _check counter waits for both sides before the mode's
 * finish method runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
/// <summary>
/// 
/// 设置角色出生和属性
/// 
/// </summary>
public class GameSetup : MonoBehaviour
{
	public delegate void OnResvoid();

	/// <summary>
	/// Skill providers. SkillSetup prepares them once per battle, and the SetXxxSkill helpers then
	/// query them for each hero.
	/// </summary>
	public SkillLeaderData SkillLeaderData;
	public SkillFuJiangData SkillFuJiangData;
	public SkillBiSha SkillBiSha;
	/// <summary>
	/// 连携技能
	/// </summary>
	public SkillLianXie SkillLianXie;
	public MyPoolManager MyPoolManager;
	public TeamMainManager TeamMainManager;

	/// <summary>
	/// 
	/// 构造每个Team里面的Heroses和TeamManger对象
	/// 
	/// </summary>
	public TeamManager PlayerTeam;
	/// <summary>
	/// Enemy sides, one per wave. SetEnemy gives an enemy with RoleData.Wave 1, 2 or 3 the matching
	/// team, and SetEnemyHeroPosition seats it on that team's Seats.
	/// </summary>
	public TeamManager EnemyTeam1;
	public TeamManager EnemyTeam2;
	public TeamManager EnemyTeam3;
	/// <summary>
	/// Its Seats are handed out in order by SetUi(HeroManager), which advances _seatNum by one for
	/// each player hero.
	/// </summary>
	public UiSkillManager UiSkillManager;
    public GameManager GameManager;
    [HideInInspector]
    public bool IsTest = false;
	private WWW _www;
	private bool _startRes =false;
    public DropSystem DropSystem;
	public EffectImageManager EffectImageManager;
    /// <summary>
    /// Expected and arrived player models. The loaders set ResCountPlayers, and each arrival in
    /// SetPlayer adds one to LoadCountPlayers through the mode's check method.
    /// </summary>
    public int ResCountPlayers = 0;
    public int LoadCountPlayers = 0;

    /// <summary>
    /// Enemy counterparts of the player counters. SetEnemy.CreateGo also raises LoadCountEnemys
    /// directly for a null config, without going through a check method.
    /// </summary>
    public int LoadCountEnemys = 0;
    public int ResCountEnemys = 0;
    public int BeginTotalHp = 0;
    /// <summary>
    /// Counts how many sides have reported complete. The second report, enemies or players in
    /// either order, triggers the mode's finish step.
    /// </summary>
    private int _check = 0;

    public SetShowGame SetShowGame;
    /// <summary>
    /// Copied from SetShowGame.BBoss at the start of SetupShowGame. ShowFinishAllRes reads
    /// SetShowGame.BBoss itself, not this field.
    /// </summary>
    public static bool BBoss = false;
	/// <summary>
	/// Set by SetPlayer to the RoleData of a player hero whose Type is 1. If several load, the last
	/// one to arrive wins.
	/// </summary>
	public RoleData LeaderHero;
    private int _paTaPlayerHerosCount;
    private int _paTaEnemyHerosCount;
    private int _paTaPlayerHasLoad;
    private int _paTaEnemyHasLoad;
    /// <summary>
    /// Runs at the start of every mode, before any model is requested. SetPlayer and SetEnemy read
    /// _soundDictionary when a model arrives, and SkillSetup must be ready before SetupHeros asks
    /// the skill providers for each hero's skills.
    /// </summary>
    private void Setup()
    {
        HOTween.Init(true, true, true);
		// Hero ids that SetBiShaSkill treats as exempt: a passive hero in this list gets neither
		// the awakening hooks nor GetSkill.
		XiaoBing = new List<string>()
		{
			"40125","40126","40127","40128","40129","40130","40131","40132","40133"
		};
        // Maps a HeroId to the sound name copied into RoleData.Sound when that hero's model loads.
        // An id missing from the map leaves Sound as the prefab set it. The collection initializer
        // calls Add, so a repeated key would throw here.
        _soundDictionary = new Dictionary<string, string>
		{
		    {"10508" , "大刀"},
		    {"10510" , "能量波"},
		    {"10512" , "重击1"},
		    {"10513" , "能量波"},
		    {"10514" , "能量波"},
		    {"10515" , "射箭"},
		    {"10517","大刀"},
		    {"10518","大刀"},
		    {"10319" ,"能量波"},
		    {"10320" ,"重击1"},
		    {"10321" ,"重击1"},
		    {"10322" ,"射箭"},
		    {"10323" ,"突刺"},
		    {"10324" ,"射箭"},
		    {"20507" ,"突刺"},
		    {"20511" ,"重击1"},
		    {"20512" ,"射箭"},
		    {"20513" ,"能量波"},
		    {"20514" ,"射箭"},
		    {"20515" ,"重击2"},
		    {"20516" ,"激光枪"},
		    {"20517" ,"重击1"},
		    {"20518" ,"突刺"},
		    {"20319" ,"突刺"},
		    {"20320" ,"突刺"},
		    {"20321" ,"重击1"},
		    {"20322" ,"射箭"},
		    {"20323" ,"重击2"},
		    {"20324" ,"能量波"},
		    {"30508","激光枪"},
		    {"30509","激光枪"},
		    {"30510","突刺"},
		    {"30511","能量波"},
		    {"30512","重击1"},
		    {"30513","大刀"},
		    {"30516","能量波"},
		    {"30517","大刀"},
		    {"30518","突刺"},
		    {"30319","能量波"},
		    {"30320","能量波"},
		    {"30321","射箭"},
		    {"30322","突刺"},
		    {"30323","能量波"},
		    {"30324","能量波"},
		    {"40501","能量波"},
		    {"40512","激光枪"},
		    {"40514","激光枪"},
		    {"40515","激光枪"},
		    {"40518","能量波"},
		    {"40319","激光枪"},
		    {"40320","大刀"},
		    {"40321","能量波"},
		    {"40322","重击2"},
		    {"40323","射箭"},
		    {"40324","重击1"},
		    {"40125","突刺"},
		    {"40126","突刺"},
		    {"40127","重击1"},
		    {"40128","射箭"},
		    {"40129","射箭"},
		    {"40130","射箭"},
		    {"40131","能量波"},
		    {"40132","能量波"},
		    {"40133","重击2"},
		    {"10501","突刺"},
		    {"10502","能量波"},
		    {"10503","大刀"},
		    {"10504","突刺"},
		    {"10505","突刺"},
		    {"10506","突刺"},
		    {"10507","射箭"},
		    {"10509","射箭"},
		    {"10511","大刀"},
		    {"10516","激光枪"},
		    {"20501","大刀"},
		    {"20502","大刀"},
		    {"20503","重击1"},
		    {"20504","射箭"},
		    {"20505","激光枪"},
		    {"20506","激光枪"},
		    {"20508","激光枪"},
		    {"20509","射箭"},
		    {"20510","能量波"},
		    {"30501","大刀"},
		    {"30502","激光枪"},
		    {"30503","大刀"},
		    {"30504","能量波"},
		    {"30505","能量波"},
		    {"30506","激光枪"},
		    {"30507","大刀"},
		    {"30514","射箭"},
		    {"30515","射箭"},
		    {"40502","激光枪"},
		    {"40503","重击1"},
		    {"40504","能量波"},
		    {"40505","激光枪"},
		    {"40506","突刺"},
		    {"40507","重击1"},
		    {"40508","能量波"},
		    {"40509","能量波"},
		    {"40510","突刺"},
		    {"40511","能量波"},
		    {"40513","能量波"},
		    {"40516","重击1"},
		    {"40517","能量波"},
            {"50001", "锤子攻击" },
		    {"50002", "拳头攻击" },
		    {"50003", "激光攻击" }
		   
		};
        LeanTween.init(200);
        // Must come before any hero load finishes, because SetupHeros calls the providers' Get
        // methods.
        SkillSetup();
        MyPoolManager.Setup();
    }

    /// <summary>
    /// Empties the drop fragments and the four static hero lists before each battle. SetTeamInfo
    /// later hands these same list objects to the teams, so clearing them also empties every team's
    /// MyHeros.
    /// </summary>
    private void ClearData()
    {
        DataSource.DropFragment.Clear();
        HeroManager.PlayerHeros.Clear();
        HeroManager.Enemy1Heros.Clear();
        HeroManager.Enemy2Heros.Clear();
        HeroManager.Enemy3Heros.Clear();
    }

    /// <summary>
    /// Index into UiSkillManager.Seats. It starts at -1 and is incremented before use, so the first
    /// hero shown gets slot 0.
    /// </summary>
    private int _seatNum = -1;
    /// <summary>
    /// Runs once both sides have loaded. For players it sorts by seat, places each hero, attaches
    /// its four skill kinds, runs hero.Setup and builds the UI. Enemies are placed even when no
    /// player loaded, get the same skills plus a close animation, and then drops, team lists,
    /// active skills, arrow preloads and TeamMainManager are set up in that order.
    /// </summary>
    private void SetupHeros()
    {
        if (AllPlayerHeros.Count != 0)
        {
            // Ascending seat order. PlayerHerosFixSeat then packs the seats per row. For example,
            // seats 5, 1, 4 sort to 1, 4, 5: the front-row hero keeps 1 and the back-row heroes
            // become 4 and 5.
            AllPlayerHeros.Sort(
                (HeroManager a, HeroManager b) => a.GetComponent<RoleData>().Seat - b.GetComponent<RoleData>().Seat);
            SetPlayerHeroPosition(AllPlayerHeros);
            foreach (var hero in AllPlayerHeros)
            {
                // Keyed by the seat left after SetPlayerHeroPosition, which is the SeatManager's
                // SeatNum. If two heroes share a seat, the first one stays.
                if (!StoreAllPlayerHeros.ContainsKey(hero.RoleData.Seat))
                {
                    StoreAllPlayerHeros.Add(hero.RoleData.Seat,hero);
                }
                // Players get FuJiang, Leader, LianXie and then BiSha. Enemies below get BiSha
                // first. Every skill is assigned before hero.Setup runs.
                SetFuJiangSkill(hero);
				SetLeaderSkill(hero);
                SetLianXieSkill(hero);
                SetBiShaSkill(hero);
                hero.Setup();
            }

            // Only player heroes get UI slots.
            SetUi(AllPlayerHeros);

        }
         // Runs even when no player loaded, because enemies are handled independently of the block
         // above.
         SetEnemyHeroPosition();
        foreach (var hero in AllEnemyHeros)
        {

            SetBiShaSkill(hero);
            SetFuJiangSkill(hero);
			SetLeaderSkill(hero);
            SetLianXieSkill(hero);
            HeroManager h = hero.GetComponent<HeroManager>();
            h.Setup();
            // Runs after h.Setup for each enemy.
            h.TeamCloseAnimation();
        }
        DropSystem.Setup();
        // Must follow the per-hero setup so the teams get the shared static lists before
        // SetAllHeroUseSkill and TeamMainManager.Setup run.
        SetTeamInfo();
        SetAllHeroUseSkill();
        SetAllHeroPreLoadArrow();
        TeamMainManager.Setup();
    }
    private Dictionary<string, string> _soundDictionary;
	/// <summary>
	/// Filled by SetPlayer.Finish in arrival order, which can differ from seat order until
	/// SetupHeros sorts the list.
	/// </summary>
	public List<HeroManager> AllPlayerHeros=new List<HeroManager>();
    /// <summary>
    /// Seat-to-hero lookup filled in SetupHeros. It is not cleared between battles in this class.
    /// </summary>
    public Dictionary<int,HeroManager> StoreAllPlayerHeros=new Dictionary<int, HeroManager>();
	public List<HeroManager> AllEnemyHeros=new List<HeroManager>();
    /// <summary>
    /// Filled in step with DropHerosQu by SetEnemy for each enemy whose prefab has IsDropItem set,
    /// so the same index refers to the same enemy.
    /// </summary>
    public List<HeroConfig> DropHeros=new List<HeroConfig>();
    /// <summary>
    /// Card ids that NormalResStartLoadEnemys skips in Experience mode. ExperienceStartLoadEnemy
    /// rebuilds the list.
    /// </summary>
    public List<string> storeRemoveHero=new List<string>();
    public List<string> XiaoBing = new List<string>();
    public List<int> DropHerosQu = new List<int>();
    /// <summary>
    /// Seat-to-value maps taken from SetShowGame.MyHeroSkillCdGo and MyEnemySkillCdGo in
    /// MakeShowData.
    /// </summary>
    public Dictionary<int, int> MyHeroCd=new Dictionary<int, int>();
    public Dictionary<int, int> MyEnemyCd = new Dictionary<int, int>();
    /// <summary>
    /// Seat-to-scale map for show-game enemies. ShowFinishAllRes reads it when BBoss is set.
    /// </summary>
    private readonly Dictionary<int, Vector3> _myEnemyScale=new Dictionary<int, Vector3>();
    /// <summary>
    /// The Normal check methods this path depends on are the ones SetPlayer and SetEnemy call for
    /// both NORMAL and LIMIT. The load order is clear, set up, then load both sides.
    /// </summary>
    public void SetupNormal()
    {
        ClearData();
        Setup();
        var w = DataSource.CurrentEnemyZhen.Stage;
            NormalStartLoadRes();
    }
    /// <summary>
    /// The first character of each enemy's SystemId chooses its tier, following the case comments.
    /// A 0 changes nothing, a 1 rescales by DataSource.ModleDes, and a 2 rescales by ModleAdd and
    /// adds the boss ring. Other digits fall through unchanged. A non-digit first character makes
    /// Convert.ToInt16 throw.
    /// </summary>
    private void SetBoss()
    {
        foreach (var hero in AllEnemyHeros)
        {
            string systemId = hero.RoleData.SystemId;
            string levelNum = systemId.Substring(0, 1);
            var level = Convert.ToInt16(levelNum);
            switch (level)
            {
                case 0:
                    //普通
                    break;
                case 1:
                    //精英
                    hero.SetModelScale(DataSource.ModleDes);
                    break;
                case 2:
                    //boss
                    hero.SetModelScale(DataSource.ModleAdd);
                    BuffSystem.AddBossRing(hero);
                    break;
            }
           
        }
    }
    /// <summary>
    /// Players are requested first, then enemies, but either side may finish first because loading
    /// is asynchronous.
    /// </summary>
    private void NormalStartLoadRes()
    {
        NormalResStartLoadPlayers();
        NormalResStartLoadEnemys();
    }

    /// <summary>
    /// Three branches, chosen by mode. BOSS spawns one enemy from Global.enimyCreateConfig on seat
    /// "1", wave 1. PVP spawns every JjcCurrentEnemyZhen entry on wave 1. Any other mode walks
    /// every wave of CurrentEnemyZhen. The list is cleared first so SetEnemy.Finish appends only
    /// this battle's enemies.
    /// </summary>
    public void NormalResStartLoadEnemys()
    {
        AllEnemyHeros.Clear();
        if (Global.enimyCreateConfig != null && GameManager.GAMEMODE == GameManager.GameMODE.BOSS)
        {
            SetEnemy enemy = new SetEnemy();
            enemy.CreateGo("1", Global.enimyCreateConfig.Hero,this,1);
        } 
        if (DataSource.CurrentEnemyZhen != null && GameManager.GAMEMODE != GameManager.GameMODE.PVP && GameManager.GAMEMODE!=GameManager.GameMODE.BOSS)
        {
            foreach (var w in DataSource.CurrentEnemyZhen.Waves)
            {
                // Adds onto the value already in ResCountEnemys instead of assigning it. The total
                // covers every wave and skips null entries, which are never loaded.
                ResCountEnemys = ResCountEnemys + w.Heros.Where(p => p.Value != null).ToList().Count;
            }
            // Keeps the expected total in step with the heroes the loop below skips when
            // storeRemoveHero lists their card id.
            if (GameManager.GAMEMODE == GameManager.GameMODE.EXPERIENCE)
            {
                ResCountEnemys = ResCountEnemys - storeRemoveHero.Count;
            }
            // One-based wave number handed to SetEnemy, so the first wave goes to EnemyTeam1. With
            // two waves, their heroes get wave 1 and wave 2.
            var f = 0;
            foreach (var w in DataSource.CurrentEnemyZhen.Waves)
            {
                f++;
                foreach (var h in w.Heros)
                {
                    // Null slots create nothing, matching the count above, which left them out.
                    if (h.Value == null)
                    {
                    }
                    else
                    {
                        if (GameManager.GAMEMODE == GameManager.GameMODE.EXPERIENCE && storeRemoveHero.Contains(h.Value.EnemyToHero().CardId))
                        {
                            Debug.Log("[dbg:g]即将移除的"+h.Value._id);
                        }
                        else
                        {
                            SetEnemy enemy = new SetEnemy();
                            // The wave dictionary's key is the seat as a string. SetEnemy parses
                            // it back with int.Parse.
                            enemy.CreateGo(h.Key, h.Value.EnemyToHero(),this,f);
                        }
                    }
                }
            }

        }
        if (DataSource.JjcCurrentEnemyZhen != null && GameManager.GAMEMODE == GameManager.GameMODE.PVP)
        {
            // PVP assigns the count outright, one for each entry in JjcCurrentEnemyZhen.
            ResCountEnemys = DataSource.JjcCurrentEnemyZhen.Count;
            foreach (KeyValuePair<int, HeroSimpleConfig> k in DataSource.JjcCurrentEnemyZhen)
            {
                SetEnemy enemy = new SetEnemy();
                // The int seat key becomes a string so it fits SetEnemy's string seat.
                enemy.CreateGo(k.Key.ToString(), k.Value.GetHeroConfigFromSimple(false, 1), this, 1);
            }
        }
    }
    /// <summary>
    /// The expected count includes only BattleConfig entries with a hero, as InfiLoadResPlays
    /// does.
    /// </summary>
    public void NormalResStartLoadPlayers()
    {
        // Clears the list so only this battle's arrivals count. A BattleConfig with a null hero
        // returns early in SetPlayer.CreatGo, which is why the count excludes it.
        AllPlayerHeros.Clear();
        ResCountPlayers = DataSource.CurrentPlyaerTeam.Where(p => p.hero != null).ToList().Count;
        foreach (BattleConfig b in DataSource.CurrentPlyaerTeam)
        {
            SetPlayer player = new SetPlayer();
            player.CreatGo(b,this);
        }
    }
    /// <summary>
    /// Called once for each arrived player model by SetPlayer.Finish. Because of the &gt;= test,
    /// every arrival from the expected count onward signals the side. With 3 expected players, the
    /// third arrival triggers NormalResHasLoadPlayers.
    /// </summary>
    public void NormalResCheckPlayers()
    {
        LoadCountPlayers++;
        if (LoadCountPlayers >= ResCountPlayers)
        {
            NormalResHasLoadPlayers();
        }
    }

    private void NormalResHasLoadPlayers()
    {
        NormalResCheckBoth();
    }

    /// <summary>
    /// SetPlayer and SetEnemy call this for both NORMAL and LIMIT. A null config raises
    /// LoadCountEnemys without coming here, so it can help reach the total but cannot trigger the
    /// check itself.
    /// </summary>
    public void NoralResCheckEnemy()
    {
      
        LoadCountEnemys++;
        if (LoadCountEnemys >= ResCountEnemys)
        {
            NormalResHasLoadEnemy();
        }
    }

    public void NormalResHasLoadEnemy()
    {
        NormalResCheckBoth();
    }

    /// <summary>
    /// Counts completed sides. When the first side reports, _check becomes 1. When the second
    /// reports, it becomes 2, the finish step runs and the counter goes back to 0.
    /// </summary>
    private void NormalResCheckBoth()
    {
        _check ++;
        if (_check == 2)
        {
            _check = 0;
            NormalFinishAllRes();
        }
    }

    /// <summary>
    /// SetBoss runs after SetupHeros so the tier scale applies to heroes that are already seated.
    /// The game starts only after both steps.
    /// </summary>
    private void NormalFinishAllRes()
    {
        SetupHeros();
		SetBoss();
        GameManager.StartGame();
    }
    /// <summary>
    /// Endless mode. The first load goes through the two-side check. Later waves reload only
    /// enemies through InfiLoadResEnemy.
    /// </summary>
    public void SetupInfiniti()
    {
        ClearData();
        Setup();
        InfinitiStartLoadRes();
    }

    /// <summary>
    /// Sets up a freshly loaded enemy wave after the first one. It seats the enemies, attaches only
    /// the BiSha skill, runs Setup, applies skills and preloads arrows for each of them, and then
    /// refreshes TeamMainManager's targets. Player heroes are left as they are.
    /// </summary>
    private void SetupInfiEnemys()
    {
        SetEnemyHeroPosition();
        foreach (var hero in AllEnemyHeros)
        {
            SetBiShaSkill(hero);
            HeroManager h = hero.GetComponent<HeroManager>();
            h.Setup();
            hero.DataManager.SetSkill();
            h.AttackEffectCreator.PreLoardArrow();
        }
        TeamMainManager.UpdateTarget();
    }

    public void InfinitiStartLoadRes()
    {
        InfiLoadResPlays();
        InfiLoadResEnemy();
    }

    /// <summary>
    /// Unlike NormalResStartLoadPlayers, this resets LoadCountPlayers before counting again.
    /// </summary>
    public void InfiLoadResPlays()
    {
        LoadCountPlayers = 0;
        AllPlayerHeros.Clear();
        ResCountPlayers = DataSource.CurrentPlyaerTeam.Where(p => p.hero != null).ToList().Count;
        foreach (BattleConfig b in DataSource.CurrentPlyaerTeam)
        {
            SetPlayer player = new SetPlayer();
            player.CreatGo(b, this);
        }
    }

    /// <summary>
    /// GameManager.Wave picks the PaTaZhenConfigs entry, and only that entry's Waves[0] is loaded,
    /// with every enemy on wave 1. CurrentEnemyZhen is replaced so later code sees the current
    /// stage. Wave must be a valid index into PaTaZhenConfigs.
    /// </summary>
    public void InfiLoadResEnemy()
    {
        var first = GameManager.Wave;
        LoadCountEnemys = 0;
        // Runs before AllEnemyHeros.Clear, because it walks that list.
        InfiClearEnemyData();
        AllEnemyHeros.Clear();
        // Nulls are filtered both here and in the loop below, so the expected count matches the
        // number of CreateGo calls.
        ResCountEnemys = DataSource.PaTaZhenConfigs[first].Waves[0].Heros.Where(p => p.Value!=null).ToList().Count;
        DataSource.CurrentEnemyZhen = DataSource.PaTaZhenConfigs[first];
        Debug.Log("[dbg:g]赋值"+first+"Stage"+DataSource.CurrentEnemyZhen.Stage);
        foreach (KeyValuePair<string, EnemyConfig> k in DataSource.CurrentEnemyZhen.Waves[0].Heros.Where(p => p.Value!=null))
        {
            SetEnemy enemy = new SetEnemy();
            enemy.CreateGo(k.Key, k.Value.EnemyToHero(),this,1);
        }
    }

    public void InfiResCheckPlayers()
    {
        LoadCountPlayers ++;
        if (LoadCountPlayers >= ResCountPlayers)
        {
            InfiResHasLoadPlay();
        }
    }

    public void InfiResCheckEnemys()
    {
        LoadCountEnemys++;
        if (LoadCountEnemys >= ResCountEnemys)
        {
            InfiResHasLoadEnemy();
        }
    }

    private void InfiResHasLoadPlay()
    {
        InfiResCheckBoth();
    }

    /// <summary>
    /// On wave 0 the enemies take part in the two-side check with the players. On any later wave
    /// there is no player load to wait for, so the new enemies are set up at once and the game
    /// state moves to ReStart.
    /// </summary>
    private void InfiResHasLoadEnemy()
    {
        if (GameManager.Wave == 0)
        {
            InfiResCheckBoth();
        }
        else
        {
            SetupInfiEnemys();
            GameManager.InfinitiGameState = GameManager.GameInfiniti.ReStart;
        }
    }

    private void InfiClearEnemyData()
    {
        foreach (var hero in AllEnemyHeros)
        {
           Destroy(hero);
        }
    }

    /// <summary>
    /// Fires once both sides have reported for the first wave. Later waves bypass this method
    /// through InfiResHasLoadEnemy.
    /// </summary>
    private void InfiResCheckBoth()
    {
        _check ++;
        if (_check >= 2)
        {
            InfiFinishAllRes();
        }
    }

    private void InfiFinishAllRes()
    {
        SetupHeros();
		SetBoss();
        GameManager.StartGame();
    }
    /// <summary>
    /// PVP reuses the normal loaders. NormalResStartLoadEnemys takes its PVP branch because
    /// GAMEMODE is PVP.
    /// </summary>
    public void SetupPvp()
    {
        ClearData();
        Setup();
        PvpStartLoad();
    }

    private void PvpStartLoad()
    {
        PvpStartLoadPlayer();
        PvpStartLoadEnemy();
    }

    private void PvpStartLoadPlayer()
    {
        NormalResStartLoadPlayers();
    }

    private void PvpStartLoadEnemy()
    {
        NormalResStartLoadEnemys();
    }

    /// <summary>
    /// Private, but SetPlayer.Finish can call it because SetPlayer is nested inside GameSetup. The
    /// same holds for the other private check methods.
    /// </summary>
    private void PvpResCheckPlayers()
    {
        LoadCountPlayers++;
        if (LoadCountPlayers >= ResCountPlayers)
        {
            PvpResHasLoadPlayer();
        }
    }

    private void PvpResCheckEnemys()
    {
        LoadCountEnemys++;
        if (LoadCountEnemys >= ResCountEnemys)
        {
            PvpResHasLoadEnemy();
        }
    }

    private void PvpResHasLoadPlayer()
    {
        PvpResCheckBoth();
    }

    private void PvpResHasLoadEnemy()
    {
        PvpResCheckBoth();
    }

    private void PvpResCheckBoth()
    {
        _check++;
        if (_check >= 2)
        {
            _check = 0;
            PvpFinishRes();
        }
    }

    /// <summary>
    /// The HP and cooldown boost runs before SetupHeros, so skills and UI are wired to heroes whose
    /// stats are already changed. The talent setup runs after SetTeamInfo has filled the teams.
    /// </summary>
    private void PvpFinishRes()
    {
        SetPvpMoreHp();
        SetupHeros();
        SetEnemyTalentSkill();
        GameManager.StartGame();
    }

    /// <summary>
    /// Raises every hero's max HP by 60% and cuts its skill cooldown by 20%, truncating both to
    /// int. For example, HpMax 1000 becomes 1600 with full HP, and SkillCD_Base 10 becomes 8.
    /// Players then start at 8, enemies at 7. A base cooldown of 3 becomes (int)2.4, which is 2.
    /// Field mode uses the same boost.
    /// </summary>
    private void SetPvpMoreHp()
    {
        foreach (var player in AllPlayerHeros)
        {
            player.RoleData.HpMax = (int)(player.RoleData.HpMax*1.6f);
            player.RoleData.Hp = player.RoleData.HpMax;
            player.RoleData.SkillCD_Base=(int)(player.RoleData.SkillCD_Base*0.8f);
            player.RoleData.SkillCD_Use = player.RoleData.SkillCD_Base;
        }
        foreach (var e in AllEnemyHeros)
        {
            e.RoleData.HpMax = (int)(e.RoleData.HpMax * 1.6f);
            e.RoleData.Hp = e.RoleData.HpMax;
            e.RoleData.SkillCD_Base = (int)(e.RoleData.SkillCD_Base * 0.8f);
            e.RoleData.SkillCD_Use = e.RoleData.SkillCD_Base-1;
        }
    }

    /// <summary>
    /// Only EnemyTeam1's talent manager is set up.
    /// </summary>
    private void SetEnemyTalentSkill()
    {
        EnemyTeam1.TalentSkillManager.Setup();
        
    }

    public void SetupBoss()
    {
        ClearData();
        Setup();
        GetBossInfo();
    }

    /// <summary>
    /// With no boss config, the UI level is loaded and nothing is requested, so the battle never
    /// reaches StartGame. Otherwise coin and experience rewards are stored before loading begins.
    /// </summary>
    private void GetBossInfo()
    {
        if (Global.enimyCreateConfig != null)
        {
            var info = Global.enimyCreateConfig;
            DataSource.BossCoin = info.Coin;
            DataSource.BossExp = info.Exp;
            BossStartLoad();
        }
        else
        {
            SceneControl.Instance.LoadUILevel(null);
        }
    }

    private void BossStartLoad()
    {
        BossStartLoadPlayer();
        BossStartLoadEnemy();
    }

    private void BossStartLoadPlayer()
    {
        NormalResStartLoadPlayers();
    }

    private void BossStartLoadEnemy()
    {
        // In BOSS mode the shared enemy loader creates the single enemy from
        // Global.enimyCreateConfig.
        NormalResStartLoadEnemys();
    }

    private void BossResCheckPlayers()
    {
        LoadCountPlayers ++;
        if (LoadCountPlayers >= ResCountPlayers)
        {
            BossResHasLoadPlayer();
        }
    }

    private void BossResCheckEnemys()
    {
        LoadCountEnemys ++;
        if (LoadCountEnemys >= ResCountEnemys)
        {
            BossResHasLoadEnemy();
        }
    }

    private void BossResHasLoadPlayer()
    {
        BossResCheckBoth();
    }

    private void BossResHasLoadEnemy()
    {
        BossResCheckBoth();
    }

    private void BossResCheckBoth()
    {
        _check ++;
        if (_check >= 2)
        {
            _check = 0;
            BossFinishRes();
        }
    }

    /// <summary>
    /// After SetupHeros has filled EnemyTeam1.MyHeros, the first hero's Quality is overwritten with
    /// the boss config's value. An empty team skips this.
    /// </summary>
    private void BossFinishRes()
    {
        SetupHeros();
        if (EnemyTeam1.MyHeros.Count>0)
        {
            EnemyTeam1.MyHeros[0].RoleData.Quality = Global.enimyCreateConfig.Quality;
        }
        GameManager.StartGame();
    }
    public void SetupExperience()
    {
        ClearData();
        Setup();
        ExperienceStartLoad();
    }

    private void ExperienceStartLoad()
    {
        ExperienceStartLoadPlayer();
        ExperienceStartLoadEnemy();
    }

    private void ExperienceStartLoadPlayer()
    {
        NormalResStartLoadPlayers();
    }

    /// <summary>
    /// Builds storeRemoveHero for the current stage before the shared enemy loader runs. A
    /// first-wave hero is listed when its card's LiLianCardInfoConfig has HP 0 or less. For
    /// example, a card id whose info shows HP 0 is skipped and not counted. A stage with no card
    /// info leaves the list empty. A repeated Card_Id makes the dictionary Add throw.
    /// </summary>
    private void ExperienceStartLoadEnemy()
    {
        List<LiLianCardInfoConfig> cardInfoConfigs=new List<LiLianCardInfoConfig>();
        Dictionary<string ,LiLianCardInfoConfig>  cardInfoDictionary=new Dictionary<string, LiLianCardInfoConfig>();
        storeRemoveHero.Clear();
        if (DataSource.LilianCardInfoConfig.ContainsKey(DataSource.CurrentEnemyZhen.Stage))
        {
            cardInfoConfigs = DataSource.LilianCardInfoConfig[DataSource.CurrentEnemyZhen.Stage];
            HeroWaveConfig wave = DataSource.CurrentEnemyZhen.Waves[0];
            foreach (var card in cardInfoConfigs)
            {
                // Copies Card_Id into _id on the shared config object before indexing by it.
                card._id = card.Card_Id;
                cardInfoDictionary.Add(card.Card_Id, card);
            }
            Dictionary<string, EnemyConfig> heros = wave.Heros;
            foreach (var heros1 in heros)
            {
                // The null check comes first, and && stops evaluation early, so EnemyToHero is
                // never called on a null entry.
                if (heros1.Value != null && cardInfoDictionary.ContainsKey(heros1.Value.EnemyToHero().CardId) && cardInfoDictionary[heros1.Value.EnemyToHero().CardId].HP<=0)
                {

                    storeRemoveHero.Add(heros1.Value.EnemyToHero().CardId);
                }
            }
        }
        NormalResStartLoadEnemys();
    }

    private void ExperienceResCheckPlayers()
    {
        LoadCountPlayers ++;
        if (LoadCountPlayers >= ResCountPlayers)
        {
            ExperienceResHasLoadPlayer();
        }
    }

    private void ExperienceResCheckEnemys()
    {
        LoadCountEnemys ++;
        if (LoadCountEnemys >= ResCountEnemys)
        {
            ExperienceResHasLoadEnemy();
        }
    }

    private void ExperienceResHasLoadPlayer()
    {
        ExperienceResCheckBoth();
    }

    private void ExperienceResHasLoadEnemy()
    {
        ExperienceResCheckBoth();
    }

    private void ExperienceResCheckBoth()
    {
        _check ++;
        if (_check >= 2)
        {
            _check = 0;
            ExperienceFinishRes();
        }
    }

    /// <summary>
    /// Unlike the Normal and PVP paths, there is no SetBoss call and no stat boost here.
    /// </summary>
    private void ExperienceFinishRes()
    {
        SetupHeros();
        GameManager.StartGame();
    }

    /// <summary>
    /// Debug or show mode. MakeShowData replaces CurrentPlyaerTeam and CurrentEnemyZhen with data
    /// built from SetShowGame's inspector arrays. ClearData does not touch those two, so running it
    /// afterwards keeps them.
    /// </summary>
    public void SetupShowGame()
    {
        BBoss = SetShowGame.BBoss;
		
       MakeShowData();
        ClearData();
        Setup();
        ShowStartLoadRes();
    }

	/// <summary>
	/// Builds one player BattleConfig from position count of SetShowGame's parallel arrays. Every
	/// array read here must have an entry at that index, or indexing throws. Name, description,
	/// _id, captain level and AttackInit are fixed values, not inspector data.
	/// </summary>
	private static BattleConfig SetMyHero(SetShowGame setShowGame, int count)
	{
		var battle = new BattleConfig
		{
			seat = setShowGame.MyHeroSeats[count],
			hero = new HeroConfig
			{
				CardId = setShowGame.MyHeroId[count],
				_id = "00565",
				BaseData = new CardsBaseDataConfig
				{
					Character = setShowGame.MyHeroCharacter[count]
				},
				CardsBattle = new CardsBattleConfig
				{
					Attack = setShowGame.MyHeroAtk[count],
					AttackTime = setShowGame.MyHeroAttackTime[count],
					Method = setShowGame.MyHeroMethod[count],
					Life = setShowGame.MyHeroLife[count],
					Defense = setShowGame.MyHeroDefense[count],
					SunderArmor = setShowGame.MyHeroSunderArmor[count],
					Crit = setShowGame.MyHeroCrit[count],
					Hit = setShowGame.MyHeroHit[count],
					Dodge = setShowGame.MyHeroDodge[count],
					Absorption = setShowGame.MyHeroAbsorption[count],
					Antiknock = setShowGame.MyHeroAntiknock[count],
					PercentageAbsorption = setShowGame.MyHeroPercentageAbsorption[count],
					CritHit = setShowGame.MyHeroCritHit[count],
					CritRateCorrection = setShowGame.MyHeroCritRateCorrection[count],
					DodgeRateCorrection = setShowGame.MyHeroDodgeRateCorrection[count],
					AvoidInjuryRateCorrection = setShowGame.MyHeroAvoidInjuryRateCorrection[count],
					RecoveryPpercentage = setShowGame.MyHeroRecoveryPpercentage[count]
				},
				LvData = new CardsQualityDataConfig
				{
					AttackInit = 1,
					Quality = setShowGame.MyHeroQulity[count],
					SkillKill = new SkillKillConfig
					{
						Name = "貂蝉",
						SkillEffect = new List<string>
						{
							setShowGame.MyHeroSkillEffect[count]
						},
						SkillCD = setShowGame.MyHeroSkillCd[count],
						SkillTargetType = setShowGame.MyHeroSkillTarget[count],
						IsBeiDongSkill = setShowGame.MyHeroIsBeiDong[count],
						StrongCoefficientMethod = setShowGame.MyHeroSkillFactor[count],
						SkillType = setShowGame.MyHeroSkillType[count],
						Value1 = setShowGame.MyHeroSkillData1[count],
						Value2 =  setShowGame.MyHeroSkillData2[count],
						Desc = "呵呵呵呵"
					},
					SkillVice = new SkillViceConfig
					{
						SkillViceId = setShowGame.MyHerosFujiang[count],
						Value1 = setShowGame.MyHerosFujiangData1[count],
						Value2 = setShowGame.MyHerosFujiangData2[count]
					},
					SkillCaptain = new SkillCaptainConfig
					{
						SkillViceId = setShowGame.MyHeroTongShuai[count],
						Level = 99,
						Value1 = setShowGame.MyHeroTongShuai1[count],
						Value2 = setShowGame.MyHeroTongShuai2[count],
					}
				}
			}
		};
		return battle;
	}

    /// <summary>
    /// Enemy counterpart of SetMyHero. It returns only the HeroConfig, because the seat becomes the
    /// dictionary key in MakeShowData.
    /// </summary>
    private static HeroConfig SetEnemyHero(SetShowGame setShowGame, int count)
    {
        var policy = new HeroConfig()
        {
            CardId = setShowGame.MyEnemyId[count],
            _id = "00565",
            BaseData = new CardsBaseDataConfig()
            {
                Character = setShowGame.MyEnemyCharacter[count]
            },
            CardsBattle = new CardsBattleConfig()
            {
                Attack = setShowGame.MyEnemyAtk[count],
                AttackTime =setShowGame.MyEnemyAttackTmie[count],
                Method =setShowGame.MyEnemyMethod[count],
                Life = setShowGame.MyEnemyLife[count],
                Defense = setShowGame.MyEnemyDefense[count],
                SunderArmor = setShowGame.MyEnemySunderArmor[count],
                Crit = setShowGame.MyEnemyCrit[count],
                Hit = setShowGame.MyEnemyHit[count],
                Dodge = setShowGame.MyEnemyDodge[count],
                Absorption = setShowGame.MyEnemyAbsorption[count],
                Antiknock = setShowGame.MyEenmyAntiknock[count],
                PercentageAbsorption = setShowGame.MyEnemyPercentageAbsorption[count],
                CritHit = setShowGame.MyEnemyCritHit[count],
                CritRateCorrection = setShowGame.MyEnemyCritRateCorrection[count],
                DodgeRateCorrection = setShowGame.MyEnemyDodgeRateCorrection[count],
                AvoidInjuryRateCorrection = setShowGame.MyEnemyAvoidInjuryRateCorrection[count],
                RecoveryPpercentage = setShowGame.MyEnemyRecoveryPpercentage[count]
            },
            LvData = new CardsQualityDataConfig()
            {
                AttackInit = 1,
                Quality = setShowGame.MyEnemyQulity[count],
                SkillKill = new SkillKillConfig()
                {
                    Name = "呵呵",
                    SkillCD = setShowGame.MyEnemySkillCd[count],
                    SkillEffect = new List<string>()
                    {
                        setShowGame.MyEnemySkillEffect[count]
                    },
                    SkillTargetType =setShowGame.MyEnemySkillTarget[count],
                    IsBeiDongSkill = setShowGame.MyEnemyIsBeiDong[count],
                    StrongCoefficientMethod = setShowGame.MyEnemySkillFactor[count],
                    SkillType = setShowGame.MyEnemySkillType[count],
                    Value1 = setShowGame.MyEnemySkillData1[count],
                    Value2 =   setShowGame.MyEnemySkillData2[count],
                    Desc = "呵呵呵呵"
                },
                SkillVice = new SkillViceConfig()
                {
                    SkillViceId = setShowGame.MyEnemyFujiang[count],
                    Value1 = setShowGame.MyEnemyFujiangData1[count],
                    Value2 =setShowGame.MyEnemyFujiangData2[count]
                },
                SkillCaptain = new SkillCaptainConfig()
                {
                    Level = 99,
                    SkillViceId = setShowGame.MyEnemyTongShuai[count],
                    Value1 = setShowGame.MyEnemyTongShuai1[count],
                    Value2 = setShowGame.MyEnemyTongShuai2[count]
                }
            }
        };
        return policy;  
    }

	/// <summary>
	/// The old list is cleared before it is replaced, so any holder of the previous list object
	/// also sees it empty. For players, MyHeroCd keeps the first value per seat. For enemies, list,
	/// MyEnemyCd and _myEnemyScale use Add, so a repeated seat throws.
	/// </summary>
	private   void MakeShowData()
	{
		DataSource.CurrentPlyaerTeam.Clear();
		DataSource.CurrentPlyaerTeam = new List<BattleConfig>();
        for (int i = 0; i < SetShowGame.MyHeroNum; i++)
		{
            DataSource.CurrentPlyaerTeam.Add(SetMyHero(SetShowGame, i));
            if (!MyHeroCd.ContainsKey(SetShowGame.MyHeroSeats[i]))
            {
                MyHeroCd.Add(SetShowGame.MyHeroSeats[i], SetShowGame.MyHeroSkillCdGo[i]);
            }
		}
	    var list = new Dictionary<string, HeroConfig>();
        for (int i = 0; i < SetShowGame.MyEnemyHeroNum; i++)
        {
            // The int seat becomes the string key that SetEnemy parses back.
            list.Add(SetShowGame.MyEnemySeats[i].ToString(),SetEnemyHero(SetShowGame,i));
           MyEnemyCd.Add(SetShowGame.MyEnemySeats[i], SetShowGame.MyEnemySkillCdGo[i]);
		   _myEnemyScale.Add(SetShowGame.MyEnemySeats[i],SetShowGame.MyEnemyScale[i]);
        }
        // Fills only TestWaves, which is the collection ShowResStartLoadEnemys reads. Waves is
        // left unset.
        DataSource.CurrentEnemyZhen = new ZhenConfig()
		{
			_id = "0000",
			Chapter = 1,
			Coin =4000,
			Exp = 500,
			Name = "测试数据",
			Stage = 1,
			TestWaves = new List<TestHeroWaveConfig>()
			{
				new TestHeroWaveConfig()
				{
					Heros = list
				}
			}
			
		};
		ZhenConfig c = DataSource.CurrentEnemyZhen;
	}
	private void ShowStartLoadRes()
	{
		ShowResStartLoadPlayers();
		ShowResStartLoadEnemys();
	}

    /// <summary>
    /// Counts every entry of every test wave, and f numbers the waves from 1. A null value would
    /// reach CreateGo, which counts it at once without loading anything.
    /// </summary>
    public void ShowResStartLoadEnemys()
    {
        AllEnemyHeros.Clear();
        foreach (var w in DataSource.CurrentEnemyZhen.TestWaves)
        {
            ResCountEnemys = ResCountEnemys + w.Heros.Count;
        }
        var f = 0;
        foreach (var w in DataSource.CurrentEnemyZhen.TestWaves)
        {
            f++;
            foreach (var h in w.Heros)
            {
                SetEnemy enemy = new SetEnemy();
                enemy.CreateGo(h.Key, h.Value, this, f);
            }
        }
    }
    /// <summary>
    /// Counts every BattleConfig, not just those with a hero. MakeShowData gives each entry a hero.
    /// </summary>
    public void ShowResStartLoadPlayers()
    {  
        AllPlayerHeros.Clear();
        ResCountPlayers = DataSource.CurrentPlyaerTeam.Count;
        foreach (BattleConfig b in DataSource.CurrentPlyaerTeam)
        {
            SetPlayer player = new SetPlayer();
            player.CreatGo(b, this);
        }
    }
    public void ShowResCheckPlayers()
    {
        LoadCountPlayers++;
        if (LoadCountPlayers >= ResCountPlayers)
        {
            ShowResHasLoadPlayers();
        }
    }

    private void ShowResHasLoadPlayers()
    {
        ShowResCheckBoth();
    }

    public void ShowResCheckEnemy()
    {
        LoadCountEnemys++;
        if (LoadCountEnemys >= ResCountEnemys)
        {
            ShowResHasLoadEnemy();
        }
    }

    public void ShowResHasLoadEnemy()
    {
        ShowResCheckBoth();
    }

    /// <summary>
    /// Same handshake as the Normal path. Both sides must report, and then the counter resets.
    /// </summary>
    private void ShowResCheckBoth()
    {
        _check++;
        if (_check == 2)
        {
            _check = 0;
            ShowFinishAllRes();
        }
    }

    /// <summary>
    /// SetupHeros runs first, so the boss placement adjustment below moves enemies that are already
    /// parented to their seats.
    /// </summary>
    private void ShowFinishAllRes()
    {
        SetupHeros();
	    // The scale comes from the inspector per seat, defaulting to Vector3.one. The lowering by
	    // 2.5 and the push of 1 on z apply to every loaded enemy after it is placed on its seat.
	    if (SetShowGame.BBoss)
	    {
	        foreach (var enemys in AllEnemyHeros)
	        {
	            // The lookup uses RoleData.Seat after EnemyHerosFixSeat has renumbered it. That
	            // value can differ from the inspector seat the scale was stored under.
	            enemys.transform.localScale = _myEnemyScale.ContainsKey(enemys.RoleData.Seat) ? _myEnemyScale[enemys.RoleData.Seat] : Vector3.one;
	            enemys.transform.localPosition = new Vector3(enemys.transform.localPosition.x, enemys.transform.localPosition.y - 2.5f,
	                enemys.transform.localPosition.z - 1);
	        }
	    }
        GameManager.StartGame();
    }

    /// <summary>
    /// Field mode loads players through the normal loader and enemies from
    /// DataSource.MyFieldEnemys, all on wave 1.
    /// </summary>
    public void SetUpFiled()
    {
        ClearData();
        Setup();
        FiledLoadPlayerHeros();
        FiledLoadEnemyHeros();
    }

    private void FiledLoadEnemyHeros()
    {
        AllEnemyHeros.Clear();
        // The expected count is every MyFieldEnemys entry. Each one leads to one CreateGo call.
        ResCountEnemys = DataSource.MyFieldEnemys.Count;
        if (DataSource.MyFieldEnemys != null)
        {
            foreach (var e in DataSource.MyFieldEnemys)
            {
                SetEnemy enemy = new SetEnemy();
                enemy.CreateGo(e.Key.ToString(), e.Value.GetHeroConfigFromSimple(false, 1), this, 1);
            }
        }
    }

    private void FiledLoadPlayerHeros()
    {
        NormalResStartLoadPlayers();
    }

    /// <summary>
    /// Field skips the HasLoad step and goes straight to the shared check.
    /// </summary>
    private void FeildResCheckPlayers()
    {
        LoadCountPlayers++;
        if (LoadCountPlayers >= ResCountPlayers)
        {
            FieldResCheckBoth();
        }
    }

    private void FeildResCheckEnemys()
    {
        LoadCountEnemys++;
        if (LoadCountEnemys >= ResCountEnemys)
        {
            FieldResCheckBoth();
        }
    }

    private void FieldResCheckBoth()
    {
        _check++;
        if (_check >= 2)
        {
            _check = 0;
            FieldFinishRes();
        }
    }



    /// <summary>
    /// Uses the same HP and cooldown boost as PVP before SetupHeros.
    /// </summary>
    private void FieldFinishRes()
    {
        SetPvpMoreHp();
        SetupHeros();
        GameManager.StartGame();
    }



    #region 公共函数

    /// <summary>
    /// Seats are renumbered per wave and row first. Each enemy is then parented to the Seats entry
    /// at index Seat - 1 of its wave's team. Wave must be 1, 2 or 3; otherwise seat stays null and
    /// the next assignment throws. The position is local to the seat, while the rotation copies the
    /// seat's world rotation.
    /// </summary>
    private void SetEnemyHeroPosition()
	{
        var allEnemy = DataSource.JjcCurrentEnemyZhen;
        var _teamsss = AllEnemyHeros;
        EnemyHerosFixSeat();
        var all = DataSource.JjcCurrentEnemyZhen;
		for (int i = 0; i < AllEnemyHeros.Count; i++)
		{
		    SeatManager seat = null;
		    switch (AllEnemyHeros[i].RoleData.Wave)
		    {
			    case 1:
				    seat = EnemyTeam1.Seats[AllEnemyHeros[i].RoleData.Seat - 1];
				    break;
			    case 2:
				    seat = EnemyTeam2.Seats[AllEnemyHeros[i].RoleData.Seat - 1];
				    break;
			    case 3:
				    seat = EnemyTeam3.Seats[AllEnemyHeros[i].RoleData.Seat - 1];
				    break;
		    }
		    AllEnemyHeros[i].RoleData.SeatManager = seat;
		    seat.MyHero = AllEnemyHeros[i];
		    AllEnemyHeros[i].transform.parent = seat.transform;
			// Enemies whose HeroId is in this list sit 4 units below the seat origin. All others
			// sit at the origin. Both are 0.1 forward on z.
			var monsterId = new List<string>(){ "40145","40146","40147","40148"};
			if (!monsterId.Contains(AllEnemyHeros[i].RoleData.HeroId))
			{
				AllEnemyHeros[i].transform.localPosition = new Vector3(0, 0, 0.1f);
			}
			else
			{
				AllEnemyHeros[i].transform.localPosition = new Vector3(0, -4f, 0.1f);	
			}
			
            AllEnemyHeros[i].transform.rotation = seat.transform.rotation;


        }
    }

    /// <summary>
    /// 排列站队
    /// </summary>
    private void PlayerHerosFixSeat()
    {
        // Row 1 heroes are packed into seats 1 upward, and every other row into seats 4 upward,
        // each keeping its seat order. For example, a front row holding seat 3 becomes seat 1, and
        // a back row of 6 and 4 becomes 4 and 5.
        var first = new List<HeroManager>();
        var second = new List<HeroManager>();
        for (var i = 0; i < AllPlayerHeros.Count; i++)
        {
            if (AllPlayerHeros[i].RoleData.Row == 1)
            {
                first.Add(AllPlayerHeros[i]);
            }
            else
            {
                second.Add(AllPlayerHeros[i]);
            }
        }
        first.Sort((a, b) => a.RoleData.Seat - b.RoleData.Seat);
        second.Sort((a, b) => a.RoleData.Seat - b.RoleData.Seat);
        for (var i = 0; i < first.Count; i++)
        {
            first[i].RoleData.Seat = i + 1;
        }
        for (var i = 0; i < second.Count; i++)
        {
            second[i].RoleData.Seat = i + 4;
        }
    }
    /// <summary>
    /// Same packing as PlayerHerosFixSeat, done separately for each of waves 1 to 3. Enemies with
    /// any other wave are not renumbered. Every front-row enemy after the first also gets its
    /// BoxCollider resized to 5 by 5 by 2, so those prefabs need a BoxCollider.
    /// </summary>
    private void EnemyHerosFixSeat()
    {
        var firstW1 = new List<HeroManager>();
        var secondW1 = new List<HeroManager>();
        var firstW2 = new List<HeroManager>();
        var secondW2 = new List<HeroManager>();
        var firstW3 = new List<HeroManager>();
        var secondW3 = new List<HeroManager>();
        for (var i = 0; i < AllEnemyHeros.Count; i++)
        {
            switch (AllEnemyHeros[i].RoleData.Wave)
            {
                case 1:
                    if (AllEnemyHeros[i].RoleData.Row == 1)
                    {
                        firstW1.Add(AllEnemyHeros[i]);
                    }
                    else
                    {
                        secondW1.Add(AllEnemyHeros[i]);
                    }
                    break;
                case 2:
                    if (AllEnemyHeros[i].RoleData.Row == 1)
                    {
                        firstW2.Add(AllEnemyHeros[i]);
                    }
                    else
                    {
                        secondW2.Add(AllEnemyHeros[i]);
                    }
                    break;
                case 3:
                    if (AllEnemyHeros[i].RoleData.Row == 1)
                    {
                        firstW3.Add(AllEnemyHeros[i]);
                    }
                    else
                    {
                        secondW3.Add(AllEnemyHeros[i]);
                    }
                    break;
            }

        }
        firstW1.Sort((a, b) => a.RoleData.Seat - b.RoleData.Seat);
        secondW1.Sort((a, b) => a.RoleData.Seat - b.RoleData.Seat);
        firstW2.Sort((a, b) => a.RoleData.Seat - b.RoleData.Seat);
        secondW2.Sort((a, b) => a.RoleData.Seat - b.RoleData.Seat);
        firstW3.Sort((a, b) => a.RoleData.Seat - b.RoleData.Seat);
        secondW3.Sort((a, b) => a.RoleData.Seat - b.RoleData.Seat);
        for (var i = 0; i < firstW1.Count; i++)
        {
            firstW1[i].RoleData.Seat = i + 1;
            if (i > 0)
            {
                firstW1[i].GetComponent<BoxCollider>().size = new UnityEngine.Vector3(5, 5, 2);
            }
        }
        for (var i = 0; i < secondW1.Count; i++)
        {
            secondW1[i].RoleData.Seat = i + 4;
        }
        for (var i = 0; i < firstW2.Count; i++)
        {
            firstW2[i].RoleData.Seat = i + 1;
            if (i > 0)
            {
                firstW2[i].GetComponent<BoxCollider>().size = new UnityEngine.Vector3(5, 5, 2);
            }
        }
        for (var i = 0; i < secondW2.Count; i++)
        {
            secondW2[i].RoleData.Seat = i + 4;
        }
        for (var i = 0; i < firstW3.Count; i++)
        {
            firstW3[i].RoleData.Seat = i + 1;
            if (i > 0)
            {
                firstW3[i].GetComponent<BoxCollider>().size = new UnityEngine.Vector3(5, 5, 2);
            }
        }
        for (var i = 0; i < secondW3.Count; i++)
        {
            secondW3[i].RoleData.Seat = i + 4;
        }
    }
    /// <summary>
    /// After packing, each hero is parented to the PlayerTeam seat at index Seat - 1 and given that
    /// seat's world position and rotation. Seat is then replaced by the SeatManager's own SeatNum,
    /// which StoreAllPlayerHeros later uses as its key.
    /// </summary>
    private void SetPlayerHeroPosition(List<HeroManager> list)
    {
        PlayerHerosFixSeat();
        for (int i = 0; i < list.Count; i++)
        {
            SeatManager seat = PlayerTeam.Seats[list[i].RoleData.Seat - 1];
            seat.MyHero = list[i];
            list[i].RoleData.SeatManager = seat;
            list[i].transform.parent = seat.transform;
            list[i].transform.position = seat.transform.position;
            list[i].transform.rotation = seat.transform.rotation;
            list[i].RoleData.Seat = seat.SeatNum;
        }
    }

    //技能部分
    private void SkillSetup()
    { 
        SkillBiSha.Setup();
        SkillLeaderData.Setup();
        SkillFuJiangData.Setup();
        SkillLianXie.Setup();
    }

    /// <summary>
    /// 设置UI页面
    /// </summary>
    private void SetUi(IEnumerable<HeroManager> list)
    {
        List<HeroManager> first = new List<HeroManager>();
        List<HeroManager> second = new List<HeroManager>();
        List<HeroManager> x = new List<HeroManager>();
        foreach (HeroManager i in list)
        {
            if (i.RoleData.Seat <= 3)
            {
                first.Add(i);
            }
            else
            {
                second.Add(i);
            }
        }
        if (first.Count == 0 || second.Count == 0)
        {
            if (first.Count == 0)
            {
                second.Reverse();
                foreach (HeroManager s in second)
                {
                    SetUi(s);
                }
            }
            else
            {
                first.Reverse();
                foreach (HeroManager f in first)
                {
                    SetUi(f);
                }
            }
            return;
        }

        if (first.Count <= second.Count)
        {
            for (int i = 0,j = first.Count; i < j; i++)
            {
                x.Add(first[0]);
                x.Add(second[0]);
                first.RemoveAt(0);
                second.RemoveAt(0);
            }
            if (second.Count != 0)
            {
                x.AddRange(second);
            }
        }
        else
        {
            for (int i = 0,j = second.Count; i < j; i++)
            {
                x.Add(first[0]);
                x.Add(second[0]);
                first.RemoveAt(0);
                second.RemoveAt(0);
            }
            if (first.Count != 0)
            {
                x.AddRange(first);
            }
        }
        x.Reverse();
        foreach (HeroManager k in x)
        {
            SetUi(k);
        }
    }
    /// <summary>
    /// 根据不同seat设置UI不同小框框
    /// </summary>
    private void SetUi(HeroManager hero)
    {
        _seatNum ++;
        UISeat seat = UiSkillManager.Seats[_seatNum];
		if (hero.RoleData.Type == -1)
		{
			seat.FrameKuang.spriteName = "zhandoutouxiangkuangdesat";
		}
        var id = "C" + hero.RoleData.HeroId;
        seat.HeroIcon.mainTexture = Resources.Load("FightHeroIcon/" + id) as Texture;
        hero.RoleData.UiHpBloodBar = seat.Hp;
        var hp = hero.BloodBarOp.GetComponent<BloodBarOp>();
        hp.UiHpSprite = seat.Hp;
        hero.RoleData.UiSeat = seat;
        hp.MyUiSeat = seat;
        seat.Setup(hero);
        seat.SetupBeiDong();
    }

    //对角色的操作
    //角色配置技能

    /// <summary>
    /// 角色配置附将技能
    /// </summary>
    private void SetFuJiangSkill(HeroManager o)
    {
        o.DataManager.MySpeciaSkill = SkillFuJiangData.GetFuJiangJiNeng(o);
    }
    /// <summary>
    /// 角色配置连携技能
    /// </summary>
    private void SetLianXieSkill(HeroManager o)
	{
		o.DataManager.MyLianXieSkill = SkillLianXie.GetLianXieJiNeng(o);
	}
	/// <summary>
	/// 角色配置杀技
	/// </summary>
	private void SetBiShaSkill(HeroManager o)
    {
        if (o.RoleData.IsBeiDongSkill == 1)
        {
			if (XiaoBing.Contains(o.RoleData.HeroId))
			{
				return;
			}
            o.DataManager.CheckDF += SkillBiSha.JueXingJiNeng;
            o.DataManager.CheckAfterHitEnemy += SkillBiSha.JueXingJiNeng;
        }
        SkillBiSha.GetSkill(o);
    }
    /// <summary>
    /// 角色配置统帅技
    /// </summary>
    private void SetLeaderSkill(HeroManager o)
    {
        // Only heroes of Type 1 or -1 receive a leader skill. Everyone else keeps whatever
        // MySkillLeader held before.
        if (o.RoleData.Type == 1 || o.RoleData.Type == -1)
        {
            o.GetComponent<DataManager>().MySkillLeader = SkillLeaderData.GetLeaderSkill(o);
        }
    }

    //赋值技能
    private void SetAllHeroUseSkill()
    {
        // Runs after every skill has been attached in SetupHeros, so SetSkill sees the final skill
        // set for each hero.
        foreach (var heroManager in AllPlayerHeros)
        {
            heroManager.DataManager.SetSkill();
        }
        foreach (var heroManager in AllEnemyHeros)
        {
            heroManager.DataManager.SetSkill();
        }
    }

    //设置PreLoard
    private void SetAllHeroPreLoadArrow()
    {
        foreach (var hero in AllPlayerHeros)
        {
            hero.AttackEffectCreator.PreLoardArrow();
        }
        foreach (var hero in AllEnemyHeros)
        {
            hero.AttackEffectCreator.PreLoardArrow();
        }
    }

    /// <summary>
    /// Assigns the static list objects themselves, not copies. Later changes to HeroManager's
    /// lists, including ClearData at the next battle, show up in the teams.
    /// </summary>
    private void SetTeamInfo()
    {
        PlayerTeam.MyHeros = HeroManager.PlayerHeros;
        EnemyTeam1.MyHeros = HeroManager.Enemy1Heros;
        EnemyTeam2.MyHeros = HeroManager.Enemy2Heros;
        EnemyTeam3.MyHeros = HeroManager.Enemy3Heros;
    }
    #endregion
    /// <summary>
    /// 单机模式出生
    /// </summary>
    public class SetPlayer
    {

        /// <summary>
        /// battle的数据
        /// </summary>
        private BattleConfig _battleConfig;
        /// <summary>
        /// The owning setup whose lists and check methods Finish updates.
        /// </summary>
        GameSetup _gameSetup;

        /// <summary>
        /// A null hero returns before anything is requested, matching the loaders' counts, which
        /// leave such entries out. Otherwise FinishLoadPlay runs when ResManager delivers the
        /// model.
        /// </summary>
        public void CreatGo(BattleConfig config, GameSetup gameSetup)
        {
            _gameSetup = gameSetup;
            _battleConfig = config;
            if (_battleConfig.hero == null)
            {
                return;
            }
            ResManager.Instance.getHeorRes(_battleConfig.hero.CardId, FinishLoadPlay);
        }
        public void CreatGoById(string heroid, GameSetup gameSetup)
        {
            _gameSetup = gameSetup;
            ResManager.Instance.getHeorRes(heroid, FinishLoadPlay);
        }
        /// <summary>
        /// Appends the hero and reports it to the check method for the current GAMEMODE. LIMIT
        /// shares the Normal check. Any unlisted mode throws after the hero has already been added.
        /// </summary>
        private void Finish(HeroManager hero)
        {
            hero.GameManager = _gameSetup.GameManager;
            _gameSetup.AllPlayerHeros.Add(hero);
            switch (GameManager.GAMEMODE)
            {
                case GameManager.GameMODE.NORMAL:
                    _gameSetup.NormalResCheckPlayers();
                    break;
                case GameManager.GameMODE.PVP:
                    _gameSetup.PvpResCheckPlayers();
                    break;
                case GameManager.GameMODE.INFINITI:
                    _gameSetup.InfiResCheckPlayers();
                    break;
                case GameManager.GameMODE.LIMIT:
                    _gameSetup.NormalResCheckPlayers();
                    break;
                case GameManager.GameMODE.EXPERIENCE:
                    _gameSetup.ExperienceResCheckPlayers();
                    break;
                case GameManager.GameMODE.BOSS:
                    _gameSetup.BossResCheckPlayers();
                    break;
                case GameManager.GameMODE.SHOWGAME:
                    _gameSetup.ShowResCheckPlayers();
                    break;
                case GameManager.GameMODE.FIELD:
                    _gameSetup.FeildResCheckPlayers();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void FinishLoadPlay(ResLoader data)
        {
            // A seat of 0 stops here. No model is instantiated and no load is reported.
            if (_battleConfig.seat == 0)
            {
                return;
            }
            GameObject om;
            // Local prefabs are instantiated as they are. A model from an asset bundle is spawned
            // at height 100 until SetPlayerHeroPosition moves it onto its seat.
            if (data.resType == ResLoader.SourceType.LOCAL)
            {
                om = Instantiate(data.gameObj) as GameObject;
            }
            else
            {
                om = Instantiate(data.www.assetBundle.mainAsset, new Vector3(0, 100, 0), default(Quaternion)) as GameObject;
            }
            // If the cast fails, nothing is configured or reported.
            if (om == null)
            {
                return;
            }
            om.tag = "Player";
            RoleData rd = om.GetComponent<RoleData>();
            rd.SystemId = _battleConfig.hero._id;
            rd.tag = "Player";
            rd.EnemyTag = "Enemy";
            rd.Team = _gameSetup.PlayerTeam;
            rd.HeroId = _battleConfig.hero.CardId;
            if (_gameSetup._soundDictionary.ContainsKey(rd.HeroId))
            {
                rd.Sound = _gameSetup._soundDictionary[rd.HeroId];
            }
            rd.Name = _battleConfig.hero.Name;
			rd.Sex = _battleConfig.hero.BaseData.Sex;
			rd.Quality = _battleConfig.hero.LvData.Quality;
            rd.Level = _battleConfig.hero.Level;
            rd.Character = _battleConfig.hero.Character;
            rd.Type = _battleConfig.hero.Type;
            rd.FightValue = _battleConfig.hero.HeroFightNum();
            // Each Type 1 hero overwrites LeaderHero, so the last one to load is kept.
            if (rd.Type == 1)
            {
                _gameSetup.LeaderHero = rd;
            }
            rd.ATK = _battleConfig.hero.GetAtkData();
            rd.BaseATK = rd.ATK;
            // An AttackTime below 0.4, including 0, falls back to the per-character rate from
            // DataSource.
            if (_battleConfig.hero.CardsBattle.AttackTime < 0.4f)
            {
                rd.AttackRate_Base = DataSource.GetAttackRate(rd.Character);
            }
            else
            {
                rd.AttackRate_Base = _battleConfig.hero.CardsBattle.AttackTime;
            }
            // For example, a base of 1.2 with a roll of 0.05 gives 1.25. AttackCount_Use is then 1
            // / 1.25, or 0.8, and AttackCount_Base is 1 / 1.2 rounded to 0.83.
            var atkRateLn = rd.AttackRate_Base + Random.Range(-0.1f, 0.1f);
            var atkRateRo = Math.Round(atkRateLn, 2);
            rd.AttackRate_Use = atkRateRo;  //加减0.1的抖动

            rd.AttackCount_Base = Math.Round(1 / rd.AttackRate_Base,2);
            rd.AttackCount_Use = Math.Round(1 / rd.AttackRate_Use, 2); // 受加速減速
            rd.Critical = (int)_battleConfig.hero.CardsBattle.Crit;
            rd.CriticalAdd = _battleConfig.hero.CardsBattle.CritHit;
            rd.Dodge = (int)_battleConfig.hero.CardsBattle.Dodge;
            rd.DF = _battleConfig.hero.CardsBattle.Defense;
            rd._aSkillDamageValue = 1;
            rd.BreakGuard = (int)_battleConfig.hero.CardsBattle.SunderArmor;
            rd.JustXiXue = _battleConfig.hero.CardsBattle.Absorption;
            rd.XiXueRate = _battleConfig.hero.CardsBattle.PercentageAbsorption;
            rd.RecoverRate = _battleConfig.hero.CardsBattle.RecoveryPpercentage;
            rd.Hit = (int)_battleConfig.hero.CardsBattle.Hit;
            rd.DodgeCorrect = _battleConfig.hero.LvData.DodgeRateCorrection;
            rd.AntiCritical = (int)_battleConfig.hero.CardsBattle.Antiknock;
            rd.CriticalCorrect = _battleConfig.hero.LvData.CritRateCorrection;
            rd.AtkRate = _battleConfig.hero.LvData.AttackInit;
            rd.SkillPower = _battleConfig.hero.CardsBattle.Method;
            // The correction is a percentage: 15 becomes 0.15, the same reduction for physical and
            // for skill damage.
            rd._aSubPhyDamage = _battleConfig.hero.CardsBattle.AvoidInjuryRateCorrection * 0.01f;
            rd._aSubSkillDamage = _battleConfig.hero.CardsBattle.AvoidInjuryRateCorrection * 0.01f;
            rd.Country = _battleConfig.hero.Country;
            rd.HpMax = (int)_battleConfig.hero.GetHpData();
            rd.BaseHp = rd.HpMax;
            rd.Mode = _battleConfig.hero.Mode;
            rd.Seat = _battleConfig.seat;

            // A hero without SkillKill is marked passive (1). Its skill data, cooldown and leader
            // or vice skill fields are left as the prefab set them.
            if (_battleConfig.hero.LvData.SkillKill == null)
            {
                rd.IsBeiDongSkill = 1;
            }
            else
            {
                rd.SkillName = _battleConfig.hero.LvData.SkillKill.Name;
                rd.SkillDescribe = _battleConfig.hero.LvData.SkillKill.Desc;
                rd.IsBeiDongSkill = _battleConfig.hero.LvData.SkillKill.IsBeiDongSkill;
                rd.SkillCD_Base = _battleConfig.hero.LvData.SkillKill.SkillCD;
                rd.SkillCD_Use = _battleConfig.hero.LvData.SkillKill.SkillCD;
                rd.SkillTargetType = _battleConfig.hero.LvData.SkillKill.SkillTargetType;
                rd.SkillType = _battleConfig.hero.LvData.SkillKill.SkillType;
                rd.SkillDataBiSha = _battleConfig.hero.GetSkillKillData();
                rd.SkillDataLeader = _battleConfig.hero.GetSkillCaptionData();
                rd.SkillLeader = _battleConfig.hero.LvData.SkillCaptain;
                rd.SkillBiSha = _battleConfig.hero.LvData.SkillKill;
                rd.SkillDataSpecial = _battleConfig.hero.GetSkillViceData();
                rd.SkillFuJiang = _battleConfig.hero.LvData.SkillVice;
            }

            // Seats 1 to 3 are the front row (1) and 4 to 6 the back row (2). Any other seat
            // leaves Row unchanged. PlayerHerosFixSeat relies on Row to pack seats.
            switch (rd.Seat)
            {
                case 1:
                    rd.Row = 1;
                    break;
                case 2:
                    rd.Row = 1;
                    break;
                case 3:
                    rd.Row = 1;
                    break;
                case 4:
                    rd.Row = 2;
                    break;
                case 5:
                    rd.Row = 2;
                    break;
                case 6:
                    rd.Row = 2;
                    break;
            }

            Finish(om.GetComponent<HeroManager>());
        }
    }
    /// <summary>
    /// 客户端模式出生敌人
    /// </summary>
    public class SetEnemy
    {
        /// <summary>
        /// Config captured by CreateGo and read when the model arrives. Its AttackTime may be
        /// overwritten in FinishLoadEnemy.
        /// </summary>
        private HeroConfig _heroInfo;
        /// <summary>
        /// Seat as a string key from the wave data. It is parsed with int.Parse when the model
        /// arrives.
        /// </summary>
        string _seat;
        private int raw=0;
        private GameSetup _gameSetup;
        /// <summary>
        /// One-based wave number that selects the enemy team and seat row set.
        /// </summary>
        private int _w;
        private HeroSimpleConfig _heroSimpleConfig;
        /// <summary>
        /// A null config counts as loaded right away and requests nothing. Every shown caller
        /// passes a wave, so the default of 0 is not used here.
        /// </summary>
        public void CreateGo(string seat, HeroConfig info, GameSetup gameSetup, int wave=0)
        {
            if (info == null)
            {
                gameSetup.LoadCountEnemys++;
                return;
            }
            _seat = seat;
            _gameSetup = gameSetup;
            _w = wave;
            _heroInfo = info;
            ResManager.Instance.getHeorRes(info.CardId, FinishLoadEnemy);
        }
        /// <summary>
        /// Same dispatch as SetPlayer.Finish, using the enemy check methods. NORMAL and LIMIT both
        /// go to NoralResCheckEnemy.
        /// </summary>
        private void Finish(HeroManager hero)
        {
            hero.GameManager = _gameSetup.GameManager;
            _gameSetup.AllEnemyHeros.Add(hero.GetComponent<HeroManager>());
            switch (GameManager.GAMEMODE)
            {
                case GameManager.GameMODE.NORMAL:
                    _gameSetup.NoralResCheckEnemy();
                    break;
                case GameManager.GameMODE.PVP:
                    _gameSetup.PvpResCheckEnemys();
                    break;
                case GameManager.GameMODE.INFINITI:
                    _gameSetup.InfiResCheckEnemys();
                    break;
                case GameManager.GameMODE.LIMIT:
                    _gameSetup.NoralResCheckEnemy();
                    break;
                case GameManager.GameMODE.BOSS:
                    _gameSetup.BossResCheckEnemys();
                    break;
                case GameManager.GameMODE.EXPERIENCE:
                    _gameSetup.ExperienceResCheckEnemys();
                    break;
                case GameManager.GameMODE.SHOWGAME:
                    _gameSetup.ShowResCheckEnemy();
                    break;
                case GameManager.GameMODE.FIELD:
                    _gameSetup.FeildResCheckEnemys();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

        }

        /// <summary>
        /// Mirrors SetPlayer.FinishLoadPlay, with no seat-0 early return: both local and bundled
        /// models are instantiated, and a failed cast returns without reporting.
        /// </summary>
        private void FinishLoadEnemy(ResLoader data)
        {
            GameObject om;
            if (data.resType == ResLoader.SourceType.LOCAL)
            {
                om = Instantiate(data.gameObj) as GameObject;
            }
            else
            {
                om = Instantiate(data.www.assetBundle.mainAsset, new Vector3(0, 100, 0), default(Quaternion)) as GameObject;
            }
            if (om == null)
            {
                return;
            }
            om.tag = "Enemy";
            RoleData rd = om.GetComponent<RoleData>();
            rd.HeroId = _heroInfo.CardId;
            if (_gameSetup._soundDictionary.ContainsKey(rd.HeroId))
            {
                rd.Sound = _gameSetup._soundDictionary[rd.HeroId];
            }
            rd.SystemId = _heroInfo._id;
            rd.tag = "Enemy";
            rd.EnemyTag = "Player";
            rd.Quality = _heroInfo.LvData.Quality;
            rd.Type = _heroInfo.Type;
            rd.Level = _heroInfo.Level;
            rd.Name = _heroInfo.Name;
			// IsDropItem comes from the prefab's RoleData. Quality and Level are already copied
			// above, so the drop entry gets this enemy's values.
			if (rd.IsDropItem)
			{
                _gameSetup.DropHeros.Add(_heroInfo);
			    _gameSetup.DropHerosQu.Add(rd.Quality);
				_gameSetup.DropSystem.AddDropCard(rd.HeroId,rd.Quality,rd.Level,rd.Name);
			}
            rd.Sex = _heroInfo.BaseData.Sex;
            rd.Character = _heroInfo.Character;
            rd.ATK = _heroInfo.GetAtkData();
            rd.BaseATK = rd.ATK;
            rd.Critical = (int)_heroInfo.CardsBattle.Crit;
            rd.CriticalAdd = _heroInfo.CardsBattle.CritHit;
            rd.Dodge = (int)_heroInfo.CardsBattle.Dodge;
            // Outside show mode, AttackTime on the caller's HeroConfig is replaced with the value
            // from the base config for this CardId. The inspector value used in show mode is kept.
            if (GameManager.GAMEMODE != GameManager.GameMODE.SHOWGAME)
            {
                _heroInfo.CardsBattle.AttackTime = UIDataManager.Instance.GetHeroBaseConfigByID(_heroInfo.CardId).CardsToSimple()
                        .GetHeroConfigFromSimple(false, 1)
                        .CardsBattle.AttackTime;
            }
            if (_heroInfo.CardsBattle.AttackTime < 0.4f)
            {
                rd.AttackRate_Base = DataSource.GetAttackRate(rd.Character);
            }
            else
            {
                rd.AttackRate_Base = _heroInfo.CardsBattle.AttackTime;
            }
            var atkRateLn = rd.AttackRate_Base + Random.Range(-0.1f, 0.1f);
            var atkRateRo = Math.Round(atkRateLn, 2);
            rd.AttackRate_Use = atkRateRo;  //加减0.1的抖动

            rd.AttackCount_Base = Math.Round(1 / rd.AttackRate_Base,2);
            rd.AttackCount_Use = Math.Round(1 / rd.AttackRate_Use, 2);
            rd.DF = _heroInfo.CardsBattle.Defense;
            rd._aSubPhyDamage = _heroInfo.CardsBattle.AvoidInjuryRateCorrection * 0.01f;
            rd._aSubSkillDamage = _heroInfo.CardsBattle.AvoidInjuryRateCorrection * 0.01f;
            rd._aSkillDamageValue = 1;
            rd.JustXiXue = _heroInfo.CardsBattle.Absorption;
            rd.XiXueRate = _heroInfo.CardsBattle.PercentageAbsorption;
            rd.RecoverRate = _heroInfo.CardsBattle.RecoveryPpercentage;
            rd.Hit = (int)_heroInfo.CardsBattle.Hit;
            rd.DodgeCorrect = _heroInfo.LvData.DodgeRateCorrection;
            rd.BreakGuard = (int)_heroInfo.CardsBattle.SunderArmor;
            rd.AntiCritical = (int)_heroInfo.CardsBattle.Antiknock;
            rd.CriticalCorrect = _heroInfo.LvData.CritRateCorrection;
            rd.SkillPower = (int)_heroInfo.CardsBattle.Method;
            rd.AtkRate = _heroInfo.LvData.AttackInit;
            rd.Country = _heroInfo.Country;
            rd.HpMax = (int)_heroInfo.GetHpData();
            rd.BaseHp = rd.HpMax;
            // Mode is fixed to 0 for enemies instead of being copied from config.
            rd.Mode = 0;
            rd.Wave = _w;
            // The seat key must be numeric, or int.Parse throws FormatException.
            rd.Seat = int.Parse(_seat);
			// Without SkillKill, an enemy is marked non-passive (0), the opposite of the player
			// default.
			if (_heroInfo.LvData.SkillKill != null)
			{
				rd.SkillName = _heroInfo.LvData.SkillKill.Name;
				rd.SkillCD_Base = _heroInfo.LvData.SkillKill.SkillCD;
				rd.SkillCD_Use = _heroInfo.LvData.SkillKill.SkillCD;
				rd.SkillTargetType = _heroInfo.LvData.SkillKill.SkillTargetType;
				rd.IsBeiDongSkill = _heroInfo.LvData.SkillKill.IsBeiDongSkill;
				rd.SkillType = _heroInfo.LvData.SkillKill.SkillType;
				rd.SkillBiSha = _heroInfo.LvData.SkillKill;
                // In PVP and Experience, enemies get player-style kill and leader data. In other
                // modes they get enemy kill data and no leader data.
                if (GameManager.GAMEMODE == GameManager.GameMODE.PVP || GameManager.GAMEMODE == GameManager.GameMODE.EXPERIENCE)
                {
                    rd.SkillDataBiSha = _heroInfo.GetSkillKillData();
                    rd.SkillDataLeader = _heroInfo.GetSkillCaptionData();
                    rd.SkillLeader = _heroInfo.LvData.SkillCaptain;
                }
                else
                {
                    rd.SkillDataBiSha = _heroInfo.GetEnemySkillKillData();
                }
				rd.SkillDataSpecial = _heroInfo.GetSkillViceData();
				rd.SkillFuJiang = _heroInfo.LvData.SkillVice;
			}
			else
			{
				rd.IsBeiDongSkill = 0;
			}
            // Waves outside 1 to 3 leave Team as the prefab set it.
            switch (rd.Wave)
            {
                case 1:
                    rd.Team = _gameSetup.EnemyTeam1;
                    break;
                case 2:
                    rd.Team = _gameSetup.EnemyTeam2;
                    break;
                case 3:
                    rd.Team = _gameSetup.EnemyTeam3;
                    break;
            }
            // Same seat-to-row mapping as for players. EnemyHerosFixSeat depends on it.
            switch (rd.Seat)
            {
                case 1:
                    rd.Row = 1;
                    break;
                case 2:
                    rd.Row = 1;
                    break;
                case 3:
                    rd.Row = 1;
                    break;
                case 4:
                    rd.Row = 2;
                    break;
                case 5:
                    rd.Row = 2;
                    break;
                case 6:
                    rd.Row = 2;
                    break;
            }
            Finish(om.GetComponent<HeroManager>());
        }
    }
}
