using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗技能栏: the UI seats of the player's heroes. Runs and pauses their cooldowns, shows the skill
/// tips and, in auto fight, fires each skill that is ready, one at a time.
/// </summary>
public class UiSkillManager : MonoBehaviour
{
    /// <summary>
    /// Filled by GameSetup in order, one a player hero.
    /// </summary>
    public List<UISeat> Seats = new List<UISeat>();
    public GameObject SkillTip;
    public GameObject SkillButton;
    public UIGrid Grid;

    private GameManager _gameManager;
    private List<UISeat> _queue = new List<UISeat>();

    void Awake()
    {
        if (Seats == null || Seats.Count == 0)
        {
            Seats = new List<UISeat>();
            for (int i = 0; i < 6; i++)
            {
                Transform t = transform.Find("Seat" + i);
                UISeat seat = t != null ? t.GetComponent<UISeat>() : null;
                if (seat != null)
                {
                    Seats.Add(seat);
                }
            }
        }
        GameObject go = GameObject.FindGameObjectWithTag("GameManager");
        if (go != null)
        {
            _gameManager = go.GetComponent<GameManager>();
        }
    }

    private List<HeroManager> PlayerHeros
    {
        get { return _gameManager.TeamMainManager.PlayerTeamManager.MyHeros; }
    }

    private HeroManager HeroOf(UISeat seat)
    {
        foreach (HeroManager hero in PlayerHeros)
        {
            if (hero.RoleData.UiSeat == seat)
            {
                return hero;
            }
        }
        return null;
    }

    /// <summary>
    /// Runs every living hero's cooldown; cdGo gives, by seat, the seconds already counted.
    /// </summary>
    public void StartCd(Dictionary<int, int> cdGo = null)
    {
        foreach (HeroManager hero in PlayerHeros)
        {
            if (hero.RoleData.UiSeat == null)
            {
                continue;
            }
            hero.CdContinue();
            if (cdGo != null && cdGo.ContainsKey(hero.RoleData.Seat))
            {
                hero.RoleData.UiSeat.SkillCdUpSpeedMiao(cdGo[hero.RoleData.Seat]);
            }
        }
    }

    public void StopCd()
    {
        foreach (HeroManager hero in PlayerHeros)
        {
            if (hero.RoleData.UiSeat != null)
            {
                hero.CdStop();
            }
        }
    }

    /// <summary>
    /// 技能可以使用了
    /// </summary>
    public void OpenSkillTip()
    {
        if (SkillTip != null)
        {
            SkillTip.SetActive(true);
        }
    }

    public void CloselSkillTip()
    {
        if (SkillTip != null)
        {
            SkillTip.SetActive(false);
        }
    }

    /// <summary>
    /// 引导: shows the skill button the lesson asks for
    /// </summary>
    public void OpenSkillButton()
    {
        if (SkillButton != null)
        {
            SkillButton.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the seats without a hero and lines the others up.
    /// </summary>
    public void GoGrid()
    {
        foreach (UISeat seat in Seats)
        {
            seat.gameObject.SetActive(HeroOf(seat) != null);
        }
        if (Grid != null)
        {
            Grid.Reposition();
        }
    }

    /// <summary>
    /// 自动战斗: queues every skill that is ready.
    /// </summary>
    public void AutoBtnClick()
    {
        QueueReadySkills();
    }

    public void ClearQueueSkill()
    {
        _queue.Clear();
    }

    private void QueueReadySkills()
    {
        foreach (UISeat seat in Seats)
        {
            if (seat.UiState == UISeat.State.CdReady && !_queue.Contains(seat))
            {
                _queue.Add(seat);
            }
        }
    }

    void Update()
    {
        if (_gameManager == null)
        {
            return;
        }
        if (DataSource.BAutoFight)
        {
            QueueReadySkills();
        }
        // One skill at a time: the next waits while a skill holds the fight.
        if (_queue.Count == 0 || !_gameManager.SkillCanUse || !DataSource.AnimationTimeNor ||
            _gameManager.GameOver || _gameManager.GameWin)
        {
            return;
        }
        UISeat next = _queue[0];
        _queue.RemoveAt(0);
        HeroManager hero = HeroOf(next);
        if (hero == null || next.UiState != UISeat.State.CdReady)
        {
            return;
        }
        hero.State = HeroManager.MyState.Skill;
        if (hero.State == HeroManager.MyState.Skill)
        {
            next.UiState = UISeat.State.SkillGo;
        }
    }
}
