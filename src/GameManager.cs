/*
 * Runs one battle scene as a set of per-mode state machines. The static GAMEMODE is chosen before
 * the scene loads, and Start uses it to pick the GameSetup routine that builds the teams.
 * StartGame then waits one frame and moves the matching mode's state to Setup. Each mode has a
 * state property whose setter runs the side effect for the new state, so callers move the battle
 * along by assigning states. Results arrive through GetGameWinMs, which sends them to a per-mode
 * coroutine that starts the next enemy fight, the next tower wave, or the final win or loss flow.
 * The shared GameWin and GameOver flags stop a win and a loss from both completing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PureMVC.Patterns;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// One instance exists per battle scene, and Awake publishes it through the static Instace and
/// Instance references. Collaborators such as TeamMainManager, PlotManagerCom and NewBattleWin are
/// scene references assigned in the inspector, and most methods use them without a null check.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static, so the value survives scene loads. LoadBossMode writes BOSS here before loading a
    /// fight level, and Start, WaitOne, GetGameWinMs, TimeOver and the exit methods all branch on
    /// it.
    /// </summary>
    public static GameMODE GAMEMODE;


    public static GameManager Instace;

    private void Awake()
    {
        // Both static references point at the newest instance. Awake runs before any Start, so
        // other components can reach this manager from their own Start; Start assigns Instace
        // again.
        Instace = Instance = this;
    }

    /// <summary>
    /// Backing field for NormalGameState. Writing it directly skips the setter's side effects, and
    /// the setter compares against it to ignore repeated assignments.
    /// </summary>
    public GameNormalstate NormalGameStep;

    public GameInfiniti InfinitiGameStep;

    /// <summary>
    /// Zero-based index of the current tower wave in INFINITI mode. ReLoadEnemyRes increments it,
    /// and the wave label and DupPrizeView show Wave + 1.
    /// </summary>
    public int Wave;

    /// <summary>
    /// Last valid wave index, set in Start to PaTaZhenConfigs.Count - 1. With five configs it is 4,
    /// so waves 0 to 4 are fought and the win comes when Wave reaches 5.
    /// </summary>
    public int WaveMax;

    public bool BInfinitiWin;

    public GameBossstate GameBossStep;

    public GameFieldState GameFieldStep;

    public GameExperiencestate GameExperiencestep;

    public GameShowstate GameShowstep;

    public GamePvpstate GamePvpStep;

    /// <summary>
    /// Progress of the teaching sequence in Teach: 0 before the first lesson, 1 afterwards.
    /// </summary>
    private int step;

    private bool isReatSendMsg;

    public GameObject CurrentScence;

    public HeroManager TargetPlayer1;

    public HeroManager TargetPlayer2;

    public HeroManager TargetEnemy1;

    public HeroManager TargetEnemy2;

    /// <summary>
    /// 初始化重复次数
    /// </summary>
    public int RepeatCount;

    /// <summary>
    /// Which of the three enemy teams is active in NORMAL and LIMIT battles (1 to 3).
    /// EnemyTeamIdle, EnemyPlaySpineAni_Win, SetEnemyTeamPos and the result coroutines all select
    /// by it; other modes keep it at 1.
    /// </summary>
    public int FightNum = 1;

    /// <summary>
    /// 当前战斗恢复位置
    /// </summary>
    public Vector3 FightRecoverPos1;

    public Vector3 FightRecoverPos2;

    public Vector3 FightRecoverPos3;

    /// <summary>
    /// 当前的
    /// </summary>
    public Vector3 FightRecoverPosCurrent;

    /// <summary>
    /// Enemies picked by SetTheDrapCard to carry a drop card, refilled each time a Fight reply
    /// arrives.
    /// </summary>
    public List<HeroManager> DropHeroList = new List<HeroManager>();

    /// <summary>
    /// 可以使用技能
    /// </summary>
    public bool SkillCanUse;

    /// <summary>
    /// 计时器已经自动结束
    /// </summary>
    public bool HasTimeOver;

    /// <summary>
    /// 关卡-是否已经结束
    /// </summary>
    public bool HasGameOver;

    /// <summary>
    /// 新手关卡结束
    /// </summary>
    public bool XinShouFinish;

    /// <summary>
    /// Set by the server callbacks, or directly in SHOWGAME. WinStep in tower mode waits on it
    /// before loading the next wave, and ReStart clears it for the next reply.
    /// </summary>
    public bool HasGetServerMs;

    public bool HasRepeatSendMS;

    public bool MyGameStart;

    public int BossId;

    /// <summary>
    /// boss是否出现了
    /// </summary>
    public bool HasBoss;

    /// <summary>
    /// 得到了boss数据
    /// </summary>
    public bool HasGetBossData;

    public Transform BloodBarManager;

    public Transform Tomb;

    public UIPanel ScreenFade;

    //动态图集
    public UIAtlas UIAtlas;

    //技能相机
    public GameObject SkillCamera;

    /// <summary>
    /// Builds the teams per mode and exposes the hero lists (AllPlayerHeros, AllEnemyHeros,
    /// PlayerTeam) and cooldown data read throughout this class.
    /// </summary>
    public GameSetup GameSetup;

    #region 对应不同组件

    public PlotManagerInfinite PlotManagerInfinite;

    public PlotManagerCom PlotManagerCom;

    public PlotManagerNormal PlotManagerNormal;

    public UiSkillManager UiSkillManager;

    public MainCameraManager MainCameraManager;

    public GuideMananger GuideMameger;

    public FightResultManager FightResultManager;

    public EffectImageManager EffectImageManager;

    public TeamMainManager TeamMainManager;

    public PlotManagerBoss PlotManagerBoss;

    #endregion

    #region 新手引导组件

    /// <summary>
    /// 是否重新走战斗升级流程
    /// </summary>
    public bool NeedShengji;

    private int _clv;

    private int _tlv;

    private int _clead;

    private int _tlead;

    private int _tanlent;

    #endregion

    #region QA

    public bool IsTest;

    public bool TeachTur;

    public int TeachStep;

    #endregion

    public bool GameFightStart;

    public bool GameOver;

    public bool GameWin;

    public bool GameInfi;

    public bool HasSendMsToServer;

    /// <summary>
    /// Holds an optional callback taking a hero and a number.
    /// </summary>
    private Action<HeroManager, int> _atkUpAction;

    public static GameManager Instance = null;

    private void Start()
    {
        DataSource.RefreshRoleInfo = false;
        Instace = this;
        MyGameStart = true;
        HasGetServerMs = false;
        DataSource.GameManager = this;
        DataSource.BWaitToOpenTreasure = false;

        // Three recovery points 30 units apart, one per enemy fight. SetupNormalContinue and
        // SetupShowGame copy the first into FightRecoverPosCurrent, and SetupFight2 copies the
        // second.
        FightRecoverPos1 = new Vector3(-19.5f, 0, 0);
        FightRecoverPos2 = new Vector3(11.5f, 0, 0);
        FightRecoverPos3 = new Vector3(41.5f, 0, 0);

        // Hides any result panel before setup, so a panel left open from the previous battle is
        // not shown over the new one.
        CloseResultPanel();
        //根据战斗类型，配置小节数据;
        switch (GAMEMODE)
        {
            case GameMODE.NORMAL:
                GameSetup.SetupNormal();
                break;
            case GameMODE.PVP:
                GameSetup.SetupPvp();
                break;
            case GameMODE.INFINITI:
                // Tower battles start at wave 0. WaveMax is the last config index, the bound
                // ReLoadEnemyRes checks after each cleared wave.
                Wave = 0;
                WaveMax = DataSource.PaTaZhenConfigs.Count - 1;
                GameSetup.SetupInfiniti();
                break;
            case GameMODE.LIMIT:
                // LIMIT, BOSS, SHOWGAME and EXPERIENCE preset the clock to 100 before setup.
                // NORMAL, PVP, INFINITI and FIELD leave it to their own timer start.
                PlotManagerCom.Clock.Time = 100;
                var chapter = DataSource.CurrentEnemyZhen.Chapter;
                var stage = DataSource.CurrentEnemyZhen.Stage;
                // LIMIT asks the server for the fight result here, using the formation's chapter
                // and stage. NORMAL does the same later in SetupNormal, using the UI selection
                // instead. The reply fills the reward data and then chooses which enemies drop
                // cards.
                Cmds1.Fight(chapter, stage, delegate(FightCallBackConfig info) {
                    DataSource.RewardForShow = UIDataManager.Instance.GetRewardFromString(info.DropMessage);
                    DataSource.GetFightReward(DataSource.RewardForShow, false);
                    DataSource.GetTempRoleInfo(info.RoleInfo);
                    SetTheDrapCard();
                });
                GameSetup.SetupNormal();
                break;
            case GameMODE.BOSS:
                PlotManagerCom.Clock.Time = 100;
                GameSetup.SetupBoss();
                break;
            case GameMODE.SHOWGAME:
                PlotManagerCom.Clock.Time = 100;
                GameSetup.SetupShowGame();
                break;
            case GameMODE.EXPERIENCE:
                PlotManagerCom.Clock.Time = 100;
                GameSetup.SetupExperience();
                break;
            case GameMODE.FIELD:
                GameSetup.SetUpFiled();
                break;
            default:
                // A mode missing from this switch stops scene start-up with an exception.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        // Marks setup as done. Then it lays out the skill grid, tells the scene it is ready,
        // preloads skill effect images and fixes a leader hero. WaitOne runs last so every object
        // has been configured before the first state change.
        FinishSetup = true;
        //恢复动画时间
        DataSource.AnimationTimeNor = true;

        UiGrid();
        SceneControl.Instance.SceneFightReady();
        PreLoadInfo();
        SetComInfo();
        StartCoroutine(WaitOne());
    }

    /// <summary>
    /// 等待一帧，确认各对象之间已经设定完毕
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitOne()
    {
        if (GAMEMODE == GameMODE.SHOWGAME)
        {
            // SHOWGAME enters its Setup state at once, without the one-frame wait, so the SHOWGAME
            // case in the switch below is never reached.
            GameShowState = GameShowstate.Setup;
            yield break;
        }
        //yield return 0 表示等待1帧
        yield return 0;
        switch (GAMEMODE)
        {
            case GameMODE.NORMAL:
                NormalGameState = GameNormalstate.Setup;
                break;
            case GameMODE.PVP:
                GamePvpState = GamePvpstate.Setup;
                break;
            case GameMODE.INFINITI:
                InfinitiGameState = GameInfiniti.Setup;
                break;
            case GameMODE.LIMIT:
                NormalGameState = GameNormalstate.Setup;
                break;
            case GameMODE.EXPERIENCE:
                GameExperienceState = GameExperiencestate.Setup;
                break;
            case GameMODE.BOSS:
                GameBossState = GameBossstate.Setup;
                break;
            case GameMODE.SHOWGAME:
                GameShowState = GameShowstate.Setup;
                break;
            case GameMODE.FIELD:
                // FIELD goes through the PVP state machine for setup, so SetupPvp prepares field
                // battles too. GameFieldStates is used only for the result.
                GamePvpState = GamePvpstate.Setup;
                break;
        }
    }

    //判断掉落卡牌的位置(根据怪物头像品质，进行掉俩几回测试)
    public void SetTheDrapCard()
    {
        // Deals one drop per entry in DropFightCards. Enemies whose SystemId starts with the digit
        // 2 are chosen first, at random, and each is removed from that list after it is picked.
        // Once none are left, the picks come from the full enemy list, which can still contain
        // those enemies. Example: two such enemies and three cards give each of them one card, and
        // the third card may land on either of them again, raising its DropNum to 2. SystemId must
        // start with a digit for Convert.ToInt16 to succeed.
        DropHeroList.Clear();
        var heros = new List<HeroManager>(GameSetup.AllEnemyHeros);
        var tavernHeros = heros.Where(t => Convert.ToInt16(t.RoleData.SystemId.Substring(0, 1)) == 2).ToList();
        for (int i = 0; i < DataSource.DropFightCards.Count; i++)
        {
            if (tavernHeros.Count > 0)
            {
                int randomHero = Random.Range(0, tavernHeros.Count);
                tavernHeros[randomHero].RoleData.DropNum += 1;
                tavernHeros[randomHero].RoleData.DropAction = NewBattleWin.DropTreasure;
                DropHeroList.Add(tavernHeros[randomHero]);
                tavernHeros.Remove(tavernHeros[randomHero]);
            } else
            {
                int randomHero = Random.Range(0, heros.Count);
                heros[randomHero].RoleData.DropNum += 1;
                heros[randomHero].RoleData.DropAction = NewBattleWin.DropTreasure;
                DropHeroList.Add(heros[randomHero]);
                heros.Remove(heros[randomHero]);
            }
        }
    }

    #region 普通副本逻辑

    public int nCurrLevel;

    /// <summary>
    /// Called when the player team has finished adjusting its positions; it sends the enemy team
    /// walking toward the player.
    /// </summary>
    private IEnumerator FinishAdjuest_Normal()
    {
        NormalGameState = GameNormalstate.EnemyTeamGoWalk;
        yield break;
    }

    /// <summary>
    /// PVP and FIELD need no step after adjusting positions.
    /// </summary>
    private IEnumerator FinishAdjuest_Pvp()
    {
        yield break;
    }

    #endregion

    public newBattleWin NewBattleWin;

    /// <summary>
    /// Result handling for a NORMAL battle, which is a series of up to three fights. An enemy win
    /// ends the battle. A player win either starts the next enemy team or, after fight 3, moves to
    /// the win state.
    /// </summary>
    private IEnumerator GetGameWinMsNormal(Winer info)
    {
        // Runs the treasure auto-open delay in parallel, whatever the result.
        StartCoroutine(NewBattleWin.AutoOpenDalay(0.8f));

        // An enemy win is ignored once GameWin is set, so a last kill that already counted as
        // victory cannot be turned into a loss. Otherwise GameOver is set at once and the loss
        // state follows one second later.
        if (info == Winer.Enemy)
        {
            if (GameWin)
            {
                yield break;
            }
            GameOver = true;

            yield return new WaitForSeconds(1.0f);
            NormalGameState = GameNormalstate.GameOver;
        } else
        {
            // The mirror guard: a player win reported after the loss flow has started is dropped.
            if (GameOver)
            {
                yield break;
            }
            // GameWin is set before the waits below. Any enemy win reported during those seconds
            // therefore hits the guard above and is ignored.
            if (FightNum == 3)
            {
                //最后一个怪死了，胜利
                GameWin = true;
            }

            // Lets any hero that is mid-skill finish casting, and sets the rest to idle, before
            // the team moves on.
            yield return PlayerTeamCheckSkillState();

            yield return new WaitForSeconds(0.5f);

            // The rightmost player hero's position is captured now. SetEnemyTeamPos uses it to
            // place the next enemy team mirrored across the camera point.
            Vector3 targetHeroPos = GetFirstHeroPos(TeamMainManager.PlayerTeamManager);
            yield return new WaitForSeconds(1.5f);

            // Player heroes heal between fights, before the next enemy team is set up.
            PlayerTeamRecoverHp();
            switch (FightNum)
            {
                case 1:
                    // SetupFight2 raises FightNum to 2 before SetEnemyTeamPos reads it, so the
                    // second team is placed around MainCameraManager.MiddlePos. In case 2,
                    // FightNum becomes 3 and EndPos is used.
                    SetupFight2();

                    SetEnemyTeamPos(TeamMainManager.EnemyTeamManager2, targetHeroPos, FightNum);

                    break;
                case 2:
                    SetupFight3();

                    SetEnemyTeamPos(TeamMainManager.EnemyTeamManager3, targetHeroPos, FightNum);

                    break;
                case 3:
                    NormalGameState = GameNormalstate.GameWin;
                    yield break;
            }

            // The loop body always breaks on its first pass. In effect it waits three seconds once
            // if a treasure is still waiting to open, and otherwise continues at once.
            while (true)
            {
                if (DataSource.BWaitToOpenTreasure)
                {
                    yield return new WaitForSeconds(3);
                    break;
                }
                else
                {
                    break;
                }
            }
            // The setter ignores an assignment equal to the current state. Passing through None
            // first makes TeamIdle and TeamAdjustPos real changes, so the team idles and then
            // re-forms from left to right.
            NormalGameState = GameNormalstate.None;
            NormalGameState = GameNormalstate.TeamIdle;
            NormalGameState = GameNormalstate.TeamAdjustPos;
            // Restarts the enemy skill countdown, which now targets the team for the new FightNum.
            EnemyTeamGoAiSkillUes();
        }
    }

    /// <summary>
    /// LIMIT version of the three-fight flow. It opens the treasure at once, heals and idles the
    /// team without waiting for running skills, and ends fight 3 with the GameWinLimit coroutine
    /// instead of a state change.
    /// </summary>
    private IEnumerator GetGameWinMsLimit(Winer info)
    {
        NewBattleWin.AutoOpen();
        if (info == Winer.Enemy)
        {
            if (GameWin)
                yield break;

            GameOver = true;

            yield return new WaitForSeconds(1.0f);
            // The loss screen runs through GameOverLimit, not through the NORMAL state machine.
            StartCoroutine(GameOverLimit());
        }
        else
        {
            if (GameOver)
            {
                yield break;
            }
            if (FightNum == 3)
            {
                GameWin = true;
            }
            PlayerTeamRecoverHp();
            PlayerTeamIdle();

            Vector3 targetHeroPos = GetFirstHeroPos(TeamMainManager.PlayerTeamManager);
            yield return new WaitForSeconds(1.5f);

            switch (FightNum)
            {
                case 1:
                    SetupFight2();

                    SetEnemyTeamPos(TeamMainManager.EnemyTeamManager2, targetHeroPos, FightNum);

                    break;
                case 2:
                    SetupFight3();

                    SetEnemyTeamPos(TeamMainManager.EnemyTeamManager3, targetHeroPos, FightNum);

                    break;
                case 3:

                    StartCoroutine(GameWinLimit());
                    yield break;
            }

            while (true)
            {
                if (DataSource.BWaitToOpenTreasure)
                {
                    yield return new WaitForSeconds(3);
                    break;
                }
                else
                {
                    break;
                }
            }
            NormalGameState = GameNormalstate.None;
            NormalGameState = GameNormalstate.TeamIdle;
            NormalGameState = GameNormalstate.TeamAdjustPos;
            EnemyTeamGoAiSkillUes();
        }
    }

    /// <summary>
    /// Single-fight result for PVP. Skill input is closed first, and the state changes one second
    /// later. Repeated reports of the same result do nothing more, because the setter ignores an
    /// unchanged state.
    /// </summary>
    private IEnumerator GetGameWinMsPvp(Winer info)
    {
        LimitSkillUse();

        yield return new WaitForSeconds(1.0f);

        if (info == Winer.Player)
        {
            GameWin = true;
            GamePvpState = GamePvpstate.Win;
        }
        else
        {
            GameOver = true;
            GamePvpState = GamePvpstate.GameOver;
        }
    }

    /// <summary>
    /// Same single-fight pattern as PVP, driving GameFieldStates so that the field result screens
    /// are used.
    /// </summary>
    private IEnumerator GetGameWinField(Winer info)
    {
        LimitSkillUse();

        yield return new WaitForSeconds(1.0f);

        if (info == Winer.Player)
        {
            GameWin = true;
            GameFieldStates = GameFieldState.Win;
        }
        else
        {
            GameOver = true;
            GameFieldStates = GameFieldState.GameOver;
        }
    }

    /// <summary>
    /// Same single-fight pattern for the boss fight. Win and GameOver start BossGameWin or
    /// BossGameOver through the setter.
    /// </summary>
    private IEnumerator GetGameWinMsBoss(Winer info)
    {
        LimitSkillUse();

        yield return new WaitForSeconds(1.0f);

        if (info == Winer.Player)
        {
            GameWin = true;
            GameBossState = GameBossstate.Win;
        }
        else
        {
            GameOver = true;
            GameBossState = GameBossstate.GameOver;
        }
    }

    /// <summary>
    /// Tower result. A player win only clears this wave: the enemy team is reset, and StepWin goes
    /// on to the next wave. GameOver is set only on a loss.
    /// </summary>
    private IEnumerator GetGameWinMsInfiniti(Winer info)
    {
        LimitSkillUse();
        yield return new WaitForSeconds(1.5f);

        if (info == Winer.Player)
        {
            TeamMainManager.EnemyTeamManager1.ResetTeamPos();
            InfinitiGameState = GameInfiniti.StepWin;
        }
        else
        {
            GameOver = true;
            InfinitiGameState = GameInfiniti.GameOver;
        }
    }

    /// <summary>
    /// Experience result. The guards are checked after the one-second wait, so whichever of GameWin
    /// or GameOver was set first during that second decides the outcome.
    /// </summary>
    private IEnumerator GetGameWinMsExperience(Winer info)
    {
        Debug.Log("[xyz:g]GetGameWinMsExperience");
        LimitSkillUse();

        yield return new WaitForSeconds(1.0f);

        if (info == Winer.Player)
        {
            if (GameOver)
            {
                yield break;
            }
            GameWin = true;
            GameExperienceState = GameExperiencestate.Win;
        }
        else
        {
            if (GameWin)
            {
                yield break;
            }
            GameOver = true;
            GameExperienceState = GameExperiencestate.GameOver;
        }
    }

    /// <summary>
    /// In SHOWGAME every result, win or loss, ends in the show's GameOver state after 1.5 seconds.
    /// </summary>
    private IEnumerator GetGameShowMsNormal(Winer info)
    {
        yield return new WaitForSeconds(1.5f);
        GameShowState = GameShowstate.GameOver;
    }

    //获取战斗结果
    public void GetGameWinMs(Winer info)
    {
        LimitSkillUse();
        UiSkillManager.ClearQueueSkill();
        PlotManagerCom.SetCoinNum(DataSource.CurrentEnemyZhen == null ? 0 : DataSource.CurrentEnemyZhen.Coin);
        switch (GAMEMODE)
        {
            case GameMODE.NORMAL:
                StartCoroutine(GetGameWinMsNormal(info));
                break;
            case GameMODE.PVP:
                StartCoroutine(GetGameWinMsPvp(info));
                break;
            case GameMODE.INFINITI:
                StartCoroutine(GetGameWinMsInfiniti(info));
                break;
            case GameMODE.LIMIT:
                StartCoroutine(GetGameWinMsLimit(info));
                break;
            case GameMODE.EXPERIENCE:
                StartCoroutine(GetGameWinMsExperience(info));
                break;
            case GameMODE.BOSS:
                StartCoroutine((GetGameWinMsBoss(info)));
                break;
            case GameMODE.SHOWGAME:
                StartCoroutine(GetGameShowMsNormal(info));
                break;
            case GameMODE.FIELD:
                StartCoroutine(GetGameWinField(info));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Hook for the end of the team position adjustment. Only NORMAL and LIMIT follow it with the
    /// enemy walk; PVP and FIELD run an empty coroutine, and the other modes do nothing.
    /// </summary>
    public void FinishAdjustTeam()
    {
        switch (GAMEMODE)
        {
            case GameMODE.NORMAL:
                StartCoroutine(FinishAdjuest_Normal());
                break;
            case GameMODE.PVP:
                StartCoroutine(FinishAdjuest_Pvp());
                break;
            case GameMODE.INFINITI:
                break;
            case GameMODE.LIMIT:
                StartCoroutine(FinishAdjuest_Normal());
                break;
            case GameMODE.BOSS:
                break;
            case GameMODE.EXPERIENCE:
                break;
            case GameMODE.FIELD:
                StartCoroutine(FinishAdjuest_Pvp());
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Marks that a boss appeared, so ExitFightScence will load the boss fight. It then requests
    /// the boss data from the server.
    /// </summary>
    public void BossAppearMs(string bossId)
    {
        HasBoss = true;
        if (DataSource.CurrentPlyaerTeam != null)
        {
            // Walks the list backwards so that removing an entry does not skip the next one.
            // Members whose hero Type is -1 are dropped from the player team.
            for (int i = DataSource.CurrentPlyaerTeam.Count - 1; i >= 0; i--)
            {
                if (DataSource.CurrentPlyaerTeam[i].hero.Type == -1)
                {
                    DataSource.CurrentPlyaerTeam.Remove(DataSource.CurrentPlyaerTeam[i]);
                }
            }
        }
        // On success, it stores the boss config and replaces the current formation with a new one.
        // The new formation keeps the old Exp, Coin and Lilian, takes the UI's selected chapter
        // and section, and has no waves. On failure, it returns to the UI level.
        Cmds1.GetStrongEnemy(bossId, delegate(StrongEnimyCreateConfig config) {
            HasGetBossData = true;
            Global.enimyCreateConfig = config;
            TalkingDataFunc.RecordBoss(config);
            var exp = DataSource.CurrentEnemyZhen.Exp;
            var coin = DataSource.CurrentEnemyZhen.Coin;
            var lilian = DataSource.CurrentEnemyZhen.Lilian;
            DataSource.CurrentEnemyZhen = new ZhenConfig() {
                Exp = exp,
                Coin = coin,
                Lilian = lilian,
                Chapter = UIDataManager.Instance.chapterSelected,
                Stage = UIDataManager.Instance.sectionSelected,
                Waves = new List<HeroWaveConfig>()
            };
        }, delegate {
            SceneControl.Instance.LoadUILevel();
        });
    }

    /// <summary>
    /// 状态管理
    /// </summary>
    public GameNormalstate NormalGameState
    {
        get { return NormalGameStep; }
        set
        {
            if (value == NormalGameStep)
            {
                return;
            }

            NormalGameStep = value;

            switch (value)
            {
                case GameNormalstate.Setup:
                    StartCoroutine(SetupNormal());
                    break;
                case GameNormalstate.PlayerTeamMove:
                    PlayerTeamMove();
                    break;
                case GameNormalstate.TeamIdle:
                    PlayerTeamIdle();
                    break;
                case GameNormalstate.TeamAdjustPos:
                    PlayerTeamAdjustPos();
                    break;
                case GameNormalstate.TeamWalk:
                    TeamGoWalkBoth();
                    break;
                case GameNormalstate.EnemyTeamGoWalk:
                    EnemyTeamGoWalk();
                    break;
                // The loss flow is a coroutine. GameOverNormal checks GameWin first, so it does
                // nothing once a win has been recorded.
                case GameNormalstate.GameOver:
                    StartCoroutine(GameOverNormal());
                    break;
                case GameNormalstate.GameWin:
                    GameWinNormal();
                    break;
                // None also idles the player team. GetGameWinMsNormal relies on this when it
                // resets the state between fights.
                case GameNormalstate.None:
                    PlayerTeamIdle();
                    break;
                case GameNormalstate.CheckRecover:
                    break;
                // StartFihgtAnimation has no handler, so assigning it throws.
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }
    }

    /// <summary>
    /// NORMAL and LIMIT loss sequence. After one second it masks the screen, freezes the enemies,
    /// stops the clock, hides tips and battle UI, plays the enemy victory animation, opens the fail
    /// panel, records the failure and re-layers the enemy team.
    /// </summary>
    private IEnumerator GameOverNormal()
    {
        if (GameWin)
        {
            yield break;
        }
        GameOver = true;
        EnemyTeamIdle();
        yield return new WaitForSeconds(1.0f);
        AudioController.Play("战斗失败", AudioTool.soundVolume);
        MaskOn();
        EnemyTeamDisable();
        TimeStop();
        Close_LabelTips();
        CloseUi();
        EnemyPlaySpineAni_Win();
        NewBattleWin.OpenFail();
        TalkingData_NormalFail();
        TeamMainManager.EnemyTeamManager.TeamReLayer();
    }

    public void TalkingData_NormalFail()
    {
        TalkingDataFunc.SimpleLevelBattleFail(UIDataManager.Instance.chapterSelected, UIDataManager.Instance.sectionSelected,
                                              UIDataManager.Instance.role.RoleInfo.Level);
    }

    /// <summary>
    /// NORMAL victory. The clock is stopped before the GameOver check, so it stops even when a loss
    /// has already been taken. Win_star is computed before StoreStarInLocal saves it, and the win
    /// dialog runs only on the first win of the stage.
    /// </summary>
    public void GameWinNormal()
    {
        LimitSkillUse();

        TimeStop();
        if (GameOver)
        {
            return;
        }
        GameWin = true;

        TalkingData_NormalWin();
        PlayerPlaySpineAni_Win();
        CloseUi();
        CalculateSss();
        StoreStarInLocal();
        NewBattleWin.SetWinInfo();
        FightWinManager.Instance.FightWin(FightWinManager.WinModel.Normal);

        // CheckWinDialog is evaluated first and records the stage as seen, so TryRunWinDialog is
        // only consulted on a first win. When no dialog runs, the win flow continues straight
        // away.
        if (CheckWinDialog() && DialogView.Instance.TryRunWinDialog())
        {
            DialogView.Instance.RunWinDialog();
        }
        else
        {
            GameWinNormalContinue();
        }
    }

    public void GameWinNormalContinue()
    {
        StartCoroutine(Ie_GameWinNormalContinue());
    }

    /// <summary>
    /// After 1.2 seconds it refreshes the aid-hero selection, plays an audio clip, masks the screen
    /// and opens the win panel. Drop cards are cleared three seconds later, so the panel can still
    /// show them.
    /// </summary>
    private IEnumerator Ie_GameWinNormalContinue()
    {
        yield return new WaitForSeconds(1.2f);
        AidSelectMediator.Instance.refresh = true;
        AudioController.Play("战斗胜利", AudioTool.soundVolume);
        MaskOn();
        NewBattleWin.OpenWin(false);
        yield return new WaitForSeconds(3f);
        DataSource.ClearDropFightCards();
    }

    public void TalkingData_NormalWin()
    {
        TalkingDataFunc.SimpleLevelBattleWin(DataSource.CurrentEnemyZhen.Chapter, DataSource.CurrentEnemyZhen.Stage);
    }

    /// <summary>
    /// Returns true the first time a player wins a stage and records this in PlayerPrefs. The key
    /// is the user name plus chapter * 1000 + stage * 10 + 1; chapter 3, stage 5 gives the suffix
    /// 3051. The +1 keeps it apart from the pre-battle key 3050 used by CheckRunDialog. SHOWGAME
    /// always returns true and stores nothing.
    /// </summary>
    private bool CheckWinDialog()
    {
        if (GAMEMODE == GameMODE.SHOWGAME)
        {
            return true;
        }
        var chapter = DataSource.CurrentEnemyZhen.Chapter;
        var stage = DataSource.CurrentEnemyZhen.Stage;
        var limit = chapter * 1000 + stage * 10;
        limit += 1;
        if (!PlayerPrefs.HasKey(UIDataManager.Instance.user.name + limit.ToString()))
        {
            PlayerPrefs.SetInt(UIDataManager.Instance.user.name + limit.ToString(), 1);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Places the next enemy team as far right of the camera point as the lead player hero is left
    /// of it, then adds 8. Example: camera point 30 and hero x 20 give a distance of 10, a target
    /// of 40 and a team x of 48. FightNum 3 uses EndPos; any other value uses MiddlePos. An empty
    /// team is left where it is.
    /// </summary>
    private void SetEnemyTeamPos(TeamManager team, Vector3 pos, int num)
    {
        float cameraPos;
        switch (num)
        {
            case 2:
                cameraPos = MainCameraManager.MiddlePos;
                break;
            case 3:
                cameraPos = MainCameraManager.EndPos;
                break;
            default:
                cameraPos = MainCameraManager.MiddlePos;
                break;
        }
        if (team.MyHeros == null || team.MyHeros.Count == 0)
        {
            return;
        }
        var cameraToHero = cameraPos - pos.x;
        var targetX = cameraPos + cameraToHero;
        var newPos = new Vector3(targetX + 8, 0, 0);
        team.transform.position = newPos;
    }

    /// <summary>
    /// Returns the position of the hero with the largest x greater than 0. If every hero is at or
    /// left of x = 0, the first hero's position is returned. An empty team gives Vector3.zero.
    /// </summary>
    private Vector3 GetFirstHeroPos(TeamManager team)
    {
        if (team.MyHeros.Count == 0)
        {
            return Vector3.zero;
        }
        var targetX = 0f;
        var hero = team.MyHeros[0];
        foreach (var my in team.MyHeros)
        {
            var myX = my.Transform.position.x;
            if (myX > targetX)
            {
                targetX = myX;
                hero = my;
            }
        }
        return (hero.Transform.position);
    }

    /// <summary>
    /// Decides whether a pre-battle dialog may run. SHOWGAME always allows it. NORMAL allows it
    /// once per stage, recording the key user name plus chapter * 1000 + stage * 10 (3050 for
    /// chapter 3, stage 5). BOSS allows it when the boss is not a plot boss and the current role
    /// found it.
    /// </summary>
    private bool CheckRunDialog()
    {
        if (GAMEMODE == GameMODE.SHOWGAME)
        {
            return true;
        }
        if (GAMEMODE == GameMODE.NORMAL)
        {
            var chapter = DataSource.CurrentEnemyZhen.Chapter;
            var stage = DataSource.CurrentEnemyZhen.Stage;
            var limit = chapter * 1000 + stage * 10;
            if (!PlayerPrefs.HasKey(UIDataManager.Instance.user.name + limit.ToString()))
            {
                PlayerPrefs.SetInt(UIDataManager.Instance.user.name + limit.ToString(), 1);
                return true;
            }
        }
        if (GAMEMODE == GameMODE.BOSS)
        {
            if (!Global.enimyCreateConfig.IsPlot)
            {
                if (Global.enimyCreateConfig.FinderId == UIDataManager.Instance.role._id)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Waits one frame after entering Setup, then opens enemy team 1. In NORMAL it sends the Fight
    /// request for the UI's chapter and section.
    /// </summary>
    private IEnumerator SetupNormal()
    {
        yield return 0;

        TeamMainManager.EnemyTeamManager1.TeamOpenAnimation();
        if (GAMEMODE == GameMODE.NORMAL)
        {
            var chapter = UIDataManager.Instance.chapterSelected;
            var stage = UIDataManager.Instance.sectionSelected;
            Cmds1.Fight(chapter, stage, delegate(FightCallBackConfig info) {
                DataSource.RewardForShow = UIDataManager.Instance.GetRewardFromString(info.DropMessage);
                DataSource.GetFightReward(DataSource.RewardForShow, false);
                DataSource.GetTempRoleInfo(info.RoleInfo);
                SetTheDrapCard();
            });
        }
        // TryRunDialog is asked first. CheckRunDialog, which records the stage as seen, therefore
        // runs only when a dialog is available.
        if (DialogView.Instance.TryRunDialog() && CheckRunDialog())
        {
            DialogView.Instance.RunDialog();
        }
        else
        {
            SetupNormalContinue();
        }
    }

    /// <summary>
    /// Starts the actual NORMAL or LIMIT fight, after any pre-battle dialog. It resets the camera,
    /// begins fight 1 at the first recovery point and walks both teams in. Skills unlock once
    /// enough heroes are attacking. It also applies talents, guild attack bonuses and the 3-star
    /// enemy HP penalty, and starts the clock and the enemy skill AI.
    /// </summary>
    public void SetupNormalContinue()
    {
        GameFightStart = true;
        var chapter = UIDataManager.Instance.chapterSelected;
        var stage = UIDataManager.Instance.sectionSelected;

        TalkingDataFunc.SimpleLevelBattleBegin(chapter, stage);
        Open_LabelTips();
        // The pause button is offered only after guide step 6, from either the local or the server
        // progress. Open_PauseButton also requires NORMAL mode and a chapter above 1.
        if (UIDataManager.Instance.localGuideStep > 6 || UIDataManager.Instance.role.RoleInfo.TutorialStep > 6)
        {
            Open_PauseButton();
        }
        MainCameraManager.transform.position = new Vector3(0, 0, -50);

        FightNum = 1;
        FightRecoverPosCurrent = FightRecoverPos1;

        TeamMainManager.SetFight(FightNum);

        NormalGameState = GameNormalstate.TeamWalk;
        StartCoroutine(FreeSkillUse());

        UiSkillManager.StartCd();

        DoTeamTalent();

        Open_TimeOb();
        OpenUi();
        SwitchAtkUp();
        NormalEnemyDebuff(chapter, stage);
        StartTimeCount();
        EnemyTeamGoAiSkillUes();
    }

    /// <summary>
    /// LIMIT final victory. It spends one limited-stage attempt, records the win and stops the
    /// clock. After 0.5 s it plays the victory clip and closes the UI, after 1 s more the player
    /// win animation runs, and after 2 s more the stars are computed and the win panel opens.
    /// </summary>
    private IEnumerator GameWinLimit()
    {
        LimitSkillUse();
        UIDataManager.Instance.reduceLimitDupTime();
        TalkingData_LimitWin();
        TimeStop();
        yield return new WaitForSeconds(0.5f);
        //刷新助阵武将
        AidSelectMediator.Instance.refresh = true;
        AudioController.Play("战斗胜利", AudioTool.soundVolume);
        CloseUi();
        PlayerTeamIdle();
        yield return new WaitForSeconds(1f);
        PlayerPlaySpineAni_Win();
        yield return new WaitForSeconds(2f);

        MaskOn();
        CalculateSss();
        NewBattleWin.SetWinInfo();
        FightWinManager.Instance.FightWin(FightWinManager.WinModel.XianZuZhiDi);
        NewBattleWin.OpenWin(false);
    }

    /// <summary>
    /// LIMIT loss sequence. The caller has already checked GameWin and set GameOver, so this runs
    /// without guards.
    /// </summary>
    private IEnumerator GameOverLimit()
    {
        EnemyTeamIdle();
        yield return new WaitForSeconds(1.0f);
        AudioController.Play("战斗失败", AudioTool.soundVolume);
        MaskOn();
        TimeStop();
        Close_LabelTips();
        CloseUi();
        EnemyPlaySpineAni_Win();
        NewBattleWin.OpenFail();
        TalkingData_LimitFail();
        TeamMainManager.EnemyTeamManager.TeamReLayer();
    }

    private void TalkingData_LimitWin()
    {
        TalkingDataFunc.LimitDupBattleWin(DataSource.CurrentEnemyZhen.Chapter, DataSource.CurrentEnemyZhen.Stage);
    }

    public void TalkingData_LimitFail()
    {
        TalkingDataFunc.LimitDupBattleFail(DataSource.CurrentEnemyZhen.Chapter,
                                           DataSource.CurrentEnemyZhen.Stage, UIDataManager.Instance.role.RoleInfo.Level);
    }

    #region 无限制推图模式

    /// <summary>
    /// 无限制模式状态机
    /// </summary>
    public GameInfiniti InfinitiGameState
    {
        get { return InfinitiGameStep; }
        set
        {
            if (value == InfinitiGameStep)
            {
                return;
            }
            switch (value)
            {
                case GameInfiniti.None:
                    break;
                case GameInfiniti.Setup:
                    SetupInfiniti();
                    break;
                case GameInfiniti.TeamGoFightBoth:
                    TeamGoWalkBoth();
                    break;
                case GameInfiniti.ReLoadEnemyRes:
                    ReLoadEnemyRes();
                    break;
                case GameInfiniti.PlayerTeamIdle:
                    PlayerTeamIdle();
                    break;
                case GameInfiniti.GameOver:
                    InfinitiGameOver();
                    break;
                case GameInfiniti.StepWin:
                    InfinitiStepWin();
                    break;
                case GameInfiniti.GameWin:
                    InfinitiGameWin();
                    break;
                case GameInfiniti.CheckRecover:
                    break;
                // On revive, StartReviveFight sends both teams back into the fight.
                case GameInfiniti.PlayerTeamRecover:
                    StartReviveFight();
                    break;
                case GameInfiniti.ReStart:
                    ReStart();
                    break;
                default:
                    // TeamIdle and StartFihgtAnimation have no handler and throw.
                    throw new ArgumentOutOfRangeException("value");
            }
            InfinitiGameStep = value;
        }
    }

    /// <summary>
    /// Starts the tower run. It zeroes the talent counter, shows the tower tip, starts a 120-second
    /// clock and resets the camera. It then opens enemy team 1 and shows the wave label 0.1 seconds
    /// later. Both teams walk, skills unlock once enough heroes are attacking, and the screen fades
    /// in. The Fight request uses chapter 100 and the formation's stage, and its reply sets the
    /// drop carriers.
    /// </summary>
    private void SetupInfiniti()
    {
        TalkingDataFunc.PataBattleBegin(DataSource.CurrentEnemyZhen.Stage);
        DataSource.PaTaTianFuCount = 0;
        Close_LabelTips();
        Open_PauseButton();
        OpenUi();
        Open_TimeOb();
        Open_InifiTip();
        ReStartInifiTimeCount();
        MainCameraManager.transform.position = new Vector3(0, 0, -50);
        TeamMainManager.EnemyTeamManager1.TeamOpenAnimation();
        FightNum = 1;
        GameInfi = false;
        TeamMainManager.SetFight(FightNum);
        Ani_Wave();
        InfinitiGameState = GameInfiniti.TeamGoFightBoth;
        StartCoroutine(FreeSkillUse());
        SwitchAtkUp();

        UiSkillManager.StartCd();

        ScreenFadeOut();
        Cmds1.Fight(100, DataSource.CurrentEnemyZhen.Stage, delegate(FightCallBackConfig info) {
            var rewardForShow = UIDataManager.Instance.GetRewardFromString(info.DropMessage);
            DataSource.GetFightReward(rewardForShow, false);
            DataSource.GetTempRoleInfo(info.RoleInfo);
            SetTheDrapCard();
        });
    }

    /// <summary>
    /// Prepares the next tower wave. It clears the win and server-reply flags and closes the win
    /// panel. The boss tip is shown when the displayed wave number, Wave + 1, is 5. It restarts the
    /// 120-second clock, frees unused assets and resets the dropped treasure, sends a new Fight
    /// request, and then resumes the battle through ChangeScence.
    /// </summary>
    private void ReStart()
    {
        GameWin = false;
        HasGetServerMs = false;
        NewBattleWin.CloseWin();
        Open_InifiTip();
        if (Wave + 1 == 5)
        {
            PlotManagerNormal.Go_ShowBossTip();
        }
        ReStartInifiTimeCount();
        Resources.UnloadUnusedAssets();
        NewBattleWin.ResetDropTreasure();
        Cmds1.Fight(100, DataSource.CurrentEnemyZhen.Stage, delegate(FightCallBackConfig info) {
            var rewardForShow = UIDataManager.Instance.GetRewardFromString(info.DropMessage);
            DataSource.GetFightReward(rewardForShow, false);
            DataSource.GetTempRoleInfo(info.RoleInfo);
            SetTheDrapCard();
        });

        TalkingDataFunc.PataBattleBegin(DataSource.CurrentEnemyZhen.Stage);
        ChangeScence();
    }

    /// <summary>
    /// Finishes the wave change. It waits three seconds if a treasure is pending, then re-shows the
    /// teams hidden by HideHeros and removes the mask. It resumes cooldowns and resets each team
    /// and hero to its base position, then sends both teams walking. If auto-fight was on, the auto
    /// button is pressed again to restore it.
    /// </summary>
    private IEnumerator Restart_CallBack()
    {
        while (true)
        {
            if (DataSource.BWaitToOpenTreasure)
            {
                yield return new WaitForSeconds(3);
                break;
            }
            else
            {
                break;
            }
        }
        Facade.Instance.SendNotification("UPDATE_BAG");
        DisplayHero();
        MaskOff();
        OpenUi();
        ContinueCd();

        UiSkillManager.StartCd();
        ResetPos_PlayerTeam();
        ResetPos_EnemyTeam();
        ResetHerosPos_PlayerTeam();
        ResetHerosPos_EnemyTeam();
        GC.Collect();
        TeamGoWalkBoth();
        SetLabelFight_Infiniti();
        StartCoroutine(FreeSkillUse());
        EnemyTeamGoAiSkillUes();
        if (DataSource.BAutoFight)
        {
            UiSkillManager.AutoBtnClick();
        }
    }

    //重新开始
    private void ChangeScence()
    {
        StartCoroutine(Restart_CallBack());
    }

    //加载下一波
    private void ReLoadEnemyRes()
    {
        HideHeros();
        Wave++;
        if (Wave > WaveMax)
        {
            DataSource.PataWin = true;
            InfinitiGameState = GameInfiniti.GameWin;
            return;
        }
        HeroManager.Enemy1Heros.Clear();

        GameSetup.InfiLoadResEnemy();
    }

    //隐藉
    private void HideHeros()
    {
        TeamMainManager.PlayerTeamManager.gameObject.SetActive(false);
        TeamMainManager.EnemyTeamManager1.gameObject.SetActive(false);
    }

    //显示
    private void DisplayHero()
    {
        TeamMainManager.PlayerTeamManager.gameObject.SetActive(true);
        TeamMainManager.EnemyTeamManager1.gameObject.SetActive(true);
    }

    /// <summary>
    /// The 0.1-second delay lets the scene settle before the wave sprite is set. Invoke finds the
    /// method by its name, so renaming SetLabelFight_Infiniti breaks this call.
    /// </summary>
    private void Ani_Wave()
    {
        Invoke("SetLabelFight_Infiniti", 0.1f);
    }

    private void EnemyTeamGoWalk()
    {
        TeamMainManager.EnemyTeamManager.TeamWalk();
    }

    private void PlayTeamGoWalk()
    {
        TeamMainManager.PlayerTeamManager.TeamWalk();
    }

    /// <summary>
    /// The wave label uses a sprite whose name is the one-based wave number, so wave index 2 shows
    /// sprite "3".
    /// </summary>
    private void SetLabelFight_Infiniti()
    {
        var ss = (Wave + 1);
        PlotManagerInfinite.value.spriteName = ss.ToString();
    }

    public void TalkingData_InfiniFail()
    {
        TalkingDataFunc.PataBattleFail(DataSource.CurrentEnemyZhen.Stage, UIDataManager.Instance.role.RoleInfo.Level);
    }

    /// <summary>
    /// Tower loss. It clears pooled effects from both teams, refreshes the bag and shows the fail
    /// screen. It resets the treasure counter and clears BInfinitiWin. Setting RefreshRoleInfo at
    /// the end lets the role data refresh once the player leaves.
    /// </summary>
    private void InfinitiGameOver()
    {
        ForceRemoveBreedPlot();
        Facade.Instance.SendNotification("UPDATE_BAG");
        AudioController.Play("Ui_fail", AudioTool.soundVolume);
        MaskOn();
        TalkingData_InfiniFail();
        TimeStop();
        CloseUi();
        EnemyPlaySpineAni_Win();
        NewBattleWin.OpenFail();
        DataSource.OpenTreasureNum = 0;
        TeamMainManager.EnemyTeamManager.TeamReLayer();
        BInfinitiWin = false;
        //打开通知,更新角色数据
        DataSource.RefreshRoleInfo = true;
    }

    /// <summary>
    /// Whole-tower victory. It sets GameInfi and BInfinitiWin, shows the win panel and raises the
    /// role's MaxFloorNum by one locally.
    /// </summary>
    private void InfinitiGameWin()
    {
        BInfinitiWin = true;
        DataSource.RefreshRoleInfo = false;
        CloseUi();

        GameInfi = true;
        ForceRemoveBreedPlot();
        Facade.Instance.SendNotification("UPDATE_BAG");
        MaskOn();
        NewBattleWin.SetWinInfo();
        NewBattleWin.OpenWin(false);
        DataSource.OpenTreasureNum = 0;
        UIDataManager.Instance.role.RoleInfo.MaxFloorNum += 1;
        TalkingDataFunc.PataBattleWin(DataSource.CurrentEnemyZhen.Stage, UIDataManager.Instance.role.RoleInfo.Level);

        PlayerPlaySpineAni_Win();
    }

    /// <summary>
    /// One wave cleared. It records the win, removes leftover tomb objects and updates the first
    /// config's remaining count. It sets GameWin, plays the player win animation and stops all
    /// cooldowns, then leaves the wave change to WinStep.
    /// </summary>
    private void InfinitiStepWin()
    {
        TalkingDataFunc.PataBattleWin(DataSource.CurrentEnemyZhen.Stage, UIDataManager.Instance.role.RoleInfo.Level);
        InfinitiClearEnemyData();
        SetInfo();
        GameWin = true;
        Close_InifiTip();
        PlayerPlaySpineAni_Win();
        StopCd();
        CloseUi();
        FightWinManager.Instance.FightWin(FightWinManager.WinModel.PaTa);
        StartCoroutine(WinStep());
    }

    /// <summary>
    /// Waits 0.5 s, then loads the next wave if the server reply is in and no treasure is pending.
    /// Otherwise it waits one frame and checks once more; if still not ready it waits 3 s and moves
    /// on anyway. Either way ReLoadEnemyRes is reached in about 3.5 s at most.
    /// </summary>
    private IEnumerator WinStep()
    {
        yield return new WaitForSeconds(0.5f);
        if (HasGetServerMs && !DataSource.BWaitToOpenTreasure)
        {
            InfinitiGameState = GameInfiniti.ReLoadEnemyRes;
        } else
        {
            while (true)
            {
                yield return null;

                if (HasGetServerMs && !DataSource.BWaitToOpenTreasure)
                {
                    break;
                }
                else
                {
                    yield return new WaitForSeconds(3);
                    break;
                }
            }
            InfinitiGameState = GameInfiniti.ReLoadEnemyRes;
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays the same during this loop
    /// and every index stays valid. Each child is also deactivated, so it disappears at once.
    /// </summary>
    private void InfinitiClearEnemyData()
    {
        if (Tomb.childCount > 0)
        {
            for (int i = 0; i < Tomb.childCount; i++)
            {
                Tomb.GetChild(i).gameObject.SetActive(false);
                Destroy(Tomb.GetChild(i).gameObject);
            }
        }
        GC.Collect();
    }

    /// <summary>
    /// After the first wave (Wave 0), one use is taken from the first tower config's LastNum, if
    /// any remain. GameWin is set when Wave equals 20.
    /// </summary>
    private void SetInfo()
    {
        if (Wave + 1 == 1 && DataSource.PaTaZhenConfigs[0].LastNum > 0)
        {
            DataSource.PaTaZhenConfigs[0].LastNum -= 1;
        }
        if (Wave == 20)
        {
            GameWin = true;
        }
    }

    #endregion

    #region Pvp模式

    /// <summary>
    /// Pvp模式状态机
    /// </summary>
    public GamePvpstate GamePvpState
    {
        get { return GamePvpStep; }
        set
        {
            if (GamePvpStep == value)
            {
                return;
            }
            switch (value)
            {
                case GamePvpstate.None:
                    break;
                case GamePvpstate.Setup:
                    SetupPvp();
                    break;
                case GamePvpstate.TeamBothGoMove:
                    TeamGoWalkBoth();
                    break;
                case GamePvpstate.Win:
                    StartCoroutine(PvpWin());
                    break;
                case GamePvpstate.GameOver:
                    StartCoroutine(PvpGameOver());
                    break;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
            GamePvpStep = value;
        }
    }

    /// <summary>
    /// Starts a PVP or FIELD fight. It records the battle start, shows the UI, resets the camera
    /// and fight number, and walks both teams in. It starts the skill cooldowns, a 120-second clock
    /// and the guild attack bonuses, then starts enemy skill AI. Open_PauseButton only shows the
    /// button in NORMAL mode, so here it leaves the button as it is.
    /// </summary>
    private void SetupPvp()
    {
        TalkingDataFunc.ArenaBattleBegin();
        OpenUi();
        Open_PauseButton();
        Close_LabelTips();
        MainCameraManager.transform.position = new Vector3(0, 0, -50);
        TeamMainManager.EnemyTeamManager1.TeamOpenAnimation();
        ScreenFadeOut();
        FightNum = 1;
        TeamMainManager.SetFight(FightNum);
        GamePvpState = GamePvpstate.TeamBothGoMove;
        StartCoroutine(FreeSkillUse());

        UiSkillManager.StartCd();
        Open_TimeOb();
        StartTimeCountPVP();
        SwitchAtkUp();
        EnemyTeamGoAiSkillUes();
    }

    /// <summary>
    /// PVP victory presentation. It masks the screen, reports the win, locks skills, idles the team
    /// and stops the clock. After one second the UI closes and the win animation plays, and 2.5 s
    /// later the challenge list is flagged for refresh.
    /// </summary>
    private IEnumerator PvpWin()
    {
        MaskOn();
        FightWinManager.Instance.FightWin(FightWinManager.WinModel.Pvp);
        LimitSkillUse();
        PlayerTeamIdle();
        TimeStop();
        yield return new WaitForSeconds(1.0f);
        CloseUi();
        PlayerPlaySpineAni_Win();
        yield return new WaitForSeconds(2.5f);
        ChallengeMediator.refresh = true;
    }

    /// <summary>
    /// Reports the PVP loss (winNum -1). The diamond change is computed against the old role before
    /// UIDataManager.role is replaced with the server's copy. A failed request only reaches
    /// RepeatSendMs.
    /// </summary>
    private void GameFailPvp_SendToServer()
    {
        var info = new JjcSaveConfig() {
                mRoleID = Global.CurrentRole._id,
                thisRoleID = Global.ChallengeRole._id,
                winNum = -1,
                Nick = Global.ChallengeRole.Nick,
                BeginTime = DateTime.Now,
        };
        Cmds1.PvPFinish(info, delegate(Role role) {
            var gould = role.RoleInfo.Diamond - UIDataManager.Instance.role.RoleInfo.Diamond;
            TalkingDataFunc.ArenaBattleFail(gould);
            HasGetServerMs = true;
            UIDataManager.Instance.role = role;
            NewBattleWin.OpenFail();
        },delegate {
            RepeatSendMs();
        });
    }

    /// <summary>
    /// Reports the PVP win (winNum 1). Coin, exp, diamond and win-count changes, and the old rank,
    /// are read from the stored role before the server's role replaces it. Reading them afterwards
    /// would give zero deltas.
    /// </summary>
    private void GameWinPvp_SendToServer()
    {
        var info = new JjcSaveConfig() {
            mRoleID = Global.CurrentRole._id,
            thisRoleID = Global.ChallengeRole._id,
            winNum = 1,
            Nick = Global.ChallengeRole.Nick,
            BeginTime = DateTime.Now
        };
        Cmds1.PvPFinish(info, delegate(Role role) {
            var coins = role.RoleInfo.Coin - UIDataManager.Instance.role.RoleInfo.Coin;
            var exp = role.RoleInfo.Exp - UIDataManager.Instance.role.RoleInfo.Exp;
            var gold = role.RoleInfo.Diamond - UIDataManager.Instance.role.RoleInfo.Diamond;
            var winCount = role.RoleInfo.WinCount - UIDataManager.Instance.role.RoleInfo.WinCount;
            Debug.Log("[xyz:g]coins:" + coins + "   exp:" + exp+ "   gold:" + gold+ "   shengDian:" + winCount);

            TalkingDataFunc.ArenaBattleWin(gold);
            var oldRank = UIDataManager.Instance.role.jjcRank;
            var newRank = role.jjcRank;
            var jjcScore = role.jjcScore;
            UIDataManager.Instance.role = role;
            PvpFightAni_Win(coins, exp, gold, oldRank, newRank, jjcScore, winCount);
            HasGetServerMs = true;
            Facade.Instance.SendNotification("REFRESH_CHALLENGE");

        }, delegate
        {
            RepeatSendMs();
        });
    }

    /// <summary>
    /// PVP loss. It idles the enemies and sets GameOver. After two seconds it plays the fail clip
    /// and reports the loss, then shows the end state. The enemy team is re-layered five seconds
    /// later.
    /// </summary>
    private IEnumerator PvpGameOver()
    {
        EnemyTeamIdle();
        GameOver = true;

        yield return new WaitForSeconds(2);
        AudioController.Play("Ui_fail", AudioTool.soundVolume);

        GameFailPvp_SendToServer();

        MaskOn();
        TimeStop();
        CloseUi();
        EnemyPlaySpineAni_Win();
        yield return new WaitForSeconds(5f);
        TeamMainManager.EnemyTeamManager.TeamReLayer();
    }

    #endregion

    #region Fiel模式

    /// <summary>
    /// Fiel模式状态机
    /// </summary>
    public GameFieldState GameFieldStates
    {
        get { return GameFieldStep; }
        set
        {
            if (GameFieldStep == value)
            {
                return;
            }
            switch (value)
            {
                case GameFieldState.None:
                    break;
                case GameFieldState.Setup:
                    SetupField();
                    break;
                case GameFieldState.TeamBothGoMove:
                    TeamGoWalkBoth();
                    break;
                case GameFieldState.Win:
                    StartCoroutine(FieldWin());
                    break;
                case GameFieldState.GameOver:
                    StartCoroutine(FieldGameOver());
                    break;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
            GameFieldStep = value;
        }
    }

    private void SetupField()
    {
        SetupPvp();
    }

    /// <summary>
    /// Field victory. It reports result 1, locks skills, idles the team, stops the clock, closes
    /// the UI and plays the win animation. The challenge list is flagged for refresh one second
    /// later.
    /// </summary>
    private IEnumerator FieldWin()
    {
        MaskOn();
        FightWinManager.Instance.FengDiResult(1);
        LimitSkillUse();
        PlayerTeamIdle();
        TimeStop();
        CloseUi();
        PlayerPlaySpineAni_Win();
        yield return new WaitForSeconds(1.0f);
        ChallengeMediator.refresh = true;
    }

    /// <summary>
    /// Field loss. It reports result -1 first. After one second it stops the clock, closes the UI
    /// and shows the fail panel.
    /// </summary>
    private IEnumerator FieldGameOver()
    {
        FightWinManager.Instance.FengDiResult(-1);
        EnemyTeamIdle();
        GameOver = true;

        yield return new WaitForSeconds(1.0f);
        AudioController.Play("Ui_fail", AudioTool.soundVolume);

        TimeStop();
        CloseUi();

        MaskOn();
        NewBattleWin.OpenFail();
        EnemyPlaySpineAni_Win();
        yield return new WaitForSeconds(0.1f);
        TeamMainManager.EnemyTeamManager.TeamReLayer();
    }

    #endregion

    #region 经验副本模式

    /// <summary>
    /// 经验副本模式状态机
    /// </summary>
    public GameExperiencestate GameExperienceState
    {
        get { return GameExperiencestep; }
        set
        {
            if (GameExperiencestep == value)
            {
                return;
            }
            switch (value)
            {
                case GameExperiencestate.None:
                    break;
                case GameExperiencestate.Setup:
                    SetupExperience();
                    break;
                case GameExperiencestate.TeamBothGoMove:
                    TeamGoWalkBoth();
                    break;
                case GameExperiencestate.Win:
                    StartCoroutine(ExperienceGameWin());
                    break;
                case GameExperiencestate.GameOver:
                    StartCoroutine(ExperienceGameOver());
                    break;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
            GameExperiencestep = value;
        }
    }

    /// <summary>
    /// Experience fight start. The saved hero state is restored before anything else, so HP and
    /// cooldowns carry over from the last attempt. The clock widget is hidden, but StartTimeCount
    /// still starts the formation's countdown.
    /// </summary>
    private void SetupExperience()
    {
        SetupExperienceData();

        TalkingDataFunc.ExperienceBattleBegin(DataSource.CurrentEnemyZhen.Stage);
        OpenUi();
        UiSkillManager.StartCd();
        Close_TimeOb();
        Close_LabelTips();
        MainCameraManager.transform.position = new Vector3(0, 0, -50);
        TeamMainManager.EnemyTeamManager1.TeamOpenAnimation();
        ScreenFadeOut();
        FightNum = 1;
        TeamMainManager.SetFight(FightNum);
        GameExperienceState = GameExperiencestate.TeamBothGoMove;
        StartCoroutine(FreeSkillUse());
        SwitchAtkUp();
        StartTimeCount();
        EnemyTeamGoAiSkillUes();
    }

    /// <summary>
    /// 设置经验副本之前的数据
    /// </summary>
    private void SetupExperienceData()
    {
        // Key 0 holds the player's saved cards, matched by SystemId. The key equal to the stage
        // number holds that stage's enemies, matched by HeroId.
        if (DataSource.LilianCardInfoConfig.ContainsKey(0))
        {
            var config_player = DataSource.LilianCardInfoConfig[0];
            foreach (var card in config_player)
            {
                foreach (HeroManager hero in TeamMainManager.PlayerTeamManager.MyHeros)
                {
                    if (card._id == hero.RoleData.SystemId)
                    {
                        hero.RoleData.Hp = (int)card.HP;
                        hero.RoleData.HasJueXing = card.UseSKill;

                        // Heroes with IsBeiDongSkill 0 store their remaining cooldown in CD. Other
                        // heroes store a gauge fraction, where a value of 1.18 or more is reset to
                        // 0. Example: CD 0.45 gives JueXingCount 45 and an anger bar of 0.45.
                        if (hero.RoleData.IsBeiDongSkill == 0)
                        {
                            hero.RoleData.SkillCd_Current = (int)card.CD;
                        }
                        else
                        {
                            var count = card.CD >= 1.18 ? 0 : card.CD;
                            hero.RoleData.JueXingCount = (int) (count * 100);
                            hero.RoleData.UiSeat.ChangeAngryBarNow((float) count);
                        }
                    }
                }
            }
        }

        if (DataSource.LilianCardInfoConfig.ContainsKey(DataSource.CurrentEnemyZhen.Stage))
        {
            var config_enemy = DataSource.LilianCardInfoConfig[DataSource.CurrentEnemyZhen.Stage];
            foreach (var card in config_enemy)
            {
                for (int i = TeamMainManager.EnemyTeamManager1.MyHeros.Count - 1; i >= 0; i--)
                {
                    var hero = TeamMainManager.EnemyTeamManager1.MyHeros[i];

                    if (card._id == hero.RoleData.HeroId)
                    {
                        hero.RoleData.Hp = (int)card.HP;
                        hero.RoleData.HasJueXing = card.UseSKill;

                        if (hero.RoleData.IsBeiDongSkill == 0)
                        {
                            hero.RoleData.SkillCd_Current = (int)card.CD;
                        }
                        else
                        {
                            var count = card.CD >= 1.18 ? 0 : card.CD;
                            hero.RoleData.JueXingCount = (int)(count * 100);
                        }

                        // A saved enemy whose skill was already triggered uses it at once on load.
                        if (hero.RoleData.HasJueXing)
                        {
                            hero.DataManager.UseJueXingSkillImmediate();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Experience loss. It records the failure and stops cooldowns. After two seconds it plays the
    /// fail clip and shows the fail panel. The enemy team is re-layered both then and three seconds
    /// later.
    /// </summary>
    private IEnumerator ExperienceGameOver()
    {
        FightWinManager.Instance.FailLiLian();

        EnemyTeamIdle();
        StopCd();

        TalkingData_ExperFail();
        yield return new WaitForSeconds(2f);

        AudioController.Play("Ui_fail", AudioTool.soundVolume);

        MaskOn();
        EnemyTeamDisable();
        TimeStop();
        Close_LabelTips();
        CloseUi();
        EnemyPlaySpineAni_Win();
        NewBattleWin.OpenFail();
        TeamMainManager.EnemyTeamManager.TeamReLayer();
        yield return new WaitForSeconds(3f);
        TeamMainManager.EnemyTeamManager.TeamReLayer();
    }

    public void TalkingData_ExperWin()
    {

        TalkingDataFunc.ExperienceBattleWin(DataSource.CurrentEnemyZhen.Stage);
    }

    public void TalkingData_ExperFail()
    {
        TalkingDataFunc.ExperienceBattleFail(DataSource.CurrentEnemyZhen.Stage);
    }

    /// <summary>
    /// Experience victory. It locks skills, stops the clock and cooldowns and records the win.
    /// After 0.5 s it shows the win panel with stars, and the player win animation plays one second
    /// later.
    /// </summary>
    private IEnumerator ExperienceGameWin()
    {
        LimitSkillUse();
        TimeStop();
        StopCd();
        TalkingData_ExperWin();
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("战斗胜利", AudioTool.soundVolume);
        CloseUi();
        NewBattleWin.SetWinInfo();
        FightWinManager.Instance.FightWin(FightWinManager.WinModel.LiLian);
        CalculateSss();
        NewBattleWin.OpenWin(false);
        MaskOn();
        PlayerTeamIdle();
        yield return new WaitForSeconds(1f);
        PlayerPlaySpineAni_Win();
    }

    #endregion

    #region 演示模式

    /// <summary>
    /// 演示模式状态机
    /// </summary>
    public GameShowstate GameShowState
    {
        get { return GameShowstep; }
        set
        {
            if (GameShowstep == value)
            {
                return;
            }
            switch (value)
            {
                case GameShowstate.None:
                    break;
                case GameShowstate.Setup:
                    DoOpeningAnime();
                    break;
                case GameShowstate.TeamBothGoMove:
                    TeamGoWalkBoth();
                    break;
                case GameShowstate.Teach:
                    StartCoroutine(Teach());
                    break;
                case GameShowstate.TeachFinish:
                    TeachFinish();
                    break;
                case GameShowstate.Continue:
                    break;
                case GameShowstate.GameOver:
                    StartCoroutine(GameOverShowGame());
                    break;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
            GameShowstep = value;
        }
    }

    public enum Winer
    {
        Player,
        Enemy,
    }

    /// <summary>
    /// 战斗模式
    /// </summary>
    public enum GameMODE
    {
        NORMAL = 0,
        PVP = 1,
        INFINITI = 2,
        LIMIT = 3,
        EXPERIENCE = 4,
        BOSS = 5,
        SHOWGAME = 6,
        FIELD = 7
    }

    /// <summary>
    /// 普通副本-状态机
    /// </summary>
    public enum GameNormalstate
    {
        None = 0,
        Setup = 1,
        PlayerTeamMove = 2,
        TeamWalk = 3,
        TeamAdjustPos = 4,
        TeamIdle = 5,
        StartFihgtAnimation = 6,
        GameOver = 7,
        CheckRecover = 8,
        EnemyTeamGoWalk = 9,
        GameWin = 10
    }

    /// <summary>
    /// 无限模式-状态机
    /// </summary>
    public enum GameInfiniti
    {
        None = 0,
        Setup = 1,
        ReStart = 2,
        TeamGoFightBoth = 3,
        ReLoadEnemyRes = 4,
        PlayerTeamIdle = 5,
        TeamIdle = 6,
        StepWin = 7,
        StartFihgtAnimation = 8,
        GameOver = 9,
        CheckRecover = 10,
        PlayerTeamRecover = 11,
        GameWin = 12
    }

    /// <summary>
    /// BOSS讨伐-状态机
    /// </summary>
    public enum GameBossstate
    {
        None = 0,
        Setup = 1,
        TeamBothGoMove = 2,
        StartAnimationGo = 3,
        Win = 4,
        GameOver = 5
    }

    /// <summary>
    /// 经验副本-状态机
    /// </summary>
    public enum GameExperiencestate
    {
        None = 0,
        Setup = 1,
        TeamBothGoMove = 2,
        StartAnimationGo = 3,
        Win = 4,
        GameOver = 5
    }

    /// <summary>
    /// 封地-状态机
    /// </summary>
    public enum GameFieldState
    {
        None = 0,
        Setup = 1,
        TeamBothGoMove = 2,
        StartAnimationGo = 3,
        Win = 4,
        GameOver = 5
    }

    /// <summary>
    /// 新手引导-演示关卡
    /// </summary>
    public enum GameShowstate
    {
        None = 0,
        Setup = 1,
        Teach = 2,
        TeachFinish = 3,
        Continue = 4,
        TeamBothGoMove = 5,
        GameOver = 6
    }

    /// <summary>
    /// PVP-状态机
    /// </summary>
    public enum GamePvpstate
    {
        None = 0,
        Setup = 1,
        TeamBothGoMove = 2,
        StartAnimationGo = 3,
        Win = 4,
        GameOver = 5
    }

    /// <summary>
    /// Demo ending. The enemy win animation plays, and after 1.5 s the screen is masked. In
    /// SHOWGAME CheckWinDialog always returns true, so TryRunWinDialog alone decides between the
    /// closing dialog and ShowGameOver.
    /// </summary>
    private IEnumerator GameOverShowGame()
    {
        GameOver = true;
        EnemyPlaySpineAni_Win();
        yield return new WaitForSeconds(1.5f);

        MaskOn();
        CloseUi();

        if (CheckWinDialog() && DialogView.Instance.TryRunWinDialog())
        {
            DialogView.Instance.RunWinDialog();
        }
        else
        {
            ShowGameOver();
        }
    }

    public void ShowGameOver()
    {
        TeamMainManager.EnemyTeamManager1.gameObject.SetActive(false);
        DoAfterBattleAnime();
    }

    //执行引导
    private IEnumerator Teach()
    {
        if (!DataSource.AnimationTimeNor)
        {
            while (true)
            {
                yield return null;

                if (DataSource.AnimationTimeNor)
                {
                    break;
                }
            }
        }
        PauseTime();
        UiSkillManager.OpenSkillButton();
        TeachStep++;
        if (TeachStep == 2)
        {
            TeachTur = true;
        }
        if (step == 0)
        {
            step = 1;
            //判断第二刀技能选中
            TeachXiaoQiao();
        }
        else if (step == 1)
        {
            step = 1;
            TeachJiangZiYa();
        }
    }

    private void TeachXiaoQiao()
    {
        GuideMameger.Go_XiaoQiao();
    }

    private void TeachFinish()
    {
        print("TeachFinish");
    }

    /// <summary>
    /// 教学战，江子牙
    /// </summary>
    private void TeachJiangZiYa()
    {
        GuideMameger.Go_JiangZiYa();
    }

    private void DoXinShouYinDao()
    {
        GuideMameger.Creat_DialogBox();
    }

    private void DoAfterBattleAnime()
    {
        GuideMameger.Go_DialogBox2();
    }

    private void DoTeachSkill()
    {
        GuideMameger.Creat_TeachSkillUse();
    }

    private int Cd1;
    private int Cd2;

    private void GetTeachCountTime()
    {
        foreach (var hero in TeamMainManager.PlayerTeamManager.MyHeros)
        {
            if (hero.RoleData.HeroId == "40501")
            {
                Cd1 = hero.RoleData.SkillCD_Use;
            }
            if (hero.RoleData.HeroId == "40504")
            {
                Cd2 = hero.RoleData.SkillCD_Use;
            }
        }
    }

    /// <summary>
    /// 新手引导技能
    /// </summary>
    private void Close_SpecialUiSaet()
    {
    }

    /// <summary>
    /// Hides the skill bar and starts the guide dialog. The formation is fixed to chapter 1, stage
    /// 0, which CheckWinDialog and the telemetry calls read later.
    /// </summary>
    private void DoOpeningAnime()
    {
        UiSkillManager.gameObject.SetActive(false);
        //播引导动画
        DoXinShouYinDao();
        DataSource.CurrentEnemyZhen.Chapter = 1;
        DataSource.CurrentEnemyZhen.Stage = 0;
    }

    /// <summary>
    /// Starts the demo fight. No server request is made, so HasGetServerMs is set at once. Hero and
    /// enemy cooldowns come from GameSetup. When GameSetup.BBoss is set, the first enemy gets the
    /// boss HP display. At the end, the stored dialog keys for chapter 1 are cleared.
    /// </summary>
    public void SetupShowGame()
    {
        UiSkillManager.gameObject.SetActive(true);
        HasGetServerMs = true;

        DoTeachSkill();
        Close_PauseButton();

        MainCameraManager.transform.position = new Vector3(0, 0, -50);
        TeamMainManager.EnemyTeamManager1.TeamOpenAnimation();
        FightNum = 1;
        FightRecoverPosCurrent = FightRecoverPos1;
        TeamMainManager.SetFight(FightNum);

        GameShowState = GameShowstate.TeamBothGoMove;

        ScreenFadeOut();
        StartCoroutine(FreeSkillUse());

        UiSkillManager.StartCd(GameSetup.MyHeroCd);

        StartTimeCount();

        TeamMainManager.EnemyTeamManager.TeamAiGoSkillCount(GameSetup.MyEnemyCd);
        if (GameSetup.BBoss)
        {
            SetShowBossHp();
            StartCoroutine(SetShowGameBoss());
        }

        ClearlocalData();
    }

    /// <summary>
    /// Shows the boss panel, then polls every 0.3 s until the boss has a passive skill or
    /// HeroAiManager.Bwalk is set. It then shows the boss cooldown once.
    /// </summary>
    private IEnumerator SetShowGameBoss()
    {
        if (TeamMainManager.EnemyTeamManager1.MyHeros != null)
        {
            PlotManagerBoss.Boss.SetActive(true);
            PlotManagerBoss.Setup(DataSource.Boss.RoleData);
            PlotManagerBoss.SetHp(DataSource.Boss.RoleData.Hp_Current);
        }
        while (true)
        {
            if (DataSource.Boss.RoleData.IsBeiDongSkill == 1)
            {
                PlotManagerBoss.SetBossCd(DataSource.Boss.RoleData);
                break;
            }
            if (HeroAiManager.Bwalk)
            {
                PlotManagerBoss.SetBossCd(DataSource.Boss.RoleData);
                break;
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// 清除关卡推荐时ID为1010-1080的位置的localdata缓存
    /// </summary>
    private void ClearlocalData()
    {
        var user = UIDataManager.Instance.user.name;
        for (var i = 0; i < 8; i ++)
        {
            var chapterStage = 1010 + i * 10;
            var stringForKV = user + chapterStage;
            if (PlayerPrefs.HasKey(stringForKV))
            {
                PlayerPrefs.DeleteKey(stringForKV);
            }
        }
    }

    /// <summary>
    /// The first enemy of team 1 becomes DataSource.Boss; the team needs at least one hero.
    /// </summary>
    private void SetShowBossHp()
    {
        if (TeamMainManager.EnemyTeamManager1.MyHeros != null)
        {
            DataSource.Boss = TeamMainManager.EnemyTeamManager1.MyHeros[0];
        }
    }

    #endregion

    #region Boss

    /// <summary>
    /// BOSS模式状态机
    /// </summary>
    public GameBossstate GameBossState
    {
        get { return GameBossStep; }
        set
        {
            if (GameBossStep == value)
            {
                return;
            }
            switch (value)
            {
                case GameBossstate.None:
                    break;
                case GameBossstate.Setup:
                    SetupBoss();
                    break;
                case GameBossstate.TeamBothGoMove:
                    TeamGoWalkBoth();
                    break;
                case GameBossstate.Win:
                    StartCoroutine(BossGameWin());
                    break;
                case GameBossstate.GameOver:
                    StartCoroutine(BossGameOver());
                    break;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
            GameBossStep = value;
        }
    }

    /// <summary>
    /// Unlike SetupNormal, CheckRunDialog is evaluated before TryRunDialog here. The boss dialog
    /// key check therefore happens whether or not a dialog is available.
    /// </summary>
    public void SetupBoss()
    {
        if (CheckRunDialog() && DialogView.Instance.TryRunDialog())
        {
            DialogView.Instance.RunDialog();
        }
        else
        {
            SetupBossContinue();
        }
    }

    /// <summary>
    /// SetBossHp must run before SetupBossSpecalInfo and SetBossIconInfo, because both read the
    /// DataSource.Boss it assigns. Both teams start walking through the PVP state setter.
    /// </summary>
    public void SetupBossContinue()
    {
        OpenUi();
        SetBossHp();

        SetupBossSpecalInfo();
        Open_PauseButton();
        Close_LabelTips();
        Close_TimeOb();
        MainCameraManager.transform.position = new Vector3(0, 0, -50);
        TeamMainManager.EnemyTeamManager1.TeamOpenAnimation();
        ScreenFadeOut();
        FightNum = 1;
        TeamMainManager.SetFight(FightNum);
        GamePvpState = GamePvpstate.TeamBothGoMove;
        StartCoroutine(FreeSkillUse());
        SwitchAtkUp();

        UiSkillManager.StartCd();
        EnemyTeamGoAiSkillUes();

        SetBossIconInfo();
    }

    /// <summary>
    /// Applies the server's boss stats to the first enemy: max HP from the card life, current HP,
    /// level, and base and current attack. The boss damage total is reset. Without a boss config,
    /// nothing changes.
    /// </summary>
    private void SetBossHp()
    {
        if (TeamMainManager.EnemyTeamManager1.MyHeros != null)
        {
            if (Global.enimyCreateConfig == null)
            {
                return;
            }
            DataSource.MakeDamageBoss = 0;
            var boss = Global.enimyCreateConfig;
            DataSource.Boss = TeamMainManager.EnemyTeamManager1.MyHeros[0];
            DataSource.Boss.RoleData.HpMax = (int)boss.CardsBattle.Life;
            DataSource.Boss.RoleData.Hp = (int)boss.CurrHealth;
            DataSource.Boss.RoleData.Level = boss.Level;
            DataSource.Boss.RoleData.BaseATK = boss.CardsBattle.Attack;
            DataSource.Boss.RoleData.ATK = boss.CardsBattle.Attack;
        }
    }

    /// <summary>
    /// Enlarges the boss by a random factor between 1.5 and 2, lowers it by 2.5, moves it 1 unit
    /// nearer on z, and sets its HurtRate to 15.
    /// </summary>
    private void SetupBossSpecalInfo()
    {
        if (DataSource.Boss != null)
        {
            var bossTransform = DataSource.Boss.Transform;
            bossTransform.localScale *= Random.Range(1.5f, 2f);
            bossTransform.localPosition = new Vector3(bossTransform.localPosition.x, bossTransform.localPosition.y - 2.5f, bossTransform.localPosition.z - 1);
            DataSource.Boss.DataManager.HurtRate = 15;
        }
    }

    private void SetBossIconInfo()
    {
        if (DataSource.Boss != null)
        {
            var boss = Global.enimyCreateConfig;
            PlotManagerBoss.Boss.SetActive(true);
            PlotManagerBoss.Setup(DataSource.Boss.RoleData);
            PlotManagerBoss.SetHp(boss.CurrHealth);
            PlotManagerBoss.SetBossCd(DataSource.Boss.RoleData);
        }
    }

    public void SetBossSkill()
    {
        PlotManagerBoss.ResetCd();
    }

    /// <summary>
    /// Boss victory. It locks skills, idles the team and flags the boss list for refresh. After one
    /// second it plays the win animation, stops the clock, sets a leader hero, computes stars,
    /// reports the boss win and clears news flag 18.
    /// </summary>
    private IEnumerator BossGameWin()
    {
        LimitSkillUse();
        //处理战斗胜利的流程
        PlayerTeamIdle();
        BossMediator.Instance.refresh = true;
        yield return new WaitForSeconds(1f);
        PlayerPlaySpineAni_Win();
        CloseUi();
        TimeStop();
        MaskOn();
        SetAppearPerson();
        CalculateSss();
        FightWinManager.Instance.WinBoss();
        MainSceneManager.SetHasNews(18, false);
    }

    private IEnumerator BossGameOver()
    {
        EnemyTeamIdle();
        FightWinManager.Instance.FightBossFail();
        AudioController.Play("Ui_fail", AudioTool.soundVolume);
        BossMediator.Instance.refresh = true;
        MaskOn();
        TimeStop();
        CloseUi();
        EnemyPlaySpineAni_Win();
        TeamMainManager.EnemyTeamManager.TeamReLayer();
        yield return new WaitForSeconds(3);
    }

    #endregion

    #region 逻辑类

    /// <summary>
    /// Loads the boss fight only if the boss data has arrived; otherwise it returns without waiting
    /// or retrying.
    /// </summary>
    private void WaitGetBossData()
    {
        if (HasGetBossData)
        {
            LoadBossMode();
        }
    }

    /// <summary>
    /// Sets the fight-number sprite for fights 2 and 3; fight 3 also shows the boss tip. It does
    /// nothing when the normal-mode panel is absent.
    /// </summary>
    public void SetLabelFightNum_Normal()
    {
        if (!PlotManagerNormal)
        {
            return;
        }
        switch (FightNum)
        {
            case 2:
                PlotManagerNormal.LabelCurrentFightNum.spriteName = "2";
                break;
            case 3:
                PlotManagerNormal.LabelCurrentFightNum.spriteName = "3";
                PlotManagerNormal.Go_ShowBossTip();
                break;
            default:
                break;
        }
    }

    #region 状态相关

    /// <summary>
    /// Each living player hero recovers HP equal to its own Recover value and gets the HP-effect
    /// buff.
    /// </summary>
    private void PlayerTeamRecoverHp()
    {
        List<HeroManager> hero = TeamMainManager.PlayerTeamManager.MyHeros;
        for (int i = 0; i < hero.Count; i++)
        {
            SkillTool.HpRecover(hero[i], hero[i].RoleData.Recover);
            BuffSystem.AddBuff_EffectHp(TeamMainManager.PlayerTeamManager.MyHeros[i]);
        }
    }

    /// <summary>
    /// Stops the skill bar countdown. Passive-skill heroes (IsBeiDongSkill 1) stop their gauge and
    /// the others stop their cooldown. The AI cooldowns of enemy team 1 stop too. ContinueCd
    /// reverses each step.
    /// </summary>
    private void StopCd()
    {
        UiSkillManager.StopCd();
        foreach (var heroCd in TeamMainManager.PlayerTeamManager.MyHeros)
        {
            if (heroCd.RoleData.IsBeiDongSkill == 1)
            {
                heroCd.RoleData.StopJueXingCount();
            } else
            {
                heroCd.CdStop();
            }
        }
        foreach (var heroCd in TeamMainManager.EnemyTeamManager1.MyHeros)
        {
            heroCd.HeroAiManager.StopCd();
        }
    }

    private void ContinueCd()
    {
        foreach (var heroCd in TeamMainManager.PlayerTeamManager.MyHeros)
        {
            if (heroCd.RoleData.IsBeiDongSkill == 1)
            {
                heroCd.RoleData.OpenJueXingCount();
            } else
            {
                heroCd.CdContinue();
            }
        }
        foreach (var heroCd in TeamMainManager.EnemyTeamManager1.MyHeros)
        {
            heroCd.HeroAiManager.ContinueCd();
        }
    }

    private void PlayerTeamMove()
    {
        TeamMainManager.PlayerTeamManager.TeamWalk();
    }

    /// <summary>
    /// Sorts a copy of the team by x from left to right. Each hero takes its right neighbour as its
    /// adjust target, and the rightmost gets none. Only the leftmost enters AdjustPos directly. The
    /// team must have at least one hero.
    /// </summary>
    private void PlayerTeamAdjustPos()
    {
        List<HeroManager> myHeroManagers = new List<HeroManager>(TeamMainManager.PlayerTeamManager.MyHeros.ToArray());
        myHeroManagers.Sort(
                            delegate (HeroManager a, HeroManager b)
                            {//匿名委托
                                 return a.Transform.position.x.CompareTo(b.Transform.position.x);
                             });

        for (int i = 0; i < myHeroManagers.Count - 1; i++)
        {
            myHeroManagers[i].GetAdjustTarget(myHeroManagers[i + 1]);
        }
        myHeroManagers[0].State = HeroManager.MyState.AdjustPos;
        myHeroManagers[myHeroManagers.Count - 1].GetAdjustTarget(null);
    }

    /// <summary>
    /// In tower mode the enemy team is left enabled.
    /// </summary>
    private void EnemyTeamDisable()
    {
        if (GAMEMODE == GameMODE.INFINITI)
        {
            //无限模式，不显示血条
            return;
        }
        TeamMainManager.EnemyTeamManager.TeamDisable();
    }

    public void EnemyTeamGoAiSkillUes()
    {
        TeamMainManager.EnemyTeamManager.TeamAiGoSkillCount();
    }

    //黑屏渐变
    private void ScreenValue(float val)
    {
        ScreenFade.alpha = val;
    }

    /// <summary>
    /// 屏幕渐变
    /// </summary>
    private void ScreenFadeOut()
    {
        if (!ScreenFade)
        {
            return;
        }
        ScreenFade.alpha = 1;
        LeanTween.value(gameObject, ScreenValue, 1, 0, 3f)
                 .setOnComplete(Finish_ScreenFadeOut);
    }

    private void Finish_ScreenFadeOut()
    {
    }

    #endregion

    #region 战斗一开始，天赋相关

    /// <summary>
    /// Runs the player team's talent action, if one is set, once at the start of a NORMAL fight.
    /// </summary>
    public void DoTeamTalent()
    {
        if (TeamMainManager.PlayerTeamManager.TalentChunShuAction != null)
        {
            TeamMainManager.PlayerTeamManager.TalentChunShuAction();
        }
    }

    #endregion

    #region 战斗位置相关

    private void ResetPos_PlayerTeam()
    {
        TeamMainManager.PlayerTeamManager.ResetTeamPos();
    }

    private void ResetPos_EnemyTeam()
    {
        TeamMainManager.EnemyTeamManager.ResetTeamPos();
    }

    private void ResetHerosPos_PlayerTeam()
    {
        for (int i = 0; i < TeamMainManager.PlayerTeamManager.MyHeros.Count; i++)
        {
            TeamMainManager.PlayerTeamManager.MyHeros[i].Transform.localPosition = Vector3.zero;
        }
    }

    private void ResetHerosPos_EnemyTeam()
    {
        for (int i = 0; i < TeamMainManager.EnemyTeamManager.MyHeros.Count; i++)
        {
            TeamMainManager.EnemyTeamManager.MyHeros[i].Transform.localPosition = Vector3.zero;
        }
    }

    #endregion

    #region 用户权限系统

    /// <summary>
    /// Blocks skill use and hides the skill tip. FreeSkillUse is what turns skills back on.
    /// </summary>
    private void LimitSkillUse()
    {
        SkillCanUse = false;
        UiSkillManager.CloselSkillTip();
    }

    //使用技能
    public IEnumerator FreeSkillUse()
    {
        List<HeroManager> myheros = GameSetup.PlayerTeam.MyHeros;
        while (true)
        {
            int count = 0;
            bool bAll = true;
            if (myheros.Count >= 4)
            {
                for (int j = 0; j < myheros.Count; j++)
                {
                    if (myheros[j].State == HeroManager.MyState.Attack)
                    {
                        if (myheros[j].RoleData.Character == 0)
                        {
                            continue;
                        }
                        count++;
                    }
                }
                if (count >= 2)
                {
                    break;
                }
            } else
            {
                for (int j = 0; j < myheros.Count; j++)
                {
                    if (myheros[j].State != HeroManager.MyState.Attack)
                    {
                        if (myheros[j].RoleData.Character == 0)
                        {
                            continue;
                        }
                        bAll = false;
                        break;
                    }
                }
                if (bAll)
                {
                    break;
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
        SkillCanUse = true;
        UiSkillManager.OpenSkillTip();
    }

    #endregion

    private void MaskOn()
    {
        MainCameraManager.MaskScreenOn();
    }

    private void MaskOff()
    {
        MainCameraManager.MaskScreenOff();
    }

    //再次发送
    private void RepeatSendMs()
    {
        Debug.LogError("RepeatSendMs");
    }

    private void BackToLogin(bool yes)
    {
        if (yes && GameStart.Instance.sdkControl != null)
        {
            GameStart.Instance.sdkControl.quasaliaLogoutCallback(null);
        }
    }

    //弹出 游戏提示：请检查网络，或者联系开发者
    private void Hint_ServerError()
    {
        PlotManagerCom.HintServerError.SetActive(true);
    }

    /// <summary>
    /// Waits three seconds if a treasure is pending, then shows the cutscene tip. The camera moves
    /// to fight 2 or fight 3 according to FightNum; other values leave it in place.
    /// </summary>
    public IEnumerator MoveCamera()
    {
        //等待Play动画
        while (true)
        {
            if (DataSource.BWaitToOpenTreasure)
            {
                yield return new WaitForSeconds(3);
                break;
            }
            else
            {
                break;
            }
        }
        Open_CutscenesTip();
        ClearBloodBar();
        switch (FightNum)
        {
            case 2:
                CameraMoveToFight2();
                break;
            case 3:
                CameraMoveToFight3();
                break;
            default:
                break;
        }
    }

    private void ClearBloodBar()
    {
    }

    #region 状态-暂停和继续战斗

    /// <summary>
    /// A full pause: team animation, the clock and all cooldowns. TimeStop below only stops the
    /// clock. RecoverTime undoes PauseTime.
    /// </summary>
    public void PauseTime()
    {
        TeamMainManager.PauseTime();
        PlotManagerCom.Clock.StopTime();
        StopCd();
    }

    public void TimeStop()
    {
        PlotManagerCom.Clock.StopTime();
    }

    /// <summary>
    /// Runs when the clock expires. It is ignored once the battle already has a result. Otherwise
    /// both teams idle, and 1.5 seconds later the mode's loss flow runs. BOSS and SHOWGAME have no
    /// timeout loss.
    /// </summary>
    public void TimeOver()
    {
        if (GameOver || GameWin)
        {
            return;
        }

        PlayerTeamIdle();
        EnemyTeamIdle();

        StartCoroutine(Wait());
    }

    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(1.5f);

        switch (GAMEMODE)
        {
            case GameMODE.NORMAL:
                // The loss coroutines are started directly, so the NormalGameState setter and its
                // change check are bypassed. GameOverNormal still checks GameWin itself.
                StartCoroutine(GameOverNormal());
                break;
            case GameMODE.PVP:
                StartCoroutine(PvpGameOver());
                break;
            case GameMODE.INFINITI:
                InfinitiGameOver();
                break;
            case GameMODE.LIMIT:
                StartCoroutine(GameOverNormal());
                break;
            case GameMODE.EXPERIENCE:
                StartCoroutine(ExperienceGameOver());
                break;
            case GameMODE.BOSS:
                break;
            case GameMODE.SHOWGAME:
                break;
            case GameMODE.FIELD:
                GameOver = true;
                GameFieldStates = GameFieldState.GameOver;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void RecoverTime()
    {
        ContinuTimeCount();
        TeamMainManager.RecoverTime();
        ContinueCd();
    }

    #endregion

    /// <summary>
    /// Sends both teams walking and may start a one-time guide on auto-fight or speed control.
    /// </summary>
    private void TeamGoWalkBoth()
    {
        PlayTeamGoWalk();
        EnemyTeamGoWalk();

        GoTeach();
    }

    /// <summary>
    /// Each guide plays at most once per user name, tracked by a PlayerPrefs key, and only after
    /// the matching limit in the role's LimitDic is positive. Starting the auto guide returns
    /// early, so only one guide can start per call.
    /// </summary>
    private void GoTeach()
    {
        if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.FightAuto) &&
            UIDataManager.Instance.role.LimitDic[LimitIdEum.FightAuto] > 0)
        {
            var key = UIDataManager.Instance.user.name + "TeachAuto";
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetInt(key, 1);
                StartCoroutine(XinShou(2));
                return;
            }
        }
        if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.FightSpeedUp2) &&
            UIDataManager.Instance.role.LimitDic[LimitIdEum.FightSpeedUp2] > 0)
        {
            var key = UIDataManager.Instance.user.name + "TeachSpeed";
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetInt(key, 1);
                StartCoroutine(XinShou(1));
            }
        }
    }

    /// <summary>
    /// i == 1 短程缩短2倍 i == 2 自动战斗
    /// </summary>
    private IEnumerator XinShou(int i)
    {
        // Shows the teaching overlay, then after two seconds pauses the battle and points at the
        // control. It then checks every 0.2 s. The guide ends and time resumes once the player has
        // used the control, or after 25 checks (about five seconds).
        GuideMameger.Creat_TeachSkillUse();
        yield return new WaitForSeconds(2);
        PauseTime();
        switch (i)
        {
            case 1:
                GuideMameger.GoTeachSpeed();
                break;
            case 2:
                GuideMameger.GoTeachAuto();
                break;
        }
        var count = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            count += 1;
            if (i == 1)
            {
                if (PlotManagerCom.GameSpeed != 1 || count >= 25)
                {
                    GuideMameger.ClearTeach();
                    RecoverTime();
                    break;
                }
            }
            if (i == 2)
            {
                if (PlotManagerCom.BAuto || count >= 25)
                {
                    GuideMameger.ClearTeach();
                    RecoverTime();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Counts down from the formation's LastTime. Without a formation no countdown starts.
    /// </summary>
    private void StartTimeCount()
    {
        if (DataSource.CurrentEnemyZhen == null)
        {
            return;
        }
        var countTime = DataSource.CurrentEnemyZhen.LastTime;
        PlotManagerCom.Clock.StarTimeCount(countTime);
    }

    private void ReStartInifiTimeCount()
    {
        PlotManagerCom.Clock.StarTimeCount(120);
    }

    private void StartTimeCountPVP()
    {
        PlotManagerCom.Clock.StarTimeCount(120);
    }

    private void ContinuTimeCount()
    {
        PlotManagerCom.Clock.ContinuTimeCount();
    }

    /// <summary>
    /// Stages already cleared with three stars give every enemy a -25 change to max HP. startnum is
    /// read right after GetLevelStar, so the callback must have run by then for the star count to
    /// apply.
    /// </summary>
    private void NormalEnemyDebuff(int chapter, int stage)
    {
        var enemyHeros = GameSetup.AllEnemyHeros;
        var startnum = 0;
        UIDataManager.Instance.GetLevelStar(chapter, stage, delegate (int x) {
            startnum = x;
        });
        if (startnum == 3)
        {
            foreach (var hero in enemyHeros)
            {
                SkillTool.HpMax_Change(hero, -25);
            }
        }
    }

    /// <summary>
    /// Adds a guild-science attack bonus by country (values 1 to 4): the bonus is BaseATK times the
    /// science's Per value, truncated. Example: BaseATK 1000 and Per 0.05 give +50. Other country
    /// values get nothing.
    /// </summary>
    private void SwitchAtkUp()
    {
        var heros = GameSetup.AllPlayerHeros;
        foreach (var hero in heros)
        {
            switch (hero.RoleData.Country)
            {
                case 1:
                    SkillTool.ATK_ChangValue(hero, (int)(hero.RoleData.BaseATK * GetGuildScientValueByName("仁蜀之师")));
                    break;
                case 2:
                    SkillTool.ATK_ChangValue(hero, (int)(hero.RoleData.BaseATK * GetGuildScientValueByName("江东之虎")));
                    break;
                case 3:
                    SkillTool.ATK_ChangValue(hero, (int)(hero.RoleData.BaseATK * GetGuildScientValueByName("魏武之强")));
                    break;
                case 4:
                    SkillTool.ATK_ChangValue(hero, (int)(hero.RoleData.BaseATK * GetGuildScientValueByName("国士无双")));
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the Per value for the level the guild has in the named science. It returns 0 when
    /// there is no guild config, no science data, or no matching level.
    /// </summary>
    private double GetGuildScientValueByName(string scientname)
    {
        var sociatyConfig = UIDataManager.Instance.sociatyConfig;
        if (sociatyConfig != null)
        {
            var type = sociatyConfig.SociatyScience;
            var configs = DataReader.SociatyScienceConfigs;
            if (type != null && configs != null)
            {
                var newConfig = configs.Find(x => x.Name == scientname);
                if (type.ContainsKey(newConfig._id) && newConfig.SociatyParame.ContainsKey(type[newConfig._id]))
                {
                    var num = newConfig.SociatyParame[type[newConfig._id]].Per;
                    return num;
                }
            }
        }
        return 0;
    }

    public void CloseUi()
    {
        StartCoroutine(CloseMyUi());
    }

    /// <summary>
    /// Opens the treasure display. If a treasure is still pending it waits three seconds, then
    /// hides each battle widget that exists. The auto button's presence also gates hiding speed,
    /// coin and treasure widgets, and leaving the time-scale control.
    /// </summary>
    private IEnumerator CloseMyUi()
    {
        NewBattleWin.AutoOpen();
        while (true)
        {
            if (DataSource.BWaitToOpenTreasure)
            {
                yield return new WaitForSeconds(3);
                break;
            }
            else
            {
                break;
            }
        }
        if (PlotManagerCom.Clock)
        {
            PlotManagerCom.Clock.gameObject.SetActive(false);
        }
        if (UiSkillManager)
        {
            UiSkillManager.gameObject.SetActive(false);
        }
        if (PlotManagerCom.SkillBackSprite)
        {
            PlotManagerCom.SkillBackSprite.SetActive(false);
        }
        if (PlotManagerCom.PauseButton)
        {
            PlotManagerCom.PauseButton.SetActive(false);
        }
        if (PlotManagerCom.AutoBtn)
        {
            PlotManagerCom.AutoBtn.gameObject.SetActive(false);
            PlotManagerCom.SpeedControl.gameObject.SetActive(false);
            PlotManagerCom.Coin.SetActive(false);
            PlotManagerCom.Treasure.SetActive(false);
            PlotManagerCom.ExitSetTimeScale();
        }
        if (PlotManagerBoss)
        {
            PlotManagerBoss.gameObject.SetActive(false);
        }
        if (PlotManagerNormal.LabelTips)
        {
            PlotManagerNormal.LabelTips.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the battle widgets again. The pause button appears only in NORMAL past chapter 1. Coin
    /// and treasure counters are hidden in BOSS mode, where coin totals have no use.
    /// </summary>
    private void OpenUi()
    {
        if (PlotManagerCom.Clock)
        {
            PlotManagerCom.Clock.gameObject.SetActive(true);
        }
        if (UiSkillManager != null)
        {
            UiSkillManager.gameObject.SetActive(true);
        }
        if (PlotManagerCom.SkillBackSprite)
        {
            PlotManagerCom.SkillBackSprite.SetActive(true);
        }
        if (PlotManagerCom.PauseButton && UIDataManager.Instance.chapterSelected > 1 && GAMEMODE == GameMODE.NORMAL)
        {
            PlotManagerCom.PauseButton.SetActive(true);
        }
        if (PlotManagerCom.AutoBtn)
        {
            PlotManagerCom.StartSetTimeScale();
            if (GAMEMODE != GameMODE.BOSS)
            {
                PlotManagerCom.Coin.SetActive(true);
                PlotManagerCom.Treasure.SetActive(true);
            }
        }
    }

    private void Open_InifiTip()
    {
        PlotManagerInfinite.Tip.SetActive(true);
    }

    private void Close_InifiTip()
    {
        PlotManagerInfinite.Tip.SetActive(false);
    }

    private void Open_TimeOb()
    {
        if (PlotManagerCom.Clock.gameObject)
        {
            PlotManagerCom.Clock.gameObject.SetActive(true);
        }
    }

    private void Close_TimeOb()
    {
        if (PlotManagerCom.Clock.gameObject)
        {
            PlotManagerCom.Clock.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 关闭结算面板
    /// </summary>
    private void CloseResultPanel()
    {
        NewBattleWin.CloseWin();
    }

    /// <summary>
    /// 打开结算面板
    /// </summary>
    private void Open_ResultPanel()
    {
    }

    //过场字幕
    public void Open_CutscenesTip()
    {
        if (PlotManagerNormal.CutScenceTip)
        {
            PlotManagerNormal.CutScenceTip.SetActive(true);
        }
    }

    public void Close_CutscenesTip()
    {
        if (PlotManagerNormal.CutScenceTip)
        {
            PlotManagerNormal.CutScenceTip.SetActive(false);
        }
    }

    public void Open_SkillCamera()
    {
        SkillCamera.SetActive(true);
    }

    public void Close_SkillCamera()
    {
        SkillCamera.SetActive(false);
    }

    private void Close_LabelTips()
    {
        if (PlotManagerNormal.LabelTips)
        {
            PlotManagerNormal.LabelTips.SetActive(false);
        }
    }

    private void Close_PauseButton()
    {
        if (PlotManagerCom.PauseButton)
        {
            PlotManagerCom.PauseButton.SetActive(false);
        }
    }

    private void Open_PauseButton()
    {
        if (PlotManagerCom.PauseButton && UIDataManager.Instance.chapterSelected > 1 && GAMEMODE == GameMODE.NORMAL)
        {
            PlotManagerCom.PauseButton.SetActive(true);
        }
    }

    private void Open_LabelTips()
    {
        if (PlotManagerNormal.LabelTips)
        {
            PlotManagerNormal.LabelTips.SetActive(true);
        }
    }


    private void PlayerPlaySpineAni_Win()
    {
        TeamMainManager.PlayerTeamManager.TeamWin();
        TeamMainManager.PlayerTeamManager.TeamReLayer();
    }

    /// <summary>
    /// Plays the victory animation of the enemy team for the current FightNum; values outside 1 to
    /// 3 play nothing.
    /// </summary>
    private void EnemyPlaySpineAni_Win()
    {
        switch (FightNum)
        {
            case 1:
                TeamMainManager.EnemyTeamManager1.TeamWin();
                break;
            case 2:
                TeamMainManager.EnemyTeamManager2.TeamWin();
                break;
            case 3:
                TeamMainManager.EnemyTeamManager3.TeamWin();
                break;
            default:
                break;
        }
    }

    private void EnemyTeamIdle()
    {
        switch (FightNum)
        {
            case 1:
                TeamMainManager.EnemyTeamManager1.TeamIdle();
                break;
            case 2:
                TeamMainManager.EnemyTeamManager2.TeamIdle();
                break;
            case 3:
                TeamMainManager.EnemyTeamManager3.TeamIdle();
                break;
            default:
                break;
        }
    }

    private void PlayerTeamIdle()
    {
        TeamMainManager.PlayerTeamManager.TeamIdle();
    }

    /// <summary>
    /// Sets each living hero to idle unless it is hurt or casting a skill. If someone is casting,
    /// it checks every 0.2 s until that hero stops, then runs the whole check again, since another
    /// hero may have started a skill meanwhile. If several are casting, only the last one found is
    /// watched. With no caster it simply waits one second.
    /// </summary>
    private IEnumerator PlayerTeamCheckSkillState()
    {
        HeroManager skillHero = new HeroManager();
        var hasSkillHero = false;
        foreach (HeroManager hero in TeamMainManager.PlayerTeamManager.MyHeros)
        {
            if (hero.State == HeroManager.MyState.Hurt)
            {
                continue;
            }
            if (hero.State == HeroManager.MyState.Skill)
            {
                skillHero = hero;
                hasSkillHero = true;
                continue;
            }
            hero.State = HeroManager.MyState.Idle;
        }

        if (hasSkillHero)
        {
            while (true)
            {
                yield return new WaitForSeconds(0.2f);
                if (skillHero.State == HeroManager.MyState.Skill)
                {
                    continue;
                }
                yield return PlayerTeamCheckSkillState();
                break;
            }
        }
        else
        {
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Moves to the second enemy team. It updates the label, sets the second recovery point, clears
    /// player buffs, activates fight 2 and plays team 2's opening animation.
    /// </summary>
    private void SetupFight2()
    {
        FightNum = 2;
        SetLabelFightNum_Normal();
        FightRecoverPosCurrent = FightRecoverPos2;
        PlayerTeamClearBuff();
        TeamMainManager.SetFight(FightNum);
        TeamMainManager.EnemyTeamManager2.TeamOpenAnimation();
    }

    private void SetupFight3()
    {
        FightNum = 3;
        SetLabelFightNum_Normal();
        PlayerTeamClearBuff();
        TeamMainManager.SetFight(FightNum);
        TeamMainManager.EnemyTeamManager3.TeamOpenAnimation();
    }

    /// <summary>
    /// Fills in a leader hero if none is set, then opens the PVP win panel with ranks, score, win
    /// count and diamonds.
    /// </summary>
    private void PvpFightAni_Win(int coins, double exp, int gold,int crank,int trank,int mrank, int winCount)
    {
        if (GameSetup.LeaderHero == null)
        {
            GameSetup.LeaderHero = GameSetup.AllPlayerHeros[0].GetComponent<RoleData>();
        }
        NewBattleWin.OpenPvpWin(crank, trank, mrank, winCount, gold);
    }

    private void SetAppearPerson()
    {
        if (GameSetup.LeaderHero == null)
        {
            GameSetup.LeaderHero = GameSetup.AllPlayerHeros[0].RoleData;
        }
    }

    private void PlayerTeamClearBuff()
    {
        TeamMainManager.PlayerTeamManager.TeamClearBuff();
    }

    private void UiGrid()
    {
        UiSkillManager.GoGrid();
    }

    public void ExitOn()
    {
        PlotManagerCom.ActiveExitButton();
    }

    /// <summary>
    /// Snapshots every player hero for the experience save. CD holds the current cooldown for
    /// heroes with IsBeiDongSkill 0 and the gauge value otherwise, the same split
    /// SetupExperienceData reads back. An empty team yields one default entry, so the list is never
    /// empty.
    /// </summary>
    public List<LiLianCardInfoConfig> GetExpSaveData_Player()
    {
        var cardInfos = new List<LiLianCardInfoConfig>();

        foreach (HeroManager hero in GameSetup.AllPlayerHeros)
        {
            Debug.Log("[xyz:g]hero.RoleData.SystemId:" + hero.RoleData.SystemId + "   hero.RoleData.Hp:" + hero.RoleData.Hp + "   hero.RoleData.HeroId:" + hero.RoleData.HeroId);
            Debug.Log("[xyz:g]hero.RoleData.HasJueXing:" + hero.RoleData.HasJueXing + "   hero.RoleData.SkillCd_Current:" + hero.RoleData.SkillCd_Current +"   Position:"+hero.RoleData.Seat);
            var info = new LiLianCardInfoConfig
            {
                _id = hero.RoleData.SystemId,
                HP = hero.RoleData.Hp,
                Card_Id = hero.RoleData.HeroId,
                CD = hero.RoleData.IsBeiDongSkill == 0 ? hero.RoleData.SkillCd_Current : hero.RoleData.HeroJueXingValue(),
                Position = hero.RoleData.Seat
            };
            cardInfos.Add(info);

        }
        if (cardInfos.Count == 0)
        {
            cardInfos.Add(new LiLianCardInfoConfig());
        }
        return cardInfos;
    }

    /// <summary>
    /// Snapshots the first wave's enemy slots. An enemy still present is matched by HeroId; when
    /// two share a HeroId, both slots take the first match. A slot with no living hero is saved
    /// with HP -100 and the slot key parsed as its position.
    /// </summary>
    public List<LiLianCardInfoConfig> GetExpSaveData_Enemy()
    {
        var cardInfos = new List<LiLianCardInfoConfig>();

        foreach (var kv in DataSource.CurrentEnemyZhen.Waves[0].Heros.Where(p => p.Value != null))
        {
            var zhenHeroId = kv.Value.EnemyToHero().CardId;
            var hero = GameSetup.AllEnemyHeros.FirstOrDefault(p => p.RoleData.HeroId == zhenHeroId);
            var info = new LiLianCardInfoConfig();
            if (hero != null)
            {
                info._id = hero.RoleData.SystemId;
                info.HP = hero.RoleData.Hp;
                info.Card_Id = hero.RoleData.HeroId;
                info.UseSKill = false;
                info.Position = hero.RoleData.Seat;
                info.CD = hero.RoleData.IsBeiDongSkill == 0 ? hero.RoleData.SkillCd_Current : hero.RoleData.HeroJueXingValue();
            } else
            {
                info.HP = -100;
                info.Card_Id = zhenHeroId;
                info.Position = int.Parse(kv.Key);
            }
            cardInfos.Add(info);
        }
        if (cardInfos.Count == 0)
        {
            cardInfos.Add(new LiLianCardInfoConfig());
        }
        return cardInfos;
    }

    //计算战斗胜利，给于是几星结果；
    public void CalculateSss()
    {
        var maxHeroes = GameSetup.AllPlayerHeros.Count;
        var live = TeamMainManager.PlayerTeamManager.MyHeros.Count;
        if (live == maxHeroes)
        {
            DataSource.Win_star = 3;
        }
        else if (live > maxHeroes * 0.5)
        {
            DataSource.Win_star = 2;
        }
        else
        {
            DataSource.Win_star = 1;
        }
    }

    //本地存储当前关卡获得的星级
    private void StoreStarInLocal()
    {
        var chapter = DataSource.CurrentEnemyZhen.Chapter;
        var stage = DataSource.CurrentEnemyZhen.Stage;
        UIDataManager.Instance.SetLevelStar(chapter, stage, DataSource.Win_star);
    }

    private void CameraMoveToFight2()
    {
        MainCameraManager.MoveToFight2();
    }

    private void CameraMoveToFight3()
    {
        MainCameraManager.MoveToFight3();
    }

    #region 战斗结束相关逻辑

    /// <summary>
    /// Resets the time scale, then picks one exit. A pending level-up shows the upgrade panel
    /// first. A boss that appeared loads the boss fight once its data is in. Otherwise it returns
    /// to the UI level. In tower mode the prize view gets Wave on a full win and Wave + 1 on a
    /// loss.
    /// </summary>
    public void ExitFightScence(bool bWin = false)
    {
        Time.timeScale = 1;
        if (NeedShengji)
        {
            AudioController.Play("Levelup_01", AudioTool.soundVolume);
            NeedShengji = false;
            newBattleWin.Instance.WinGameObject.SetActive(false);
            PlotManagerCom.PauseButton.SetActive(false);
            NewBattleWin.OpenUpGrade();
        }
        else if (HasBoss)
        {
            if (HasGetBossData)
            {
                LoadBossMode();
            }
            else
            {
                WaitGetBossData();
            }
        }
        else
        {
            //显示王城主界面
            SceneControl.Instance.LoadUILevel();
            if (GameManager.GAMEMODE == GameManager.GameMODE.INFINITI)
            {
                if (bWin)
                {
                    DupPrizeView.showDupPrize(true, Wave);
                }
                else
                {
                    DupPrizeView.showDupPrize(false, Wave + 1);
                }
            }
            Facade.Instance.SendNotification("UPDATE_ROLE_INFO");
        }
    }

    /// <summary>
    /// 直接掉级
    /// </summary>
    public void ExitFightScenceFail()
    {
        SceneControl.Instance.LoadUILevel();
        switch (GAMEMODE)
        {
            case GameMODE.NORMAL:
                TalkingData_NormalFail();
                break;
            case GameMODE.PVP:
                break;
            case GameMODE.INFINITI:
                TalkingData_InfiniFail();
                break;
            case GameMODE.LIMIT:
                TalkingData_LimitFail();
                break;
            case GameMODE.EXPERIENCE:
                TalkingData_ExperFail();
                break;
            case GameMODE.BOSS:
                break;
            case GameMODE.SHOWGAME:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Switches the static mode to BOSS and loads the fight level at a random chapter from 1 to 17,
    /// stage 1; Random.Range excludes the integer maximum.
    /// </summary>
    private void LoadBossMode()
    {
        //开启Boss模式
        SceneControl.Instance.battleType = SceneControl.BattleType.Boss;
        GAMEMODE = GameMODE.BOSS;
        var chapter = Random.Range(1, 18);
        SceneControl.Instance.LoadFightLevel(chapter, 1);
    }

    #endregion

    #region 强制移动

    /// <summary>
    /// Clears the pooled effects still attached to both teams before the tower end screens open.
    /// </summary>
    private void ForceRemoveBreedPlot()
    {
        PlayerTeamForceRemovePlot();
        EnemyTeamForceRemovePlot();
    }

    private void PlayerTeamForceRemovePlot()
    {
        TeamMainManager.PlayerTeamManager.TeamForceRemovePool();
    }

    private void EnemyTeamForceRemovePlot()
    {
        TeamMainManager.EnemyTeamManager.TeamForceRemovePool();
    }

    #endregion

    public void StartReviveFight()
    {
        TeamMainManager.BothTeamGoFight("Player");
    }

    /// <summary>
    /// A revive (true) only acts in tower mode, where the fight resumes. Declining (false) ends
    /// NORMAL and tower battles through their loss states; other modes ignore both answers.
    /// </summary>
    public void GetReviveMs(bool b)
    {
        if (b)
        {
            switch (GAMEMODE)
            {
                case GameMODE.INFINITI:
                    InfinitiGameState = GameInfiniti.PlayerTeamRecover;
                    break;
                case GameMODE.PVP:
                    break;
                default:
                    break;
            }
        } else
        {
            switch (GAMEMODE)
            {
                case GameMODE.NORMAL:
                    NormalGameState = GameNormalstate.GameOver;
                    break;
                case GameMODE.INFINITI:
                    InfinitiGameState = GameInfiniti.GameOver;
                    break;
                case GameMODE.PVP:
                    break;
                default:
                    break;
            }
        }
    }


    #endregion

    #region 合并逻辑

    private void PreLoadInfo()
    {
        foreach (var hero in TeamMainManager.PlayerTeamManager.MyHeros)
        {
            EffectImageManager.Setup(hero.RoleData);
        }
    }

    /// <summary>
    /// Uses the first living player hero as leader when none is set; the team must not be empty.
    /// </summary>
    private void SetComInfo()
    {
        if (GameSetup.LeaderHero == null)
        {
            GameSetup.LeaderHero = TeamMainManager.PlayerTeamManager.MyHeros[0].RoleData;
        }
    }
    #endregion

    #region mp3组件

    /// <summary>
    /// Lowers music to 60% for the length of the clip, then restores the volume saved at the start.
    /// Example: 1.0 becomes 0.6 and then 1.0 again. Any volume change made during the wait is
    /// overwritten by the restore.
    /// </summary>
    public IEnumerator AudioCon(AudioObject ao)
    {
        if (ao == null)
        {
            yield break;
        }
        var volume = AudioTool.musicVolume;
        AudioTool.musicVolume *= 0.6f;
        yield return new WaitForSeconds(ao.clipLength);
        AudioTool.musicVolume = volume;
    }

    #endregion

    public GameObject tab1;

    public GameObject tab2;

    public GameObject dialog;

    /// <summary>
    /// Set by StartGame once the scene has finished its setup.
    /// </summary>
    public bool FinishSetup;

    public Action OnFinishShowScence;
}
