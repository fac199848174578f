/*
 * Runs the team-formation screen: when enabled, it picks a game mode from the scene's battle type,
 * loads that mode's stored team, and spawns one pooled card object per hero. Each loaded card
 * reports back through CheckResoure. When the count reaches ResCount, the leader, row placement,
 * aid hero and fight total are set up. Adding a hero from the bag or removing one updates the
 * leadership, fight value, seat sprites and SelectCurrentTeam together, so those four stay in
 * step. Commit either sends the formation to the server or starts the fight for the current mode.
 * OnDisable saves the team leader and resets the screen for the next enable. State is shared
 * through the static IsDefence, CardItem.CList and DataSource, and the Row1/Row2 grids are the one
 * source of which cards are placed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class UiEmbattle : MonoBehaviour
{
    private const float FDistance = 10f;
    /// <summary>
    /// Static, so a defence-editing flag set by other code before this screen opens is read by
    /// CommitZhenToServer; OnDisable and a successful battle commit clear it.
    /// </summary>
    public static bool IsDefence;
    /// <summary>
    /// Guards Setup so it runs once per enable; OnDisable clears it, which lets the next OnEnable
    /// rebuild the team.
    /// </summary>
    public bool HasSetup;
    /// <summary>
    /// Sum of FightValue over placed cards, including the aid hero, because CalculateAllFightValue
    /// iterates CardItem.CList.
    /// </summary>
    public int TeamFightValue;
    public UILabel TeamFightLabel;
    public UILabel TeamFightAddLabel;
    /// <summary>
    /// True for 0.6 s after each enable (see Wati); OnClick_Commit ignores clicks while it is set.
    /// </summary>
    public bool NeedWait;
    public GameObject IgnoreBox;
    public GameObject CurrentCard;
    public EmbatPlotWarning EmbatPlotWarning;
    /// <summary>
    /// Per-hero experience-mode records keyed by hero _id; their HP drives blood-bar fill and
    /// decides which heroes may enter.
    /// </summary>
    public Dictionary<string, LiLianCardInfoConfig> Infoheros = new Dictionary<string, LiLianCardInfoConfig>();
    public bool IsLoadHeros;
    public Dictionary<string, GameObject> LoadHeros = new Dictionary<string, GameObject>();
    public Color Color;
    public UIPanel Tip;
    public UILabel ChangeLabel;
    public Transform Bag;
    public MyUiGrid Row1;
    public MyUiGrid Row2;
    public MyUiGrid CurrentRow;
    public GameObject Rows;
    public GameObject Camera3D;
    public List<ChooseTeam> TemTeams;
    /// <summary>
    /// Prefab for the warning popup; CheckWarningTips instantiates it at most once into
    /// InsTipsOverMaxPos and reuses it afterwards.
    /// </summary>
    public GameObject TipsOverMaxPos;
    private GameObject InsTipsOverMaxPos;
    public GameObject LeaderTip;
    public GameObject Guide8;
    /// <summary>
    /// Blood bars keyed by hero id so RemoveBloodBar can return the right one to the "UiBloodBar"
    /// pool.
    /// </summary>
    public Dictionary<string, GameObject> DicStoreBloodBar = new Dictionary<string, GameObject>();
    public GameObject AidHeroGameObject;
    public bool AidHeroHasLoad;
    public BattleConfig AidBattleConfig;
    /// <summary>
    /// Cards collected by CheckResoure during the initial load, in arrival order until SetPosition
    /// sorts them by seat.
    /// </summary>
    public List<CardItem> CardsList;
    public int ChooseTeamNum;
    public GameObject PreCardItem;
    public GameObject PreBloodBar;
    /// <summary>
    /// Working copy of the stored team for the current mode; add/remove edits slots in place and
    /// StoreLastTeam copies heroes back into the mode's stored list.
    /// </summary>
    public List<BattleConfig> SelectCurrentTeam = new List<BattleConfig>();
    public bool Draging;
    /// <summary>
    /// Number of heroes the initial load expects, counted by DataCorrection_PlayerCurrentTeam;
    /// CheckResoure compares LordResCount against it.
    /// </summary>
    public int ResCount;
    /// <summary>
    /// Number of cards that have reported in so far; when it reaches ResCount, the rest of the load
    /// setup runs once.
    /// </summary>
    public int LordResCount;
    public GameObject AidHero;
    public GameObject DragObj;
    public MyUiButton BChangeMode; //切换人阵
    public MyUiButton BDetails; //属性界面
    public GameObject GuangZhuHong;
    public GameObject GuangZhuLan;
    public UISprite Flag;
    public UISprite FlagFrame;
    public UILabel LabelAid;
    public UILabel LabelLeader;
    public UILabel LabelLeadshipTotal;
    public UILabel LabelLeadshipCurrent;
    /// <summary>
    /// Indexed directly by seat number 1–6, so the list needs at least seven entries; index 0 is
    /// touched only by Clear_AttackMode.
    /// </summary>
    public List<UISprite> AttackModeSeatList;
    private BreedPool _cardPool;
    private BreedPool _cardPoolBlood;
    public Transform StoreLoadHeros;
    public int step;
    public bool HasCommit;
    public HintManager HintManager;
    /// <summary>
    /// Role's leadership cap, shown in LabelLeadshipTotal; TryAddHero reads the label text, not
    /// this field.
    /// </summary>
    public int LeadShipTotal;
    /// <summary>
    /// Running leadership of placed non-aid heroes; Heros_IsNull treats 0 as an empty team because
    /// the aid hero never adds to it.
    /// </summary>
    public int LeadShipCurrent;
    public GameObject Trigger_Commit;
    public GameObject Trigger_Row1;
    public GameObject Trigger_Row2;
    public GameObject Trigger_SetLeader;
    private Ray _ray;
    private RaycastHit _rayhit;
    public GameObject HitOb;
    private MyUiGrid _tryAddUiGrid;
    private Camera _camMain;
    public GameObject[] Guide_StepList;
    public int astep;
    public GameObject MovingLight;
    public GameObject ChangeAid;
    /// <summary>
    /// Fight total before the latest change, kept so setFightLabMove can show the signed
    /// difference.
    /// </summary>
    private int lastTeamFightValue;
    /// <summary>
    /// Holds IsDefence across the aid-select notification so OnClick_ChangTongshuai can put it back
    /// afterwards.
    /// </summary>
    private bool isDefenceBackUp;

    /// <summary>
    /// Wires the commit, set-leader and aid-change triggers once per component life; OnEnable can
    /// run many times, but these handlers are not re-added.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(Trigger_Commit).onClick = OnClick_Commit;
        UIEventListener.Get(Trigger_SetLeader).onClick = OnClick_SetLeader;
        UIEventListener.Get(ChangeAid).onClick = OnClick_ChangTongshuai;
    }

    // Use this for initialization
    private void Start()
    {
        if (_cardPool == null)
        {
            CreatPool();
        }
        if (_cardPoolBlood == null)
        {
            CreatPoolBloodBar();
        }
        // Resets the panel to its parent's origin.
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Per-enable side setup: clears the opened-treasure counter and, when fewer than ten dialog
    /// entries are cached, requests the NPC dialog list and replaces the cache in the callback.
    /// </summary>
    private void SetOther()
    {
        DataSource.OpenTreasureNum = 0;
        if (DataSource.DiaList.Count < 10)
        {
            Cmds1.GetNpcDialogList(callback => { DataSource.DiaList = callback; }, null);
        }
    }

    /// <summary>
    /// Stores the given object as the selected card, the one OnClick_SetLeader acts on.
    /// </summary>
    public void SerCurrentCard(GameObject ob)
    {
        CurrentCard = ob;
        if (UIDataManager.Instance.localGuideStep != 6)
        {
        }
    }

    /// <summary>
    /// Tears down the screen on hide. StoreLastTeam runs before the rows are cleared because it
    /// reads Row1/Row2 to find the leader to save. Only a non-empty formation is saved, so closing
    /// with no cards keeps the previously stored leader. Each card is reset before the rows drop
    /// their references. The bag is told to refresh last.
    /// </summary>
    private void OnDisable()
    {
        HasSetup = false;
        if (AidHero != null)
        {
            AidHero.GetComponent<CardItem>().Rest();
        }
        IsDefence = false;
        IsLoadHeros = false;
        HasCommit = false;
        TeamFightValue = 0;
        TeamFightLabel.text = string.Empty;
        if (TryStoreTeam())
        {
            StoreLastTeam();
        }
        foreach (GameObject go in Row1.List)
        {
            go.GetComponent<CardItem>().Rest();
        }
        foreach (GameObject go in Row2.List)
        {
            go.GetComponent<CardItem>().Rest();
        }
        ClearBloodBarExp();
        Row1.Clear();
        Row2.Clear();
        // Sent after the rows are cleared, so bag listeners see no placed heroes.
        Facade.Instance.SendNotification("UPDATE_BAG");
        if (AidHero == null)
        {
        }
    }

    /// <summary>
    /// Invoked 0.6 s after OnEnable to end the commit lockout.
    /// </summary>
    private void Wati()
    {
        NeedWait = false;
    }

    /// <summary>
    /// Entry point each time the screen shows. The battle type fixes GameManager.GAMEMODE; the
    /// Start and WeekDup cases leave whatever mode was already set. Setup then takes its team
    /// number from ChoseTeamNum(GAMEMODE), not from the ChooseTeamNum field set here. Example: a
    /// Challenge battle sets PVP, so stored team 2 is loaded.
    /// </summary>
    private void OnEnable()
    {
        SetOther();
        if (Camera3D == null)
        {
            Camera3D = GameObject.Find("Camera3DUi");
        }
        NeedWait = true;
        // Invoke runs by method name, so renaming Wati without updating this string would stop
        // NeedWait from ever clearing.
        Invoke("Wati", 0.6f);
        SceneControl.BattleType battleType = SceneControl.Instance.battleType;
        switch (battleType)
        {
            case SceneControl.BattleType.Start:
                break;
            case SceneControl.BattleType.Level:
                GameManager.GAMEMODE = GameManager.GameMODE.NORMAL;
                ChooseTeamNum = 1;
                break;
            case SceneControl.BattleType.Challenge:
                GameManager.GAMEMODE = GameManager.GameMODE.PVP;
                ChooseTeamNum = 2;
                break;
            case SceneControl.BattleType.PaTaDup:
                GameManager.GAMEMODE = GameManager.GameMODE.INFINITI;
                ChooseTeamNum = 1;
                break;
            case SceneControl.BattleType.TimeLimitDup:
                GameManager.GAMEMODE = GameManager.GameMODE.LIMIT;
                ChooseTeamNum = 1;
                break;
            case SceneControl.BattleType.WeekDup:
                break;
        }
        Heros_Open();
        Setup(ChoseTeamNum(GameManager.GAMEMODE));
    }

    /// <summary>
    /// 选择所要上阵的默认队伍
    /// </summary>
    private int ChoseTeamNum(GameManager.GameMODE mode)
    {
        switch (mode)
        {
            case GameManager.GameMODE.BOSS:
                return 1;
            case GameManager.GameMODE.EXPERIENCE:
                return 3;
            case GameManager.GameMODE.FIELD:
                return 4;
            case GameManager.GameMODE.INFINITI:
                return 1;
            case GameManager.GameMODE.LIMIT:
                return 1;
            case GameManager.GameMODE.NORMAL:
                return 1;
            case GameManager.GameMODE.PVP:
                return 2;
            default:
                return 1;
        }
    }

    /// <summary>
    /// Builds the formation for one stored team. Clear_AllData must run before
    /// DataCorrection_PlayerCurrentTeam, because it zeroes ResCount, which the correction then
    /// counts up. If the chosen team has no hero, team 1 is used instead, except in EXPERIENCE
    /// mode. Aid-hero flags in DataSource are reset before any card loads. With at least one valid
    /// hero, cards are spawned and finish through CheckResoure; otherwise Op_TeamNull completes
    /// setup at once.
    /// </summary>
    public void Setup(int teamNum)
    {
        if (HasSetup == true)
        {
            return;
        }
        HasSetup = true;
        SelectCurrentTeam = GetStoreTeam(teamNum);
        if (!CheckPlayerTeamHasPerson(SelectCurrentTeam) && GameManager.GAMEMODE != GameManager.GameMODE.EXPERIENCE)
        {
            SelectCurrentTeam = GetStoreTeam(1);
        }
        Clear_AllData();
        SetRoleLeaderShip();
        if (Try_CreatPool())
        {
            CreatPool();
            CreatPoolBloodBar();
        }
        DataSource.HasAidHero = false;
        DataSource.HasFriendHero = false;
        DataSource.AidHeroRoleId = null;
        AidHeroHasLoad = false;
        // Blanks duplicates, aid entries and (in experience mode) dead heroes in place, and sets
        // ResCount to the number of heroes left.
        SelectCurrentTeam = DataCorrection_PlayerCurrentTeam(SelectCurrentTeam);
        if (CheckPlayerTeamHasPerson(SelectCurrentTeam))
        {
            CreatCardItem(SelectCurrentTeam);
        }
        else
        {
            Op_TeamNull();
        }
    }

    /// <summary>
    /// Called with the loaded aid-hero card: puts it into a row, refreshes seat sprites and marks
    /// the aid as loaded so OnClick_Commit no longer waits for it.
    /// </summary>
    public void CheckAidHerosRes(CardItem carditem)
    {
        SetAidHeroPos(carditem.gameObject);
        SetSeatsEffect();
        AidHeroHasLoad = true;
    }

    /// <summary>
    /// Same steps as CheckAidHerosRes.
    /// </summary>
    public void CheckAidHerosResOhterIsNull(CardItem carditem)
    {
        SetAidHeroPos(carditem.gameObject);
        SetSeatsEffect();
        AidHeroHasLoad = true;
    }

    /// <summary>
    /// Completion counter for the initial load. Each call records the card, and makes it leader and
    /// selects it when its hero type is 1. Only the call that brings LordResCount up to ResCount
    /// continues past the early return. Example: with ResCount 3, the first two calls return early
    /// and the third sets the default leader, rows, aid hero, fight total and seat sprites. Layer
    /// assignment and garbage collection run 0.2 s and 0.5 s later.
    /// </summary>
    public void CheckResoure(CardItem carditem)
    {
        LordResCount++;
        CardsList.Add(carditem);

        if (Try_SetLeader(carditem))
        {
            SetLeader(carditem);
            SelectCard(carditem);
        }
        else
        {
            carditem.Leader_Cancel();
        }
        if (LordResCount < ResCount)
        {
            return;
        }
        // Runs before SetPosition, so a missing saved leader falls back to the first card in
        // arrival order, not to the lowest seat.
        SetDefaultLeader();
        SetPosition();
        if (Try_GetAidHero())
        {
            BattleConfig config = AidHero_Get();
            if (config != null)
            {
                AidHero_Add(config, false);
            }
        }
        else
        {
            ClearAidLabel();
        }
        CalculateAllFightValue();
        Active();
        SetSeatsEffect();
        Invoke("SetLayer", 0.2f);
        Invoke("CollectRes", 0.5f);
        IsLoadHeros = true;
    }

    /// <summary>
    /// Both toggles check this component's Camera3D reference but switch UITool.camera3D.
    /// </summary>
    public void Heros_Open()
    {
        if (Camera3D) UITool.camera3D.enabled = true;
    }

    public void Heros_Close()
    {
        if (Camera3D) UITool.camera3D.enabled = false;
    }

    /// <summary>
    /// Shows at most one highlight above a seat: both objects are hidden first, then mode 0 shows
    /// GuangZhuHong and any other mode shows GuangZhuLan. The world position comes from
    /// AttackModeSeatList[seat], and then -180 is added to local z. Passing off = true only hides
    /// both.
    /// </summary>
    public void SetGuangZhu(int mode = 0, int seat = 0, bool off = false)
    {
        GuangZhuHong.SetActive(false);
        GuangZhuLan.SetActive(false);
        if (off)
        {
            return;
        }
        if (mode == 0)
        {
            GuangZhuHong.transform.position = AttackModeSeatList[seat].transform.position;
            GuangZhuHong.transform.localPosition += new Vector3(0f, 0f, -180f);
            GuangZhuHong.SetActive(true);
        }
        else
        {
            GuangZhuLan.transform.position = AttackModeSeatList[seat].transform.position;
            GuangZhuLan.transform.localPosition += new Vector3(0f, 0f, -180f);
            GuangZhuLan.SetActive(true);
        }
    }

    /// <summary>
    /// Blanks the slot that holds this exact config object, matched by reference, so the slot can
    /// be reused by StoreHeroInTeam.
    /// </summary>
    public void RemoveHero_InStoreTeam(BattleConfig config)
    {
        for (int i = 0; i < SelectCurrentTeam.Count; i++)
        {
            if (SelectCurrentTeam[i] == config)
            {
                SelectCurrentTeam[i].hero = null;
                SelectCurrentTeam[i].subHero = null;
                SelectCurrentTeam[i].seat = 0;
            }
        }

    }

    /// <summary>
    /// Swaps a slot's config object by reference, so later equality checks in
    /// RemoveHero_InStoreTeam find the new object.
    /// </summary>
    public void ReplaceHero_InStoreTeam(BattleConfig source, BattleConfig target)
    {
        for (int i = 0; i < SelectCurrentTeam.Count; i++)
        {
            if (SelectCurrentTeam[i] == source)
            {
                SelectCurrentTeam[i] = target;
            }
        }
    }

    /// <summary>
    /// Makes a card current and updates the leader flag's look; the needGridStart parameter is not
    /// read.
    /// </summary>
    public void SelectCard(CardItem card, bool needGridStart = true)
    {
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.GUILDSKILL_Step1)
        {
            NewGuildManager.Instance.removeGuild(gameObject, true);
        }
        CheckLeader(card);
        CurrentCard = card.gameObject;
    }

    /// <summary>
    /// Scans CardItem.CList and stops at the first card flagged IsWaring: it shows the plot
    /// warning, creates the popup under "Camera3DUi" on first use, and restarts its fade from the
    /// beginning so a repeat warning replays. With no flagged card, the plot warning is hidden and
    /// the popup is left as it is.
    /// </summary>
    public void CheckWarningTips()
    {
        foreach (CardItem carditem in CardItem.CList)
        {
            if (carditem.IsWaring)
            {
                WarningTips(true);
                if (InsTipsOverMaxPos == null)
                {
                    InsTipsOverMaxPos = Instantiate(TipsOverMaxPos) as GameObject;
                    Transform parent = GameObject.Find("Camera3DUi").transform;
                    if (InsTipsOverMaxPos != null)
                    {
                        InsTipsOverMaxPos.transform.parent = parent;
                        InsTipsOverMaxPos.transform.localPosition = Vector3.zero;
                        InsTipsOverMaxPos.transform.localScale = Vector3.one;
                    }
                }
                if (InsTipsOverMaxPos != null)
                {
                    UILabel label = InsTipsOverMaxPos.transform.GetChild(0).GetComponent<UILabel>();
                    label.text = "战士职业放在后排将无法进行普通攻击!";
                    TweenAlpha ta = InsTipsOverMaxPos.GetComponent<TweenAlpha>();
                    ta.ResetToBeginning();
                    ta.PlayForward();
                }
                return;
            }
        }
        WarningTips(false);
    }

    /// <summary>
    /// Undoes everything AddHeroFromBag and the initial load did for one card: leadership, fight
    /// value, blood bar, row membership and its stored-team slot. If the card was the leader, its
    /// type is reset to 0 and ReSetLeader picks a new one from the rows, which no longer hold this
    /// card. The object goes back to the "CardItem" pool, and BattleConfigChange makes the next
    /// commit save the formation.
    /// </summary>
    public void RemoveCradItem(GameObject ob)
    {
        if (heroGrid != null)
        {
            heroGrid.ResetItemVO(null);
        }
        CardItem carditem = ob.GetComponent<CardItem>();
        BattleConfig config = carditem.MyHerosMs;
        LeaderShipSet_Sub(config);
        TeamFightSet_Sub(carditem); //改值
        RemoveBloodBar(carditem.MySystemId);
        // Only one row holds the card; removing from both avoids looking up which.
        Row1.Remove(ob);
        Row2.Remove(ob);
        if (IsLeader(config))
        {
            config.hero.Type = 0;
            ReSetLeader();
        }
        RemoveHero_InStoreTeam(config);
        CurrentCard = null;
        Breed.Instance().Get("CardItem").Unspawn(ob);
        Facade.Instance.SendNotification("REFRESH_EMBATTLE");
        UIDataManager.Instance.BattleConfigChange = true;
    }

    /// <summary>
    /// Copies the placed heroes back into the stored team for PVP (2), FIELD (4) or EXPERIENCE (3),
    /// slot by slot at the same index; empty slots and the aid hero (type -1) are skipped. Only the
    /// PVP list is grown to fit; FIELD and EXPERIENCE index their lists directly. Other modes copy
    /// nothing here but still use key 1. The leader's CardId is then saved under "TeamLeader" plus
    /// the team number.
    /// </summary>
    public void StoreLastTeam()
    {
        int teamnum = 1;
        switch (GameManager.GAMEMODE)
        {
            case GameManager.GameMODE.PVP:
                List<BattleConfig> config_pvp = UIDataManager.Instance.GetBattleConfig(2);
                for (int i = 0; i < SelectCurrentTeam.Count; i++)
                {
                    if (SelectCurrentTeam[i].hero == null)
                    {
                        continue;
                    }
                    if (SelectCurrentTeam[i].hero.Type == -1)
                    {
                        continue;
                    }
                    if (config_pvp.Count < i + 1)
                    {
                        config_pvp.Add(new BattleConfig());
                    }
                    config_pvp[i].hero = SelectCurrentTeam[i].hero;
                    config_pvp[i].seat = SelectCurrentTeam[i].seat;
                }
                teamnum = 2;
                break;
            case GameManager.GameMODE.FIELD:
                List<BattleConfig> config_field = UIDataManager.Instance.GetBattleConfig(4);
                for (int i = 0; i < SelectCurrentTeam.Count; i++)
                {
                    if (SelectCurrentTeam[i].hero == null)
                    {
                        continue;
                    }
                    if (SelectCurrentTeam[i].hero.Type == -1)
                    {
                        continue;
                    }
                    config_field[i].hero = SelectCurrentTeam[i].hero;
                    config_field[i].seat = SelectCurrentTeam[i].seat;
                }
                teamnum = 4;
                break;
            case GameManager.GameMODE.EXPERIENCE:
                List<BattleConfig> config_exp = UIDataManager.Instance.GetBattleConfig(3);
                for (int i = 0; i < SelectCurrentTeam.Count; i++)
                {
                    if (SelectCurrentTeam[i].hero == null)
                    {
                        continue;
                    }
                    if (SelectCurrentTeam[i].hero.Type == -1)
                    {
                        continue;
                    }
                    config_exp[i].hero = SelectCurrentTeam[i].hero;
                    config_exp[i].seat = SelectCurrentTeam[i].seat;
                }
                teamnum = 3;
                break;
            default:
                teamnum = 1;
                break;
        }

        // The first leader found in Row1 is saved and the method returns; Row2 is searched only
        // when Row1 has none.
        foreach (CardItem card in Row1.List.Select(x => x.GetComponent<CardItem>()).Where(x => x.MyHerosMs.hero.Type == 1))
        {
            PlayerPrefs.SetString("TeamLeader" + teamnum, card.MyHerosMs.hero.CardId);
            return;
        }
        foreach (CardItem card in Row2.List.Select(x => x.GetComponent<CardItem>()).Where(x => x.MyHerosMs.hero.Type == 1))
        {
            PlayerPrefs.SetString("TeamLeader" + teamnum, card.MyHerosMs.hero.CardId);
        }
    }

    public void Hint_OverLeadership()
    {
        HintManager.Hint("领导力不足");
    }

    public void Hint_OverPerson()
    {
        HintManager.Hint("只能上阵5名武将");
    }

    public void Hint_NoneHeros()
    {
        HintManager.Hint("没有能上场的武将");
    }

    public void Hint_ServerError()
    {
        HintManager.Hint("网络出错，阵型无法保存");
    }

    public void Hint_BagIsLow()
    {
        HintManager.Hint("背包空间不足", HintManager.JumpType.Bag);
    }

    public void Hint_LowFatigue()
    {
        HintManager.Hint("体力不足", HintManager.JumpType.Shop);
    }

    /// <summary>
    /// Makes the card the single leader: the leader is cleared on every card in CardItem.CList
    /// before this one is set. The captain-skill text gets both values when both are non-zero,
    /// otherwise the non-zero one, with Value1 preferred. Example: Value1 0 and Value2 15 formats
    /// with 15 alone. Without a captain skill, LabelLeader keeps its previous text.
    /// </summary>
    public void SetLeader(CardItem item)
    {
        if (item.MyHerosMs.hero.LvData.SkillCaptain != null)
        {
            if (item.MyHerosMs.hero.LvData.SkillCaptain == null)
            {
                LabelLeader.text = string.Empty;
            }
            else
            {
                int Value1 = item.MyHerosMs.hero.LvData.SkillCaptain.Value1;
                int Value2 = item.MyHerosMs.hero.LvData.SkillCaptain.Value2;
                int Value = Value1 != 0 ? Value1 : Value2;
                if (Value1 != 0 && Value2 != 0)
                {
                    LabelLeader.text = string.Format(UITool.GetSkillCaptainDesc(item.MyHerosMs.hero.Name), Value1, Value2);
                }
                else
                {
                    LabelLeader.text = string.Format(UITool.GetSkillCaptainDesc(item.MyHerosMs.hero.Name), Value);
                }
            }
        }

        foreach (CardItem carditem in CardItem.CList)
        {
            carditem.Leader_Cancel();
        }
        item.Leader_Set();
        LeadAni_Close();
        UIDataManager.Instance.BattleConfigChange = true;
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.GUILDSKILL_Step2)
        {
            NewGuildManager.Instance.removeGuild(gameObject, true);
        }
    }

    /// <summary>
    /// Selects the first card in the shared list, if there is one.
    /// </summary>
    public void SelectOne()
    {
        if (CardItem.CList.Count != 0)
        {
            SelectCard(CardItem.CList[0]);
        }
    }

    /// <summary>
    /// Repaints every seat base from scratch: seats 1–6 start as free, each occupied seat is
    /// painted as aid (type -1) or normal and removed from the free list, and the remaining seats
    /// get the free sprite. Cards with seat 0 are ignored.
    /// </summary>
    public void SetSeatsEffect()
    {
        List<int> seats = new List<int>
        {
            1,
            2,
            3,
            4,
            5,
            6
        };
        foreach (CardItem carditem in CardItem.CList)
        {
            if (carditem.MyHeroSeat != 0)
            {
                seats.Remove(carditem.MyHeroSeat);
                if (carditem.MyHerosMs.hero.Type == -1)
                {
                    AttackModeSeatList[carditem.MyHeroSeat].spriteName = "buzhenlansedizuo";
                }
                else
                {
                    AttackModeSeatList[carditem.MyHeroSeat].spriteName = "buzhandizuo1";
                }
            }
        }
        foreach (int seat in seats)
        {
            AttackModeSeatList[seat].spriteName = "buzhenhuisedizuo";
        }
    }

    /// <summary>
    /// Leadership is read by formatting the value as a string and parsing it as an int, so it must
    /// print as a whole number. The total goes to both DataSource and the label.
    /// </summary>
    public void LeaderShipSet_Add(BattleConfig config)
    {
        int value = Convert.ToInt32(config.hero.LvData.Leadership.ToString());
        LeadShipCurrent += value;
        DataSource.LeaderValueCurrent = LeadShipCurrent;
        LabelLeadshipCurrent.text = LeadShipCurrent.ToString();
    }

    /// <summary>
    /// A null config is ignored.
    /// </summary>
    public void LeaderShipSet_Sub(BattleConfig config)
    {
        if (config != null)
        {
            int value = Convert.ToInt32(config.hero.LvData.Leadership.ToString());
            LeadShipCurrent -= value;
            DataSource.LeaderValueCurrent = LeadShipCurrent;
            LabelLeadshipCurrent.text = LeadShipCurrent.ToString();
        }
    }

    /// <summary>
    /// Applies a swap as one net change: current - source + target. Example: 10 - 3 + 5 = 12.
    /// DataSource.LeaderValueCurrent is not updated here.
    /// </summary>
    public void LeaderShipSet_Change(BattleConfig source, BattleConfig target)
    {
        int s = Convert.ToInt32(source.hero.LvData.Leadership.ToString());
        int t = Convert.ToInt32(target.hero.LvData.Leadership.ToString());
        LeadShipCurrent = LeadShipCurrent - s + t;
        LabelLeadshipCurrent.text = LeadShipCurrent.ToString();
    }

    private bool Try_SetLeader(CardItem item)
    {
        if (item.MyHerosMs.hero.Type == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sorts by stored seat, then sends seats 1–3 to Row1 and every other seat to Row2, adding in
    /// seat order so each row lays cards out in that order.
    /// </summary>
    private void SetPosition()
    {
        CardsList.Sort((a, b) => a.MyHerosMs.seat - b.MyHerosMs.seat);
        foreach (CardItem carditem in CardsList)
        {
            if (carditem.MyHeroSeat <= 3)
            {
                Row1.ReSort_BasePos(carditem.gameObject);
                carditem.gameObject.SetActive(true);
            }
            else
            {
                Row2.ReSort_BasePos(carditem.gameObject);
                carditem.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Chooses the leader after the initial load. It is skipped at guide step 6 or when no card
    /// loaded. The PlayerPrefs key uses the same team numbers as StoreLastTeam. With a saved
    /// CardId, only a matching card is made leader, and with no match none is. With no saved key,
    /// the first loaded card is used.
    /// </summary>
    private void SetDefaultLeader()
    {
        if (UIDataManager.Instance.localGuideStep == 6)
        {
            return;
        }
        if (CardsList.Count == 0)
        {
            return;
        }
        string key = "1";
        switch (GameManager.GAMEMODE)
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

        if (PlayerPrefs.HasKey("TeamLeader" + key))
        {
            string cardid = PlayerPrefs.GetString("TeamLeader" + key);
            for (int i = 0; i < CardsList.Count; i++)
            {
                if (CardsList[i].MyHerosMs.hero.CardId == cardid)
                {
                    CardItem card = CardsList[i];
                    card.SeleceThis();
                    SetLeader(card);
                    break;
                }
            }
        }
        else
        {
            CardItem card = CardsList[0];
            card.SeleceThis();
            SetLeader(card);
        }
    }

    /// <summary>
    /// Setup path for a team with no valid hero: only seat sprites, the aid hero (created with the
    /// other-is-null flag) and the fight total are prepared.
    /// </summary>
    private void Op_TeamNull()
    {
        SetSeatsEffect();
        if (Try_GetAidHero())
        {
            BattleConfig config = AidHero_Get();
            if (config != null)
            {
                AidHero_Add(config, true);
            }
        }
        CalculateAllFightValue();
        IsLoadHeros = true;
    }

    /// <summary>
    /// Recomputes the total from every card in CardItem.CList, the aid hero included, then animates
    /// the label from the previous total.
    /// </summary>
    private void CalculateAllFightValue()
    {
        lastTeamFightValue = TeamFightValue;
        TeamFightValue = 0;
        foreach (CardItem carditem in CardItem.CList)
        {
            TeamFightValue += carditem.FightValue;
        }
        setFightLabMove();
    }
    
    /// <summary>
    /// Shows the signed change and counts the label up from 0 to the new total over 0.4 s. Example:
    /// 1200 to 1500 shows "+300", 1500 to 1200 shows "-300", and no change shows "+0". The change
    /// label is cleared when the tween completes.
    /// </summary>
    void setFightLabMove()
    {
        int dis=TeamFightValue-lastTeamFightValue;
        TeamFightAddLabel.text = dis < 0 ? dis.ToString() : "+" + dis;
        LeanTween.value(gameObject, x =>
        {
            TeamFightLabel.text = ((int)x).ToString();
        }, 0, TeamFightValue, 0.4f).onComplete = setFightComplete;
    }

    void setFightComplete()
    {
        TeamFightAddLabel.text = string.Empty;
    }

    /// <summary>
    /// Spawns one card per valid hero. Slots with no hero or an aid hero (type -1) are skipped.
    /// Cards spawn at height 10000 until SetPosition places them. Only EXPERIENCE mode creates
    /// blood bars. With experience records, heroes whose record HP is below 0 are skipped and the
    /// bar fill is HP / max. Example: 300 of 1200 gives 0.25. Heroes without a record get a full
    /// bar. Leadership is added per spawned card; fight value waits for CalculateAllFightValue.
    /// </summary>
    private void CreatCardItem(IEnumerable<BattleConfig> list)
    {
        DicStoreBloodBar.Clear();
        Infoheros.Clear();
        if (GameManager.GAMEMODE == GameManager.GameMODE.EXPERIENCE)
        {
            if (DataSource.LilianCardInfoConfig.ContainsKey(0))
            {
                List<LiLianCardInfoConfig> lilian = DataSource.LilianCardInfoConfig[0];
                Infoheros = new Dictionary<string, LiLianCardInfoConfig>();
                foreach (LiLianCardInfoConfig cardinfo in lilian)
                {
                    if (!Infoheros.ContainsKey(cardinfo._id))
                    {
                        Infoheros.Add(cardinfo._id, cardinfo);
                    }
                }
                foreach (BattleConfig config in list)
                {
                    if (config.hero == null || config.hero.Type == -1)
                    {
                        continue;
                    }
                    if (Infoheros.ContainsKey(config.hero._id))
                    {
                        if (Infoheros[config.hero._id].HP < 0)
                        {
                            continue;
                        }
                    }
                    GameObject obj = Breed.Instance().Get("CardItem").Spawn(new Vector3(0f, 10000f, 0f), Quaternion.Euler(Vector3.zero), null, false);
                    LeaderShipSet_Add(config);
                    GameObject bloodbar = CreatBloodBar(config.hero._id, obj);
                    if (Infoheros.ContainsKey(config.hero._id))
                    {
                        double current = Infoheros[config.hero._id].HP;
                        double max = config.hero.GetHpData();
                        double value = current / max;
                        bloodbar.GetComponent<UISlider>().value = (float)value;
                    }
                    else
                    {
                        bloodbar.GetComponent<UISlider>().value = 1f;
                    }
                    CardItem carditem = obj.GetComponent<CardItem>();
                    carditem.Setup_Load(config, this);
                }
            }
            else
            {
                foreach (BattleConfig config in list)
                {
                    if (config.hero == null || config.hero.Type == -1)
                    {
                        continue;
                    }
                    GameObject obj = Breed.Instance().Get("CardItem").Spawn(new Vector3(0f, 10000f, 0f), Quaternion.Euler(Vector3.zero), null, false);
                    LeaderShipSet_Add(config);
                    GameObject bloodbar = CreatBloodBar(config.hero._id, obj);
                    bloodbar.GetComponent<UISlider>().value = 1f;
                    CardItem carditem = obj.GetComponent<CardItem>();
                    carditem.Setup_Load(config, this);
                }
            }
        }
        else
        {
            foreach (BattleConfig config in list)
            {
                if (config.hero == null || config.hero.Type == -1)
                {
                    continue;
                }
                GameObject obj = Breed.Instance().Get("CardItem").Spawn(new Vector3(0f, 10000f, 0f), Quaternion.Euler(Vector3.zero), null, false);
                LeaderShipSet_Add(config);
                CardItem carditem = obj.GetComponent<CardItem>();
                carditem.Setup_Load(config, this);
                
            }
        }
        TrySetLianxue();
    }

    private void SetAidLabel(BattleConfig info)
    {
        string heroname = info.hero.Name + "的统帅计";
        int grade = info.hero.LvData.SkillCaptain != null ? info.hero.LvData.SkillCaptain.Quality : 0;

        if (info.hero.LvData.SkillCaptain == null)
        {
            LabelAid.text = string.Empty;
        }
        else
        {
            int Value1 = info.hero.LvData.SkillCaptain.Value1;
            int Value2 = info.hero.LvData.SkillCaptain.Value2;
            int Value = Value1 != 0 ? Value1 : Value2;
            LabelAid.text =string.Format(UITool.GetSkillCaptainDesc(info.hero.Name), Value, Value2);
            
        }
    }

    private void ClearAidLabel()
    {
        LabelAid.text = string.Empty;
    }
    
    private void CheckLeader(CardItem card)
    {
        int type = card.MyHerosMs.hero.Type;
        if (type == 1 || type == -1)
        {
            LeadAni_Close();
        }
        else
        {
            LeadAni_Open();
        }
    }

    private bool CheckPlayerTeamHasPerson(List<BattleConfig> list)
    {
        for (int index = 0; index < list.Count; index++)
        {
            if (list[index].hero != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Takes a bar from the "UiBloodBar" pool, makes it follow the card and starts it full. It is
    /// stored under the id, replacing any bar already stored for that id.
    /// </summary>
    private GameObject CreatBloodBar(string index, GameObject target)
    {
        GameObject blood = Breed.Instance().Get("UiBloodBar").Spawn(new Vector3(0f, 10000f, 0f), Quaternion.Euler(Vector3.zero), null, false);
        BloodBarExp bloodExp = blood.GetComponent<BloodBarExp>();
        bloodExp.Follow(target);
        bloodExp.UiSlider.value = 1f;
        if (DicStoreBloodBar.ContainsKey(index))
        {
            DicStoreBloodBar[index] = blood;
        }
        else
        {
            DicStoreBloodBar.Add(index, blood);
        }
        return blood;
    }

    public void RemoveBloodBar(string id)
    {
        if (DicStoreBloodBar.ContainsKey(id))
        {
            Breed.Instance().Get("UiBloodBar").Unspawn(DicStoreBloodBar[id]);
            DicStoreBloodBar.Remove(id);
        }
    }

    /// <summary>
    /// Returns every pooled blood bar; DicStoreBloodBar is left as it is here and is cleared by
    /// CreatCardItem.
    /// </summary>
    private void ClearBloodBarExp()
    {
        if (_cardPoolBlood != null)
        {
            _cardPoolBlood.UnspawnAll();
        }
    }

    /// <summary>
    /// Cleans the loaded team in place and counts ResCount. In normal modes it blanks empty slots,
    /// aid entries and repeated hero _ids. In EXPERIENCE mode it dedupes by CardId instead and also
    /// blanks heroes whose experience record has HP of 0 or less; heroes without a record are kept.
    /// Example: slots A, A, aid leave only the first A and add 1 to ResCount.
    /// </summary>
    private List<BattleConfig> DataCorrection_PlayerCurrentTeam(List<BattleConfig> list)
    {
        List<string> heroIdList =new List<string>();
        //过滤掉相同id的英雄
        if (GameManager.GAMEMODE != GameManager.GameMODE.EXPERIENCE)
        {
            
            foreach (BattleConfig config in list)
            {
                if (config.hero == null || config.hero.Type == -1 || heroIdList.Contains(config.hero._id))
                {
                    config.hero = null;
                    config.seat = 0;
                    config.subHero = null;
                    continue;
                }
                else
                {
                    heroIdList.Add(config.hero._id);
                    ResCount++;
                }
            }
        }
        else
        {
            List<LiLianCardInfoConfig> list1 = new List<LiLianCardInfoConfig>();
            if (DataSource.LilianCardInfoConfig.ContainsKey(0))
            {
                list1 = DataSource.LilianCardInfoConfig[0];
            }
            // ToDictionary throws if two records share an _id.
            Dictionary<string, LiLianCardInfoConfig> dictionary = list1.ToDictionary(info => info._id);
            foreach (BattleConfig config in list)
            {
                if (config.hero == null || config.hero.Type == -1 || heroIdList.Contains(config.hero.CardId))
                {
                    config.hero = null;
                    config.seat = 0;
                    config.subHero = null;
                    continue;
                }
                else if (dictionary.ContainsKey(config.hero._id))
                {
                    if (dictionary[config.hero._id].HP > 0)
                    {
                        heroIdList.Add(config.hero.CardId);
                        ResCount++;
                    }
                    else
                    {
                        config.hero = null;
                        config.seat = 0;
                        config.subHero = null;
                    }
                    continue;
                }
                else
                {
                    heroIdList.Add(config.hero.CardId);
                    ResCount++;
                    continue;
                }
            }
        }
        return list;
    }

    private List<BattleConfig> GetStoreTeam(int teamNum)
    {
        return UIDataManager.Instance.GetBattleConfig(teamNum);
    }

    /// <summary>
    /// Turns on every card in both rows.
    /// </summary>
    private void Active()
    {
        foreach (GameObject ob in Row1.List)
        {
            ob.GetComponent<CardItem>().gameObject.SetActive(true);
        }
        foreach (GameObject ob in Row2.List)
        {
            ob.GetComponent<CardItem>().gameObject.SetActive(true);
        }
    }

    private void TeamFightSet_Add(CardItem config)
    {
        lastTeamFightValue = TeamFightValue;
        TeamFightValue += config.FightValue;
        setFightLabMove();
    }
    
    /// <summary>
    /// The label is set to the final value right away; the tween started just before also writes
    /// it.
    /// </summary>
    private void TeamFightSet_Sub(CardItem config)
    {
        lastTeamFightValue = TeamFightValue;
        TeamFightValue -= config.FightValue;
        setFightLabMove();
        TeamFightLabel.text = TeamFightValue.ToString();
    }
    
    /// <summary>
    /// true plays the plot warning; false hides it.
    /// </summary>
    private void WarningTips(bool b = false)
    {
        if (b)
        {
            EmbatPlotWarning.Go_Type();
        }
        else
        {
            EmbatPlotWarning.Go_Disappear();
        }
    }

    /// <summary>
    /// Picks a new leader after the old one is removed: the first non-aid card in Row1, else in
    /// Row2. With none left, the leader text is cleared.
    /// </summary>
    private void ReSetLeader()
    {
        foreach (GameObject ob in Row1.List)
        {
            CardItem item = ob.GetComponent<CardItem>();
            if (item.MyHerosMs.hero.Type == -1)
            {
                continue;
            }
            SetLeader(item);
            return;
        }
        foreach (GameObject ob in Row2.List)
        {
            CardItem item = ob.GetComponent<CardItem>();
            if (item.MyHerosMs.hero.Type == -1)
            {
                continue;
            }
            SetLeader(item);
            return;
        }
        LabelLeader.text = string.Empty;
    }

    /// <summary>
    /// Registers the card pool under "CardItem" and preloads six instances under Bag; later spawns
    /// use the name, not this field.
    /// </summary>
    private void CreatPool()
    {
        Breed.Instance().Create("CardItem", PreCardItem);
        _cardPool = Breed.Instance().Get("CardItem");
        _cardPool.Preload(6, Bag.gameObject, new Vector3(1f, 1f, 1f));
    }

    /// <summary>
    /// Same as CreatPool for blood bars, preloaded under Camera3D, so Camera3D must be set first.
    /// </summary>
    private void CreatPoolBloodBar()
    {
        Breed.Instance().Create("UiBloodBar", PreBloodBar);
        _cardPoolBlood = Breed.Instance().Get("UiBloodBar");
        _cardPoolBlood.Preload(6, Camera3D, new Vector3(1f, 1f, 1f));
    }

    private bool Try_CreatPool()
    {
        if (_cardPool != null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Places the aid card in the first row that does not hold exactly 3 cards; when both hold 3,
    /// it joins no row.
    /// </summary>
    private void SetAidHeroPos(GameObject ob)
    {
        if (Row1.List.Count != 3)
        {
            Row1.ReSort_Add(ob);
        }
        else if (Row2.List.Count != 3)
        {
            Row2.ReSort_Add(ob);
        }
    }

    /// <summary>
    /// Resets the leadership display: the cap comes from the player's role and the current value is
    /// 0.
    /// </summary>
    private void SetRoleLeaderShip()
    {
        SetLeadShipTotal();
        SetLeadShipCurrent();
    }

    private void SetLeadShipTotal()
    {
        LeadShipTotal = UIDataManager.Instance.role.RoleInfo.Leadership;
        LabelLeadshipTotal.text = LeadShipTotal.ToString();
    }

    private void SetLeadShipCurrent()
    {
        LeadShipCurrent = 0;
        DataSource.LeaderValueCurrent = 0;
        LabelLeadshipCurrent.text = "0";
    }

    /// <summary>
    /// Resets the screen before a load: shared drop list, collected cards, labels, row triggers,
    /// leadership counters, load counters, blood bars, rows, seat sprites, and every card in
    /// CardItem.CList. The list is walked backwards so cards removing themselves from it during
    /// Rest are not skipped. A previously loaded aid hero object is destroyed only when it is still
    /// registered in LoadHeros.
    /// </summary>
    private void Clear_AllData()
    {
        DataSource.DropFightCards.Clear();
        CardsList.Clear();
        ClearAidLabel();
        LabelLeader.text = string.Empty;
        Trigger_Row1.GetComponent<BoxCollider>().enabled = true;
        Trigger_Row2.GetComponent<BoxCollider>().enabled = true;
        LeadShipCurrent = 0;
        DataSource.LeaderValueCurrent = 0;
        LeadShipTotal = 0;
        ResCount = 0;
        LordResCount = 0;
        LeaderTip.SetActive(false);
        ClearBloodBarExp();
        Row1.Clear();
        Row2.Clear();
        Clear_AttackMode();
        for (int i = CardItem.CList.Count - 1; i >= 0; i--)
        {
            CardItem.CList[i].Rest();
        }
        if (AidHeroGameObject == null || AidBattleConfig == null ||
            !LoadHeros.ContainsKey(AidBattleConfig.hero._id))
        {
            return;
        }
        LoadHeros.Remove(AidBattleConfig.hero._id);
        Destroy(AidHeroGameObject);
    }

    /// <summary>
    /// Creates the aid card and shows its captain skill text; it does not add leadership or fight
    /// value directly.
    /// </summary>
    private void AidHero_Add(BattleConfig config, bool otherisnull = false)
    {
        CreatSingleCard(config, otherisnull);
        SetAidLabel(config);
    }

    /// <summary>
    /// Sets every seat base, index 0 included, to the free sprite.
    /// </summary>
    private void Clear_AttackMode()
    {
        foreach (UISprite sprite in AttackModeSeatList)
        {
            sprite.spriteName = "buzhenhuisedizuo";
        }
    }
    
    /// <summary>
    /// Sets the layer on the object only, not its children.
    /// </summary>
    private void SetSingleLayer(GameObject target, int i)
    {
        target.layer = i;
    }

    // Puts the cards spawned for the team on the embattle UI's own layer.
    private void SetLayer()
    {
        foreach (CardItem carditem in CardsList)
        {
            SetSingleLayer(carditem.gameObject, gameObject.layer);
        }
    }

    /// <summary>
    /// Runs 0.5 s after the load completes (see CheckResoure).
    /// </summary>
    private void CollectRes()
    {
        GC.Collect();
    }
    
    /// <summary>
    /// Spawns a card at height 100, marks it as aid and loads it with the aid config; the card then
    /// reports through CheckAidHerosRes or CheckAidHerosResOhterIsNull.
    /// </summary>
    private void CreatSingleCard(BattleConfig config, bool ohterisnull = false)
    {
        GameObject obj = Breed.Instance().Get("CardItem").Spawn(new Vector3(0f, 100f, 0f), Quaternion.Euler(Vector3.zero), null, false);
        CardItem carditem = obj.GetComponent<CardItem>();
        carditem.SetAid();
        carditem.IsAidHeros = true;
        carditem.Setup_AidHero(config, this, ohterisnull);
    }

    /// <summary>
    /// An aid hero is allowed only when an aid role is chosen, the mode is not EXPERIENCE, and no
    /// aid card exists yet. LIMIT and INFINITI always allow it. PVP, BOSS and FIELD refuse it, as
    /// do sections below 8 of chapter 1. Example: chapter 1 section 5 returns false and chapter 1
    /// section 8 returns true.
    /// </summary>
    private bool Try_GetAidHero()
    {
        Role aidRole = UIDataManager.Instance.AidRole;
        if (aidRole == null)
        {
            return false;
        }
        if (GameManager.GAMEMODE == GameManager.GameMODE.EXPERIENCE)
        {
            return false;
        }
        foreach (CardItem carditem in CardItem.CList)
        {
            if (carditem.IsAidHeros)
            {
                return false;
            }
        }
        if (GameManager.GAMEMODE == GameManager.GameMODE.LIMIT ||
            GameManager.GAMEMODE == GameManager.GameMODE.INFINITI)
        {
            return true;
        }
        int chapterSelect = UIDataManager.Instance.chapterSelected;
        int sectionSelect = UIDataManager.Instance.sectionSelected;
        bool isBossMode = GameManager.GAMEMODE == GameManager.GameMODE.BOSS;
        bool isPVP = GameManager.GAMEMODE == GameManager.GameMODE.PVP;
        bool isField = GameManager.GAMEMODE == GameManager.GameMODE.FIELD;
        bool is1ChapNoAid = chapterSelect == 1 && sectionSelect < 8;
        if (isPVP || is1ChapNoAid || isBossMode || isField)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds the aid hero from the aid role's head card at the role's talent level. Relation 0
    /// records 5 friendship points and the aid flag; any other relation records 10 and the friend
    /// flag. Its type is set to -1, which the rest of this class treats as "aid, not
    /// leader-eligible".
    /// </summary>
    private BattleConfig AidHero_Get()
    {
        Role aidRole = UIDataManager.Instance.AidRole;
        if (aidRole != null)
        {
            if (aidRole.relation == 0)
            {
                DataSource.AddFriendShip = 5;
                DataSource.HasAidHero = true;
            }
            else
            {
                DataSource.AddFriendShip = 10;
                DataSource.HasFriendHero = true;
            }
            DataSource.AidHeroRoleId = aidRole._id;
            HeroConfig hero =
                aidRole.Bag.FirstOrDefault(o => o._id == aidRole.RoleInfo.HeadCardId).GetHeroConfigFromSimple(false, aidRole.RoleInfo.TalentLevel);
            hero.Type = -1;
            var config = new BattleConfig
            {
                hero = hero,
                subHero=new HeroConfig()
            };
            return config;
        }
        return null;
    }

    /// <summary>
    /// Builds "seat=CardId," pairs for every placed card, the aid hero included.
    /// </summary>
    private string GetDefauZhenList()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject ob in Row1.List)
        {
            CardItem ci = ob.GetComponent<CardItem>();
            string s = ci.MyHeroSeat.ToString() + "=" + ci.MyHerosMs.hero.CardId + ",";
            sb.Append(s);
        }
        foreach (GameObject ob in Row2.List)
        {
            CardItem ci = ob.GetComponent<CardItem>();
            string s = ci.MyHeroSeat.ToString() + "=" + ci.MyHerosMs.hero.CardId + ",";
            sb.Append(s);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Sets the tip panel's alpha.
    /// </summary>
    private void Value(float val)
    {
        Tip.alpha = val;
    }

    /// <summary>
    /// Keeps only heroes whose CardId is in the fixed list and moves each one to seat 1; every
    /// other hero slot is blanked and ResCount drops by one, so the load counter still matches.
    /// </summary>
    private void SureHasOneHero(List<BattleConfig> list)
    {
        List<string> defaultList = new List<string>
        {
            "40501", "30508", "20507", "10508"
        };
        foreach (BattleConfig config in list)
        {
            if (config.hero == null)
            {
                continue;
            }
            if (!defaultList.Contains(config.hero.CardId))
            {
                config.hero = null;
                config.seat = 0;
                config.subHero = null;
                ResCount--;
                continue;
            }
            config.seat = 1;
        }
    }

    /// <summary>
    /// Locks the formation by disabling dragging on every card and both row triggers; Clear_AllData
    /// turns the triggers back on.
    /// </summary>
    private void DoTeachSetLeader()
    {
        foreach (CardItem carditem in CardItem.CList)
        {
            carditem.GetComponent<MyDragDrop>().enabled = false;
        }
        Trigger_Row1.GetComponent<BoxCollider>().enabled = false;
        Trigger_Row2.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Makes the selected card leader; a null selection does nothing.
    /// </summary>
    private void OnClick_SetLeader(GameObject ob)
    {
        if (CurrentCard != null)
        {
            CardItem card= CurrentCard.GetComponent<CardItem>();
            //战友状态不可以设置
            if (card.MyHerosMs.hero.Type == -1)
                return;
            SetLeader(card);
        }
    }

    /// <summary>
    /// During the guide this runs only at BATTLE_Step8. IsDefence is saved and then restored, so a
    /// change to it made while the notification is handled synchronously is undone.
    /// </summary>
    private void OnClick_ChangTongshuai(GameObject ob)
    {
        if (DataSource.newguide && NewGuildManager.Instance.GuideAction!=NewGuildConfig.GuideAction.BATTLE_Step8) return;
        isDefenceBackUp = IsDefence;
        Facade.Instance.SendNotification("OPEN_AID_SELECT", AidSelectView.Tab.LEADERSELECT);
        NewGuildManager.Instance.removeGuild(gameObject, true);
        IsDefence = isDefenceBackUp;
    }

    private CardGridItem heroGrid;

    /// <summary>
    /// Adds a bag hero to a row. The first check counts every placed card, the aid included,
    /// against 6; Heros_IsFull then counts non-aid cards against 5. CanAddHero enforces the role's
    /// position limit, and on failure the hint names the first role level whose InPosition exceeds
    /// the current limit. Example: limit 3 and level 12 being the first with InPosition 4 gives a
    /// level-12 message for 4 heroes. If no level 1–99 qualifies, the level shown is 0.
    /// </summary>
    public void addHero(BaseItem heroGrid)
    {
        if (Row1.List.Count + Row2.List.Count >= 6)
        {
            return;
        }
        if (Heros_IsFull())
        {
            Hint_OverPerson();
            return;
        }
        // With Row1 filled and Row2 holding 0, the new hero goes to Row2; otherwise
        // the row with fewer cards is chosen, Row1 winning only while it has at most as many as
        // Row2. Example: Row1 = 2 and Row2 = 1 gives Row2, since 2 >= 1 + 1.
        if (Row1.List.Count != 0 && Row2.List.Count == 0)
        {
            CurrentRow = Row2;
        }
        else
        {
            CurrentRow = Row1.List.Count >= Row2.List.Count + 1 ? Row2 : Row1;
        }
        if (!CanAddHero())
        {
            int maxPos = UIDataManager.Instance.role.RoleInfo.MaxPosition;
            int level = 0;
            for (int i = 1; i < 100; i++)
            {
                var config = DataReader.GetRoleLevelConfig(i);
                if (config.InPosition > maxPos)
                {
                    level=i;
                    break;
                }
            }
            HintManager.Hint(level + "级才能上阵" + (maxPos + 1) + "个武将");
            return;
        }
        AddHeroFromBag(heroGrid);
        // Saves the stored team and leader right after each add.
        StoreLastTeam();
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.BATTLE_Step4)
            NewGuildManager.Instance.removeGuild(gameObject, true);
    }

    /// <summary>
    /// Removes the card whose system id matches the bag item's hero _id. The card detaches itself,
    /// any drag state is dropped, and the shared removal runs. Seat sprites and the other flag are
    /// refreshed, and row layout and the panel are redone 0.1 s and again 0.2 s later.
    /// </summary>
    public void RemoveHero(BaseItem heroGird)
    {
        HeroConfig heroconfig = (HeroConfig)heroGird.itemVO;
        CardItem cardItem = CardItem.CList.Find(a => a.MySystemId == heroconfig._id);
        cardItem.RemoveSelf();
        Draging = false;
        DragObj = null;
        RemoveCradItem(cardItem.gameObject);
        SetSeatsEffect();
        TrySetLianxue();
        StartCoroutine(Wait(0.1f, () =>
        {
            Row1.SetPosition(false);
            Row2.SetPosition(false);
            GetComponent<UIPanel>().Refresh();
            StartCoroutine(Wait(0.1f, () =>
            {
                Row1.SetPosition(false);
                Row2.SetPosition(false);
                GetComponent<UIPanel>().Refresh();
            }));
        }));
    }

    /// <summary>
    /// Commit button. In the guide it is accepted only at three named steps, and it is ignored
    /// during the 0.6 s NeedWait window. If CommitZhenToServer reports a defence or fief save, a
    /// non-empty formation closes the screen. Otherwise it starts a battle: it waits for load and
    /// aid completion, rejects an empty team, and uses HasCommit to stop a second click. When the
    /// stored PVP team is empty in PVP, this formation is also sent as the default with leader seat
    /// 1. A mode without a case throws.
    /// </summary>
    private void OnClick_Commit(GameObject ob)
    {
        if (DataSource.newguide && NewGuildManager.Instance.GuideAction != NewGuildConfig.GuideAction.BATTLE_Step11 && NewGuildManager.Instance.GuideAction != NewGuildConfig.GuideAction.Fighting4 && NewGuildManager.Instance.GuideAction != NewGuildConfig.GuideAction.EQUIMENT_STEP9) return;
        NewGuildManager.Instance.removeGuild(gameObject, true);
        if (NeedWait)
        {
            return;
        }
        if (CommitZhenToServer())
        {
            if (!TryStoreTeam())
            {
                UITool.ShowFloatMsg("至少上阵一名武将", 2f);
                return;
            }

            Facade.Instance.SendNotification("CLOSE_EMBATTLE");
        }
        else
        {
            if (!IsLoadHeros)
            {
                return;
            }
            if (DataSource.HasAidHero && !AidHeroHasLoad)
            {
                return;
            }
            if (Heros_IsNull())
            {
                Hint_NoneHeros();
                return;
            }
            if (HasCommit)
            {
                return;
            }
            HasCommit = true;
            // Must run before MakeNewDate so the stored team and leader match what is sent.
            StoreLastTeam();
            IsDefence = false;
            List<BattleConfig> pvpconfig = GetStoreTeam(2);
            string zhen = MakeNewDate();
            if (!CheckPlayerTeamHasPerson(pvpconfig) && GameManager.GAMEMODE == GameManager.GameMODE.PVP)
            {
                Cmds1.SetDefaultZhen(zhen, 1, delegate(bool callback) { }, delegate(string error) { Debug.LogError("没有存好默认阵型"); });
            }
            switch (GameManager.GAMEMODE)
            {
                case GameManager.GameMODE.NORMAL:
                    Mode_Normal();
                    break;
                case GameManager.GameMODE.PVP:
                    Mode_Pvp();
                    break;
                case GameManager.GameMODE.INFINITI:
                    Mode_Infiniti();
                    break;
                case GameManager.GameMODE.LIMIT:
                    Mode_Limit();
                    break;
                case GameManager.GameMODE.EXPERIENCE:
                    Mode_Experience();
                    break;
                case GameManager.GameMODE.BOSS:
                    Mode_Boss();
                    break;
                case GameManager.GameMODE.SHOWGAME:
                    Mode_ShowGame();
                    break;
                case GameManager.GameMODE.FIELD:
                    Mode_Field();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// Returns whether this commit is a formation save (defence editing, or FIELD with isChangeZhen
    /// set) rather than a battle, computed before anything is sent. Only when BattleConfigChange is
    /// set does it save locally and, with placed cards, send the formation: PVP sends the seat
    /// string and leader seat; FIELD drops the trailing comma and appends "&amp;" and the leader
    /// seat. Example: "1=a,4=b," with leader seat 1 becomes "1=a,4=b&amp;1". The server callbacks
    /// hide the screen or show the error hint.
    /// </summary>
    public bool CommitZhenToServer()
    {
        bool b = IsDefence || (GameManager.GAMEMODE == GameManager.GameMODE.FIELD && FengFieldData.Instance.isChangeZhen == 1);
        if (UIDataManager.Instance.BattleConfigChange)
        {
            UIDataManager.Instance.SaveBattleConfig();
            if (!TryStoreTeam())
            {
                return b;
            }
            if (GameManager.GAMEMODE == GameManager.GameMODE.PVP)
            {
                StoreLastTeam();
                string zhen = MakeNewDate();
                int leaderSeat = GetLeaderSeat();
                Cmds1.SetDefaultZhen(zhen, leaderSeat, delegate(bool callback)
                {
                    gameObject.SetActive(false);
                    HasCommit = false;
                    IsDefence = false;
                }, delegate(string error)
                {
                    HasCommit = false;
                    Hint_ServerError();
                });
                return b;
            }
            if (GameManager.GAMEMODE == GameManager.GameMODE.FIELD && FengFieldData.Instance.isChangeZhen == 1)
            {
                StoreLastTeam();
                string zhen2 = MakeNewDate();
                zhen2 = zhen2.Substring(0, zhen2.Count() - 1);
                string seats = GetLeaderSeat().ToString();
                Cmds1.HandleSetFiefZhen(zhen2 + "&" + seats, delegate(FiefWaveConfig callback)
                {
                    FengFieldData.Instance.setFiefWaveConfig(callback);
                    gameObject.SetActive(false);
                    HasCommit = false;
                }, delegate(string error)
                {
                    HasCommit = false;
                    Hint_ServerError();
                });
            }
        }
        return b;
    }

    /// <summary>
    /// True when at least one card sits in either row, the aid card included.
    /// </summary>
    public bool TryStoreTeam()
    {
        int hoshero = Row1.List.Count + Row2.List.Count;
        if (hoshero == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Rebuilds DataSource.CurrentPlyaerTeam from both rows in row order, aid included, and returns
    /// "seat=systemId," pairs for non-aid cards only. Example: seat 2 with id X and seat 5 with id
    /// Y give "2=X,5=Y,".
    /// </summary>
    private string MakeNewDate()
    {
        DataSource.CurrentPlyaerTeam.Clear();
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < Row1.List.Count; i++)
        {
            CardItem ci = Row1.List[i].GetComponent<CardItem>();
            DataSource.CurrentPlyaerTeam.Add(ci.MyHerosMs);
            if (ci.MyHerosMs.hero.Type == -1)
            {
                continue;
            }
            string s = ci.MyHeroSeat.ToString() + "=" + ci.MySystemId + ",";
            sb.Append(s);
        }
        for (int i = 0; i < Row2.List.Count; i++)
        {
            CardItem ci = Row2.List[i].GetComponent<CardItem>();
            DataSource.CurrentPlyaerTeam.Add(ci.MyHerosMs);
            if (ci.MyHerosMs.hero.Type == -1)
            {
                continue;
            }
            string s = ci.MyHeroSeat.ToString() + "=" + ci.MySystemId + ",";
            sb.Append(s);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Seat of the first card of type 1 in CardItem.CList; with no leader it falls back to seat 1.
    /// </summary>
    private int GetLeaderSeat()
    {
        foreach (CardItem carditem in CardItem.CList)
        {
            if (carditem.MyHerosMs.hero.Type == 1)
            {
                return carditem.MyHerosMs.seat;
            }
        }
        return 1;
    }

    /// <summary>
    /// Without an enemy formation, the commit is released and nothing loads. Non-normal battle
    /// types load chapter minus 50. Example: chapter 53 loads chapter 3.
    /// </summary>
    private void Mode_Normal()
    {
        if (DataSource.CurrentEnemyZhen == null)
        {
            HasCommit = false;
            return;
        }
        int chapter = UIDataManager.Instance.chapterSelected;
        int section = UIDataManager.Instance.sectionSelected;
        if (UIDataManager.Instance.Battle_Type == UIDataManager.BattleType.Normal)
        {
            SceneControl.Instance.LoadFightLevel(chapter, section, null);
        }
        else
        {
            SceneControl.Instance.LoadFightLevel(chapter - 50, section, null);
        }
        
        HasCommit = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Int Random.Range excludes its upper bound, so the map is 1–17. The load, HasCommit reset and
    /// hide happen only when the current team list has an entry.
    /// </summary>
    private void Mode_Pvp()
    {
        SceneControl.Instance.heroList = GetResMs_Pvp();
        int mapid = UnityEngine.Random.Range(1, 18);
        if (DataSource.CurrentPlyaerTeam.Count > 0)
        {
            DataSource.JjcCurrentEnemyZhen = Global.ChallengeRoleZhenConfig;
            SceneControl.Instance.LoadFightLevel(mapid, 1, null);
            HasCommit = false;
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Picks the enemy fief formation by type (0 uses the enemy role fief, otherwise the county
    /// fief) and loads a random map 1–17 when the team is non-empty. The national view is closed in
    /// every case.
    /// </summary>
    private void Mode_Field()
    {
        SceneControl.Instance.heroList = GetResMs_Field();
        int mapid = UnityEngine.Random.Range(1, 18);
        if (DataSource.CurrentPlyaerTeam.Count > 0)
        {
            DataSource.MyFieldEnemys = (FengFieldData.Instance.type == 0)
                ? FieldGetHeros(
                    FengFieldData.Instance.enemyFiefConfig.RoleFief.DefaultZhen.Heros,
                    FengFieldData.Instance.enemyFiefConfig.role)
                : FieldGetHeros(
                    FengFieldData.Instance.enemycountyFiefInfo.DefaultZhen.Heros,
                    FengFieldData.Instance.enemycountyFiefInfo.role);
            SceneControl.Instance.LoadFightLevel(mapid, 1, null);
            HasCommit = false;
            gameObject.SetActive(false);
        }
        Facade.Instance.SendNotification("CLOSE_NATIONAL_VIEW");
       
    }
   /// <summary>
   /// 敌方信息
   /// </summary>
    private Dictionary<int, HeroSimpleConfig> FieldGetHeros(Dictionary<int, string> dictionary, Role enemyRole)
    {
        Dictionary<int, HeroSimpleConfig> dictionary2 = new Dictionary<int, HeroSimpleConfig>();
        for (int i = 1; i < 7; i++)
        {
            if (dictionary.ContainsKey(i))
            {
                dictionary2.Add(i, enemyRole.Bag.Find(x =>
                        {
                            return x._id == dictionary[i];
                        }));
            }
        }
        return dictionary2;
    }

    /// <summary>
    /// Derives the stage from the first tower config: Stage / 5 + 1 with integer division, minus 5
    /// when above 5. Example: Stage 12 gives 3 and Stage 27 gives 6, then 1. Nothing loads if the
    /// tower list is missing or empty or the current team is empty.
    /// </summary>
    private void Mode_Infiniti()
    {
        SceneControl.Instance.heroList = GetResMs_inifi();
        if (DataSource.CurrentPlyaerTeam.Count > 0 && DataSource.PaTaZhenConfigs != null && DataSource.PaTaZhenConfigs.Count != 0)
        {
            int stage = DataSource.PaTaZhenConfigs[0].Stage/5+ 1;
            if (stage > 5)
            {
                stage = stage - 5;
            }
            SceneControl.Instance.LoadFightLevel(19, stage, null);
            HasCommit = false;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Loads level 20 at the enemy formation's stage.
    /// </summary>
    private void Mode_Limit()
    {
        SceneControl.Instance.heroList = GetResMs_Limit();
        SceneControl.Instance.LoadFightLevel(20, DataSource.CurrentEnemyZhen.Stage, null);
        HasCommit = false;
        gameObject.SetActive(false);
    }

    //BOSS
    private void Mode_Boss()
    {
        SceneControl.Instance.heroList = GetResMs_Boss();
        SceneControl.Instance.battleType = SceneControl.BattleType.Boss;
        SceneControl.Instance.LoadFightLevel(19, 5, null);
    }

    /// <summary>
    /// Tints the flag with the inspector Color and hides the moving light; used when the selected
    /// card can still be made leader.
    /// </summary>
    private void LeadAni_Open()
    {
        Flag.color = Color;
        FlagFrame.color = Color;
        MovingLight.SetActive(false);
    }

    /// <summary>
    /// Enlarges the set-leader trigger to 1.3 and sets both flag sprites to the fixed colour with
    /// the moving light shown; used when the selected card is the leader or the aid hero.
    /// </summary>
    private void LeadAni_Close()
    {
        Trigger_SetLeader.transform.localScale = new Vector3(1.3f, 1.3f, 1);
        Flag.color = new Color(255f, 255f, 255f, 1f);
        FlagFrame.color = new Color(255f, 255f, 255f, 1f);
        MovingLight.SetActive(true);
    }

    /// <summary>
    /// Loads level 21, stage 1.
    /// </summary>
    private void Mode_ShowGame()
    {
        SceneControl.Instance.LoadFightLevel(21, 1, null);
    }

    /// <summary>
    /// Loads level 22 first, then sends the experience fight request; the returned drop message is
    /// turned into a reward only in the success callback.
    /// </summary>
    private void Mode_Experience()
    {
        if (DataSource.CurrentEnemyZhen == null)
        {
            HasCommit = false;
            return;
        }
        SceneControl.Instance.LoadFightLevel(22, 1, null);
        int stage = DataSource.CurrentEnemyZhen.Stage;
        string npcid = DataSource.CurrentEnemyZhen.NPCid;
        Debug.Log("[dev:b]历练关：" + stage + " npcid: " + npcid);
        Cmds1.FightToLiLian(stage.ToString(), npcid, delegate(FightCallBackConfig info)
        {
            RewardForShow reward = UIDataManager.Instance.GetRewardFromString(info.DropMessage);
            DataSource.GetFightReward(reward);
        }, null);
    }

    /// <summary>
    /// Limit, boss and tower share this pattern: CardIds of the current team in row order, skipping
    /// null entries and null heroes.
    /// </summary>
    private List<string> GetResMs_Limit()
    {
        List<string> list = new List<string>();
        foreach (BattleConfig config in DataSource.CurrentPlyaerTeam)
        {
            if (config == null)
            {
                continue;
            }
            if (config.hero == null)
            {
                continue;
            }
            string cardId = config.hero.CardId;
            list.Add(cardId);
        }
        return list;
    }

    private List<string> GetResMs_Boss()
    {
        List<string> list = new List<string>();
        foreach (BattleConfig config in DataSource.CurrentPlyaerTeam)
        {
            if (config == null)
            {
                continue;
            }
            if (config.hero == null)
            {
                continue;
            }
            string cardId = config.hero.CardId;
            list.Add(cardId);
        }
        return list;
    }

    private List<string> GetResMs_inifi()
    {
        List<string> list = new List<string>();
        foreach (BattleConfig config in DataSource.CurrentPlyaerTeam)
        {
            if (config == null)
            {
                continue;
            }
            if (config.hero == null)
            {
                continue;
            }
            string cardId = config.hero.CardId;
            list.Add(cardId);
        }
        return list;
    }

    /// <summary>
    /// Enemy card ids come first, then the player's CardIds; an empty enemy formation contributes
    /// nothing.
    /// </summary>
    private List<string> GetResMs_Pvp()
    {
        List<string> list = new List<string>();
        if (DataSource.JjcCurrentEnemyZhen != null)
        {
            foreach (HeroSimpleConfig randomCard in DataSource.JjcCurrentEnemyZhen.Values)
            {
                list.Add(randomCard.GetCards()._id);
            }
        }
        foreach (BattleConfig config in DataSource.CurrentPlyaerTeam)
        {
            if (config == null)
            {
                continue;
            }
            if (config.hero == null)
            {
                continue;
            }
            string cardId = config.hero.CardId;
            list.Add(cardId);
        }
        return list;
    }

    /// <summary>
    /// Player formation ids for seats 1–6 from the player's fief, or the current team's hero ids
    /// when that formation is null. The enemy fief's seats 1–6 follow, chosen by the same type
    /// switch as Mode_Field.
    /// </summary>
    private List<string> GetResMs_Field()
    {
        List<string> list = new List<string>();
        Dictionary<int, string> dictionary = FengFieldData.Instance.myRoleFiefConfig.DefaultZhen.Heros;
        Dictionary<int, string> dictionary2 = (FengFieldData.Instance.type == 0)
                ? FengFieldData.Instance.enemyFiefConfig.RoleFief.DefaultZhen.Heros
                : FengFieldData.Instance.enemycountyFiefInfo.DefaultZhen.Heros;
        if (dictionary != null)
        {
            for (int i = 1; i < 7; i++)
            {
                if (dictionary.ContainsKey(i))
                {
                    list.Add(dictionary[i]);
                }
            }
        }
        else
        {
            list.AddRange(DataSource.CurrentPlyaerTeam.Select(x => x.hero._id));
        }
        if (dictionary2 != null)
        {
            for (int i = 1; i < 7; i++)
            {
                if (dictionary2.ContainsKey(i))
                {
                    list.Add(dictionary2[i]);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Counts non-aid cards in both rows; adding is refused once the count reaches the role's
    /// MaxPosition. Example: MaxPosition 3 with three heroes plus the aid returns false.
    /// </summary>
    private bool CanAddHero()
    {
        int maxNum = UIDataManager.Instance.role.RoleInfo.MaxPosition;
        int count = 0;
        foreach (GameObject ob in Row1.List)
        {
            CardItem ci = ob.GetComponent<CardItem>();
            if (ci.MyHerosMs.hero.Type == -1)
            {
                continue;
            }
            count++;
        }
        foreach (GameObject ob in Row2.List)
        {
            CardItem ci = ob.GetComponent<CardItem>();
            if (ci.MyHerosMs.hero.Type == -1)
            {
                continue;
            }
            count++;
        }
        if (count >= maxNum)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Turns a bag item into a placed card. Null or non-card items return before anything changes.
    /// The leadership check compares label texts: for example, a hero with 4 leadership on 10 of 13
    /// is refused because 14 &gt; 13. An accepted hero is marked as uploaded and spawned into
    /// CurrentRow. It gets a blood bar in EXPERIENCE mode, and the leadership, fight value,
    /// stored-team slot, seat sprite and selection are updated. It becomes leader when no card is
    /// leader yet. The delayed double layout refresh runs whether or not the hero was added.
    /// </summary>
    private void AddHeroFromBag(BaseItem source)
    {
       
        Heros_Open();
        if (source == null)
        {
            return;
        }
        if (source.itemVO == null)
        {
            return;
        }
        CardGridItem cardGridItem = source as CardGridItem;
        if (cardGridItem == null)
        {
            return;
        }
        BattleConfig config = new BattleConfig
        {
            hero = cardGridItem.vo,
            subHero=new HeroConfig()
        };
        if (TryAddHero(config))
        {
            HeroConfig hc = source.itemVO as HeroConfig;
            hc.Uploaded = 1;
            GameObject obj = AddHero(config);
            if (GameManager.GAMEMODE == GameManager.GameMODE.EXPERIENCE)
            {
                GameObject bloodbar = CreatBloodBar(config.hero._id, obj);
                if (Infoheros.ContainsKey(config.hero._id))
                {
                    double current = Infoheros[config.hero._id].HP;
                    double max = config.hero.GetHpData();
                    double value = current / max;
                    bloodbar.GetComponent<BloodBarExp>().SetValue((float)value);
                }
            }
            LeaderShipSet_Add(config);
            TeamFightSet_Add(obj.GetComponent<CardItem>());
            StoreHeroInTeam(config);
            SetSeatData(config);
            SelectCard(obj.GetComponent<CardItem>());
            
            if (TrySetDefaultLeader())
            {
                SetLeader(obj.GetComponent<CardItem>());
            }
            TrySetLianxue();
            UIDataManager.Instance.BattleConfigChange = true;
        }
        else
        {
            Hint_OverLeadership();
        }
        StartCoroutine(Wait(0.1f, () =>
        {
            Row1.SetPosition(false);
            Row2.SetPosition(false);
            GetComponent<UIPanel>().Refresh();
            StartCoroutine(Wait(0.1f, () =>
            {
                Row1.SetPosition(false);
                Row2.SetPosition(false);
                GetComponent<UIPanel>().Refresh();
            }));
        }));
    }

    /// <summary>
    /// Waits the given seconds on the coroutine, then runs the action if there is one.
    /// </summary>
    private IEnumerator Wait(float time, Action go)
    {
        yield return new WaitForSeconds(time);
        if (go != null)
        {
            go();
        }
    }

    /// <summary>
    /// Two passes: every card's flag is cleared first, then each card is checked again against the
    /// current set.
    /// </summary>
    private void TrySetLianxue()
    {
        foreach (CardItem carditem in CardItem.CList)
        {
            carditem.SetLianXie(false);
        }
        foreach (CardItem carditem in CardItem.CList)
        {
            carditem.CheckLianXie();
        }
    }

    /// <summary>
    /// True only when no card in CardItem.CList has type 1.
    /// </summary>
    private bool TrySetDefaultLeader()
    {
        foreach (CardItem carditem in CardItem.CList)
        {
            if (carditem.MyHerosMs.hero.Type == 1)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Paints the config's seat as occupied; seat 0 is skipped.
    /// </summary>
    private void SetSeatData(BattleConfig config)
    {
        int seat = config.seat;
        if (seat != 0)
        {
            AttackModeSeatList[seat].spriteName = "buzhandizuo1";
        }
    }

    /// <summary>
    /// Type 1 marks the leader.
    /// </summary>
    private bool IsLeader(BattleConfig config)
    {
        if (config.hero.Type == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses current leadership 0 as "no heroes placed"; the aid hero does not count.
    /// </summary>
    private bool Heros_IsNull()
    {
        if (LeadShipCurrent == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only at exactly five non-aid cards, the limit named in Hint_OverPerson.
    /// </summary>
    private bool Heros_IsFull()
    {
        int count = 0;
        foreach (GameObject ob in Row1.List)
        {
            BattleConfig config = ob.GetComponent<CardItem>().MyHerosMs;
            if (config.hero.Type == -1)
            {
                continue;
            }
            count++;
        }
        foreach (GameObject ob in Row2.List)
        {
            BattleConfig config = ob.GetComponent<CardItem>().MyHerosMs;
            if (config.hero.Type == -1)
            {
                continue;
            }
            count++;
        }
        if (count == 5)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Puts the config into the first slot with no hero; if every slot has a hero, the team list is
    /// left unchanged.
    /// </summary>
    private void StoreHeroInTeam(BattleConfig config)
    {
        for (int i = 0; i < SelectCurrentTeam.Count; i++)
        {
            if (SelectCurrentTeam[i].hero == null)
            {
                SelectCurrentTeam[i] = config;
                return;
            }
        }
    }

    /// <summary>
    /// Reads both sides from label texts, so LabelLeadshipCurrent and LabelLeadshipTotal must hold
    /// plain integers or Convert.ToInt32 throws.
    /// </summary>
    private bool TryAddHero(BattleConfig config)
    {
        int value = Convert.ToInt32(config.hero.LvData.Leadership.ToString());
        int num2 = Convert.ToInt32(LabelLeadshipCurrent.text);
        int num3 = Convert.ToInt32(LabelLeadshipTotal.text);
        if (value + num2 > num3)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Spawns the card and adds it to the row chosen by addHero, so CurrentRow must be set before
    /// this runs.
    /// </summary>
    private GameObject AddHero(BattleConfig config)
    {
        GameObject obj = CreatHero(config);
        CurrentRow.ReSort_BasePos(obj);
        return obj;
    }

    /// <summary>
    /// Spawns at height 100 with the "Model" child hidden, then loads the card through
    /// Setup_Selecet.
    /// </summary>
    private GameObject CreatHero(BattleConfig config)
    {
        GameObject obj = Breed.Instance().Get("CardItem").Spawn(new Vector3(0f, 100f, 0f), Quaternion.Euler(Vector3.zero), null, false);
        Transform tf = obj.transform.FindChild("Model");
        tf.gameObject.SetActive(false);
        CardItem carditem = obj.GetComponent<CardItem>();
        carditem.Setup_Selecet(config, this);
        return obj;
    }
}
