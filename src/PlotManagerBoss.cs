using UnityEngine;

/// <summary>
/// Boss头像栏: the boss's icon, health bar and skill cooldown bar during a boss fight. The
/// cooldown runs alongside the boss's own AI count (HeroAiManager) and is reset when it casts.
/// </summary>
public class PlotManagerBoss : MonoBehaviour
{
    public GameObject Boss;
    public UITexture BossIcon;
    public UISlider HpBar;
    public UILabel HpLabel;
    public UISlider CdBar;

    private RoleData _boss;
    private double _hpMax = 1;
    private float _cd;
    private float _cdCount;
    private bool _cdRun;

    public void Setup(RoleData boss)
    {
        _boss = boss;
        _hpMax = Mathf.Max(1, boss.HpMax);
        if (BossIcon != null)
        {
            BossIcon.mainTexture = Resources.Load("FightHeroIcon/C" + boss.HeroId) as Texture;
        }
        _cdRun = false;
        _cdCount = 0;
        ShowCd();
    }

    public void SetHp(double hp)
    {
        HpChange((int)hp);
    }

    public void HpChange(int hp)
    {
        if (HpBar != null)
        {
            HpBar.value = Mathf.Clamp01((float)(hp / _hpMax));
        }
        if (HpLabel != null)
        {
            HpLabel.text = Mathf.Max(0, hp) + "/" + (int)_hpMax;
        }
    }

    /// <summary>
    /// Starts the cooldown bar from the boss's skill cooldown.
    /// </summary>
    public void SetBossCd(RoleData boss)
    {
        _boss = boss;
        _cd = Mathf.Max(1, boss.SkillCD_Use);
        _cdCount = 0;
        _cdRun = true;
        ShowCd();
    }

    /// <summary>
    /// 放完技能重新计时
    /// </summary>
    public void ResetCd()
    {
        _cdCount = 0;
        ShowCd();
    }

    public void StopCd()
    {
        _cdRun = false;
    }

    public void CD_Continue()
    {
        if (_boss != null && _cd > 0)
        {
            _cdRun = true;
        }
    }

    /// <summary>
    /// Moves the count on by point percent of the cooldown, as HeroAiManager.AiCdUp does.
    /// </summary>
    public void SkillCdUpSpeed(int point)
    {
        _cdCount = Mathf.Min(_cd, _cdCount + (int)(_cd * point * 0.01f));
        ShowCd();
    }

    public void SkillCdDelay(int point)
    {
        _cdCount = Mathf.Max(0, _cdCount - (int)(_cd * point * 0.01f));
        ShowCd();
    }

    void Update()
    {
        if (!_cdRun || !DataSource.AnimationTimeNor)
        {
            return;
        }
        _cdCount = Mathf.Min(_cd, _cdCount + Time.deltaTime);
        ShowCd();
    }

    void ShowCd()
    {
        if (CdBar != null)
        {
            CdBar.value = _cd > 0 ? _cdCount / _cd : 0;
        }
    }
}
