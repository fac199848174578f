using System.Collections;
using UnityEngine;

/// <summary>
/// A player hero's seat on the fight's skill bar: head icon, HP bar, skill cooldown and, for
/// heroes with a passive skill (IsBeiDongSkill 1), the awakening gauge. The cooldown counts up
/// in CdRun while animation time is normal; when full, a manual hero (Character 0) waits in
/// CdReady for a click on the seat, any other hero casts at once.
/// </summary>
public class UISeat : MonoBehaviour
{
    public enum State
    {
        CdRun,
        CdWait,
        CdReady,
        SkillGo,
        CdDie,
    }

    public UISprite Hp;
    public UISprite FrameKuang;
    public UITexture HeroIcon;
    public UISprite CdMask;
    public UISprite AngryBar;
    public GameObject ReadyEffect;
    public GameObject LowBlood;

    private HeroManager myHero;
    private State uiState = State.CdWait;
    private float cdTime;
    private bool isBeiDong;

    public State UiState
    {
        get { return uiState; }
        set
        {
            uiState = value;
            if (value == State.SkillGo || value == State.CdDie)
            {
                cdTime = 0f;
            }
            NGUITools.SetActive(ReadyEffect, value == State.CdReady);
            HeroIcon.color = value == State.CdDie ? Color.gray : Color.white;
            ShowCd();
        }
    }

    public void Setup(HeroManager hero)
    {
        myHero = hero;
        cdTime = Mathf.Min(hero.RoleData.SkillCd_Current, hero.RoleData.SkillCD_Use);
        uiState = State.CdWait;
        NGUITools.SetActive(ReadyEffect, false);
        NGUITools.SetActive(LowBlood, false);
        ShowCd();
    }

    /// <summary>
    /// A passive-skill hero shows the awakening gauge instead of a cooldown.
    /// </summary>
    public void SetupBeiDong()
    {
        isBeiDong = myHero.RoleData.IsBeiDongSkill == 1;
        NGUITools.SetActive(CdMask.gameObject, !isBeiDong);
        NGUITools.SetActive(AngryBar.gameObject, isBeiDong);
        SetAngryValue();
    }

    void Update()
    {
        if (myHero == null || isBeiDong || uiState != State.CdRun || !DataSource.AnimationTimeNor)
        {
            return;
        }
        AddCd(Time.deltaTime);
    }

    void OnClick()
    {
        if (uiState == State.CdReady)
        {
            UseSkill();
        }
    }

    private void AddCd(float seconds)
    {
        int cdMax = myHero.RoleData.SkillCD_Use;
        cdTime = Mathf.Clamp(cdTime + seconds, 0f, cdMax);
        myHero.RoleData.SkillCd_Current = (int)cdTime;
        ShowCd();
        if (uiState == State.CdRun && cdTime >= cdMax)
        {
            if (myHero.RoleData.Character == 0)
                myHero.TryCdReady();
            else if (myHero.GameManager.SkillCanUse && !myHero.RoleData.HasDebuffIce)
                UseSkill();
        }
    }

    /// <summary>
    /// The hero refuses the skill while frozen, paused or before skills are allowed; the seat then
    /// stays as it was. A refused request still stops the hero's coroutines (its walk between
    /// waves), so a full cooldown retries each frame only while skills are allowed.
    /// </summary>
    private void UseSkill()
    {
        myHero.State = HeroManager.MyState.Skill;
        if (myHero.State != HeroManager.MyState.Skill)
        {
            return;
        }
        UiState = State.SkillGo;
        myHero.RoleData.SkillCd_Current = 0;
    }

    private void ShowCd()
    {
        if (myHero == null || isBeiDong)
        {
            return;
        }
        int cdMax = myHero.RoleData.SkillCD_Use;
        CdMask.fillAmount = cdMax > 0 ? 1f - cdTime / cdMax : 0f;
    }

    /// <summary>
    /// Speeds the cooldown up by a percent of the skill's cooldown.
    /// </summary>
    public void SkillCdUpSpeed(int percent)
    {
        AddCd(myHero.RoleData.SkillCD_Use * percent * 0.01f);
    }

    public void SkillCdUpSpeedMiao(int seconds)
    {
        AddCd(seconds);
    }

    public void SkillCdDelay(int seconds)
    {
        if (uiState == State.CdReady)
        {
            uiState = State.CdRun;
            NGUITools.SetActive(ReadyEffect, false);
        }
        AddCd(-seconds);
    }

    public void SetAngryValue()
    {
        if (myHero == null)
        {
            return;
        }
        ChangeAngryBarNow(myHero.RoleData.HeroJueXingValue());
    }

    /// <summary>
    /// Called after each of the hero's hits; the gauge follows the damage counters.
    /// </summary>
    public void ChangeAngryBar(int hits)
    {
        SetAngryValue();
    }

    public void ChangeAngryBarNow(float value)
    {
        AngryBar.fillAmount = Mathf.Clamp01(value);
    }

    /// <summary>
    /// The awakening: the gauge shows full while the skill plays, then empties.
    /// </summary>
    public IEnumerator JueXingUse(RoleData roleData)
    {
        uiState = State.SkillGo;
        ChangeAngryBarNow(1f);
        yield return new WaitForSeconds(1f);
        ChangeAngryBarNow(0f);
        if (uiState == State.SkillGo)
        {
            uiState = State.CdRun;
        }
    }

    public void BloodIsLow(bool isLow)
    {
        NGUITools.SetActive(LowBlood, isLow);
    }

    public void Revive()
    {
        UiState = State.CdRun;
        if (Hp != null && myHero != null)
        {
            Hp.fillAmount = (float)myHero.RoleData.Hp / myHero.RoleData.HpMax;
        }
    }
}
