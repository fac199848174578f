using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 队伍: one side of a fight (the player's team or one enemy wave). Its heroes sit in its six
/// seats; the team moves, pauses and ends them together and reports when none is left.
/// </summary>
public class TeamManager : MonoBehaviour
{
    public List<HeroManager> MyHeros = new List<HeroManager>();
    /// <summary>
    /// The other side's own MyHeros list, set by TeamMainManager.SetupFight.
    /// </summary>
    public List<HeroManager> CurentEnemyHeros = new List<HeroManager>();
    public TeamManager CurentEnemyTeam;

    /// <summary>
    /// Seats 1 to 6 in order: Seats[Seat - 1].
    /// </summary>
    public List<SeatManager> Seats = new List<SeatManager>();

    public GameManager GameManager;
    public TeamMainManager TeamMainManager;
    public TalentSkillManager TalentSkillManager;

    //天赋 涅槃: raised each time a hero of the team dies
    public bool NiePan;
    public Action TalentNiePanAction;
    //天赋 春树: raised when the fight starts
    public Action TalentChunShuAction;

    /// <summary>
    /// 本场技能次数
    /// </summary>
    public int SkillUseCount;
    /// <summary>
    /// 本场回复总量
    /// </summary>
    public int HpRecoverAll;

    private Vector3 _startPos;

    void Awake()
    {
        if (TalentSkillManager == null)
        {
            TalentSkillManager = GetComponent<TalentSkillManager>();
        }
        if (GameManager == null)
        {
            GameObject go = GameObject.FindGameObjectWithTag("GameManager");
            if (go != null)
            {
                GameManager = go.GetComponent<GameManager>();
            }
        }
        if (TeamMainManager == null && GameManager != null)
        {
            TeamMainManager = GameManager.TeamMainManager;
        }
        if (Seats == null || Seats.Count == 0)
        {
            Seats = new List<SeatManager>(GetComponentsInChildren<SeatManager>(true));
            Seats.Sort((a, b) => a.SeatNum - b.SeatNum);
        }
        _startPos = transform.localPosition;
    }

    public void Setup()
    {
        SkillUseCount = 0;
        HpRecoverAll = 0;
        TeamEnsureNoerror();
    }

    /// <summary>
    /// 第一排有人
    /// </summary>
    public bool HasRow1Hero
    {
        get { return HasRowHero(1); }
    }

    /// <summary>
    /// 第二排有人
    /// </summary>
    public bool HasRow2Hero
    {
        get { return HasRowHero(2); }
    }

    private bool HasRowHero(int row)
    {
        for (int i = 0; i < MyHeros.Count; i++)
        {
            if (MyHeros[i] != null && MyHeros[i].RoleData.Row == row && MyHeros[i].State != HeroManager.MyState.Die)
            {
                return true;
            }
        }
        return false;
    }

    public void TeamWalk()
    {
        for (int i = MyHeros.Count - 1; i >= 0; i--)
        {
            MyHeros[i].State = HeroManager.MyState.Walk;
        }
    }

    public void TeamIdle()
    {
        for (int i = MyHeros.Count - 1; i >= 0; i--)
        {
            MyHeros[i].State = HeroManager.MyState.Idle;
        }
    }

    public void TeamWin()
    {
        for (int i = MyHeros.Count - 1; i >= 0; i--)
        {
            MyHeros[i].State = HeroManager.MyState.Win;
        }
    }

    public void TeamOpenAnimation()
    {
        for (int i = MyHeros.Count - 1; i >= 0; i--)
        {
            MyHeros[i].TeamOpenAnimation();
        }
    }

    public void TeamStopAnimation()
    {
        for (int i = MyHeros.Count - 1; i >= 0; i--)
        {
            MyHeros[i].TeamStopAnimation();
        }
    }

    public void TeamRecoverAnimation()
    {
        for (int i = MyHeros.Count - 1; i >= 0; i--)
        {
            MyHeros[i].TeamRecoverAnimation();
        }
    }

    /// <summary>
    /// Brings the living heroes above the screen mask (the side still standing at the end).
    /// </summary>
    public void TeamReLayer()
    {
        for (int i = MyHeros.Count - 1; i >= 0; i--)
        {
            TeamMainManager.MakeHightLine(MyHeros[i].MyModel, true);
        }
    }

    /// <summary>
    /// Starts each hero's AI skill count; cdGo gives, by seat, the count a hero starts from.
    /// </summary>
    public void TeamAiGoSkillCount(Dictionary<int, int> cdGo = null)
    {
        for (int i = MyHeros.Count - 1; i >= 0; i--)
        {
            HeroManager hero = MyHeros[i];
            hero.TeamAiSkillUse();
            if (cdGo != null && cdGo.ContainsKey(hero.RoleData.Seat))
            {
                hero.HeroAiManager.SkillCdCount = cdGo[hero.RoleData.Seat];
            }
        }
    }

    /// <summary>
    /// 战斗结束: the team's blood bars go away
    /// </summary>
    public void TeamDisable()
    {
        for (int i = MyHeros.Count - 1; i >= 0; i--)
        {
            MyHeros[i].TeamBloodBarDisactivate();
        }
    }

    public void TeamClearBuff()
    {
        for (int i = MyHeros.Count - 1; i >= 0; i--)
        {
            RoleData rd = MyHeros[i].RoleData;
            Buff[] buffs = new Buff[] { rd.DebuffIce, rd.DebuffFire, rd.DebuffThunder, rd.DebuffPoint };
            for (int j = 0; j < buffs.Length; j++)
            {
                if (buffs[j] != null)
                {
                    buffs[j].EndBuff();
                }
            }
        }
    }

    public void TeamForceRemovePool()
    {
        for (int i = MyHeros.Count - 1; i >= 0; i--)
        {
            MyHeros[i].ForceRemovePool();
        }
    }

    /// <summary>
    /// 队伍回到出发位置
    /// </summary>
    public void ResetTeamPos()
    {
        transform.localPosition = _startPos;
    }

    /// <summary>
    /// 去掉残留的null
    /// </summary>
    public void TeamEnsureNoerror()
    {
        MyHeros.RemoveAll(h => h == null);
    }

    /// <summary>
    /// A hero of the team starts its skill.
    /// </summary>
    public void TeamGetSkillMs()
    {
        SkillUseCount++;
    }

    /// <summary>
    /// 回复量通知给队伍
    /// </summary>
    public void GetHpRecoverValue(int val)
    {
        HpRecoverAll += val;
    }

    /// <summary>
    /// The hero has already left MyHeros. The living get the 涅槃 talent; when none is left the
    /// other side has won.
    /// </summary>
    public void HeroDie(HeroManager hero)
    {
        bool isPlayer = TeamMainManager.PlayerTeamManager == this;
        if (!isPlayer)
        {
            TeamMainManager.TotalHerosDie++;
        }
        TeamEnsureNoerror();
        if (MyHeros.Count > 0)
        {
            if (NiePan && TalentNiePanAction != null)
            {
                TalentNiePanAction();
            }
            return;
        }
        TeamMainManager.GetTeamOverMs(isPlayer ? GameManager.Winer.Enemy : GameManager.Winer.Player);
    }
}
