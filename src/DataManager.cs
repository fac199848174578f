/*
 * Runs one hero's combat numbers. The owning HeroManager triggers an attack through HitObj, which
 * runs the MyAttackMode delegate installed by SetAttackMode or one of the SetAttackMode_ variants.
 * Outgoing hits roll dodge, critical and class advantage in CriticalCheck and reach the target's
 * DataManager through Hurt, SkillHurt, HurtImmediate, ReflactionHurt or BuffHurt. SubHP applies
 * shields and HP loss, and SendMsToSource reports the dealt amount back to the attacker's
 * GetHurterMs. Skill logic plugs in through the Check* delegates, which are invoked with this
 * hero, this manager, its RoleData and HeroManager.SkillTargets at fixed points; Awake must run
 * before Setup, and Setup before any attack.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class DataManager : MonoBehaviour
{
    [HideInInspector] public RoleData RoleData;
    [HideInInspector] public AttackEffectCreator AttackEffectCreator;
    [HideInInspector] public HeroManager HeroManager;
    [HideInInspector] public SkillManager SkillManager;
    [HideInInspector] public TargetSelect TargetSelect;
    /// <summary>
    /// Keys are List&lt;int&gt; instances, so Dictionary matches them by reference: a new list with
    /// the same numbers finds no entry.
    /// </summary>
    public Dictionary<List<int>, Action<HeroManager, int>> SkillList = new Dictionary<List<int>, Action<HeroManager, int>>();
    public delegate void AttackMode();
    /// <summary>
    /// Holds the current attack behaviour that HitObj runs; every setter here empties it first, so
    /// only one handler is installed at a time.
    /// </summary>
    public Action MyAttackMode;
    public SkillBiSha.ProType SkillEndProType;
    public Action<HeroManager, SkillBiSha.ProType, int> SkillEndBuff;
    /// <summary>
    /// Percent chance that a plain hit plays the hurt animation, filled per class by SetValue and
    /// rolled in DoHurt.
    /// </summary>
    public int HurtRate;
    /// <summary>
    /// Result of the last skill critical roll in SkillHurt, which also picks the critical skill
    /// label.
    /// </summary>
    public bool IsBeSkillCritical;
    public int SkillEndValue;
    /// <summary>
    /// Skill hooks, each null-checked and invoked at one point of the damage flow, for example
    /// CheckDFstart before HP is lost in Hurt and CheckDF after it.
    /// </summary>
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckDFstart;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckSkillDFstart;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckDF;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckSkillDF;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckAttack;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckKillTargetNormal;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckDie;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckPartnerDie;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckEnemyDie;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckBeiDong;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckAfterHitEnemy;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckBeforePassDamage;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckKillTargetSkill;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckCritical;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckBeCritical;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckBeProfessionOver;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckWizardAttack;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckAddBuff;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckClearBuff;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckSkillEnd;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckShot;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckDodge;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckUseSkill;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> CheckMyTeamHeroUseSkill;
    /// <summary>
    /// Setup delegates that run once each from SetSpecialSkill, SetLianXie and SetLeaderSkill
    /// during SetSkill.
    /// </summary>
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> MySkillLeader;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> MySpeciaSkill;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> MyLianXieSkill;
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> MySkillBiSha;
    /// <summary>
    /// Target shape used by GetMyTarget for area attacks.
    /// </summary>
    public HitType MyHitType;

    public enum HitType
    {
        Row,
        Conlumn,
        All,
        One
    }

    /// <summary>
    /// Caches the sibling components on the same GameObject; Setup later replaces TargetSelect with
    /// the one HeroManager holds.
    /// </summary>
    private void Awake()
    {
        HeroManager = GetComponent<HeroManager>();
        RoleData = GetComponent<RoleData>();
        AttackEffectCreator = GetComponent<AttackEffectCreator>();
        SkillManager = GetComponent<SkillManager>();
        TargetSelect = GetComponent<TargetSelect>();
    }

    /// <summary>
    /// Needs RoleData already filled, because SetValue and SetAttackMode both read its Hp and
    /// Character.
    /// </summary>
    public void Setup()
    {
        SetValue();
        SetAttackMode();
        TargetSelect = HeroManager.TargetSelect;
    }

    private void SetValue()
    {
        // Low-HP mark is 30 percent of current Hp, truncated: Hp 1000 gives 300, Hp 9 gives 2.
        RoleData.HPLow = (int)(RoleData.Hp * 0.3f);
        RoleData.ProfessionOverValue = DataSource.ProfessionOverValue;
        // A Character value other than the three classes leaves HurtRate at whatever it held
        // before.
        switch (RoleData.Character)
        {
            case (int)HeroManager.HeroCharacter.Fighter:
                HurtRate = DataSource.HurtRate_Fighter;
                break;
            case (int)HeroManager.HeroCharacter.Archer:
                HurtRate = DataSource.HurtRate_Ancher;
                break;
            case (int)HeroManager.HeroCharacter.Wizard:
                HurtRate = DataSource.HurtRate_Wizard;
                break;
        }
    }

    /// <summary>
    /// Special and leader skills are set before the combo skill, each through its own delegate.
    /// </summary>
    public void SetSkill()
    {
        SetSpecialSkill();
        SetLeaderSkill();
        // Enemies in boss (raid) mode skip the combo skill setup.
        if (this.tag == "Enemy" && GameManager.GAMEMODE == GameManager.GameMODE.BOSS)
        {
            return;
        }
        SetLianXie();
    }

    public void SetAttackMode()
    {
        if (MyAttackMode != null)
        {
            // Removing a delegate from itself removes its whole invocation list, leaving
            // MyAttackMode null before the new handler is added.
            MyAttackMode -= MyAttackMode;
        }
        
        switch (RoleData.Character)
        {
            case (int)HeroManager.HeroCharacter.Fighter:
                MyAttackMode += FighterHit;
                break;
            case (int)HeroManager.HeroCharacter.Archer:
                MyAttackMode += ArcherHit0;
                break;
            case (int)HeroManager.HeroCharacter.Wizard:
                MyAttackMode += WizardHit0;
                break;
            // Any unknown class attacks like an archer.
            default:
                MyAttackMode += ArcherHit0;
                break;
        }
    }

    public void SetAttackMode_Fighterhit2(int value1 = 0)
    {
        // value1 is a percentage of the current ATK, truncated to int: ATK 400 with 150 gives 600.
        // Each call scales again, so two calls with 150 give 900.
        if (value1 != 0)
        {
            RoleData.ATK = (int)(RoleData.ATK*value1*0.01);
        }
        // Does not touch MyAttackMode; it replaces CheckBeforePassDamage, which FighterHit invokes
        // just before it passes damage to its main target.
        CheckBeforePassDamage = (manager, dataManager, arg3, arg4) =>
         {
             RoleData.Targets.Clear();
             List<HeroManager> allTargets = GetMyTarget(MyHitType);
             if (allTargets.Count <= 1)
             {
                 return;
             }
             // The main target is skipped here, because FighterHit deals its damage through
             // PassDamage afterwards. Its damage and flags are kept as FighterHit rolled them.
             HeroManager mainTarget = RoleData.Target;
             // CriticalCheck resets RoleData.IsCritical on each call and CheckProFessOver
             // overwrites IsProfessOver, so the main hit's flags are saved here and restored after
             // the loop for PassDamage to use.
             bool mainCritical = RoleData.IsCritical;
             bool mainProOver = RoleData.IsProfessOver;
             for (int i = allTargets.Count - 1; i >= 0; i--)
             {
                 if (allTargets[i] == mainTarget)
                 {
                     continue;
                 }
                 // Every splash target gets its own dodge, critical and class advantage roll.
                 double splashDamage = CriticalCheck(allTargets[i], HeroManager);
                 if (splashDamage < 1)
                 {
                     splashDamage = 1;
                 }
                 // CheckProFessOver compares against RoleData.Target, so the splash target is
                 // swapped in only for that check and the main target is put back at once.
                 RoleData.Target = allTargets[i];
                 bool splashProOver = CheckProFessOver();
                 RoleData.Target = mainTarget;
                 if (splashProOver)
                 {
                     splashDamage = ProfessionOver(splashDamage);
                 }
                 if (RoleData.IsCritical && CheckCritical != null)
                 {
                     CheckCritical(HeroManager, this, RoleData, HeroManager.SkillTargets);
                 }
                 SkillTool.DamageHp(allTargets[i], splashDamage, HeroManager);

                 RoleData.Targets.Add(allTargets[i]);
             }
             RoleData.IsCritical = mainCritical;
             RoleData.IsProfessOver = mainProOver;
         };
    }

    public void SetAttackMode_ArcherHit1(int value1 = 0, int value2 = 1)
    {
        if (MyAttackMode != null)
        {
            MyAttackMode -= MyAttackMode;
        }
        //攻击敌人对象血量最低的目标，如果存在超过1个血量最少的，按削弱后的攻击力计算
        double attack = value1 != 0 ? (int)(RoleData.BaseATK * value1*0.01) : RoleData.BaseATK;
        MyAttackMode += () =>
        {
            RoleData.Targets.Clear();
            // value2 is passed as the count to HpLowOneMore; with 1 or less only the single
            // lowest-HP enemy is taken.
            if (value2 > 1)
            {
                List<HeroManager> targets = TargetSelect.HpLowOneMore(TargetSelect.Type.enemy, value2);
                foreach (var t in targets)
                {
                    // RoleData.Target is moved to each shot target in turn, so after the loop it
                    // holds the last one.
                    RoleData.Target = t;
                    // ATK is reset on every shot, to the reduced value when the returned list
                    // holds more than one hero and to BaseATK otherwise.
                    RoleData.ATK = targets.Count > 1 ? attack : RoleData.BaseATK;
                    AttackEffectCreator.Shot(t);
                    RoleData.Targets.Add(t);
                }
            }
            else
            {
                HeroManager target = TargetSelect.HpLowOne(TargetSelect.Type.enemy);
                RoleData.Target = target;
                // Here the reduced value is chosen when AllTargets(1) holds more than one hero,
                // even though only one target is shot.
                RoleData.ATK = TargetSelect.AllTargets(1).Count > 1 ? attack : RoleData.BaseATK;
                AttackEffectCreator.Shot(target);
                RoleData.Targets.Add(target);
            }
        };
        AttackEffectCreator.ArrowLoadCount = 6;
    }
    public void SetAttackMode_ArcherHit2(int value1 = 0)
    {
        if (MyAttackMode != null)
        {
            MyAttackMode -= MyAttackMode;
        }
        if (value1 != 0)
        {
            // Scales the current ATK once when the mode is installed: ATK 300 with value1 80 gives
            // 240; repeated calls compound.
            RoleData.ATK = RoleData.ATK * value1 * 0.01f;
        }
        MyAttackMode += () =>
        {
            RoleData.Targets.Clear();
            // Shoots every hero GetMyTarget returns for the current MyHitType and records each in
            // RoleData.Targets.
            List<HeroManager> heroManagerList = GetMyTarget(MyHitType);
            foreach (HeroManager heroManager in heroManagerList)
            {
                AttackEffectCreator.Shot(heroManager);
                RoleData.Targets.Add(heroManager);
            }
        };
        AttackEffectCreator.ArrowLoadCount = 6;
    }

    public void SetAttackMode_WizardHit1(int value1 = 0)
    {
        if (MyAttackMode != null)
        {
            MyAttackMode -= MyAttackMode;
        }
        if (value1 != 0)
        {
            RoleData.ATK = RoleData.ATK * value1 * 0.01f;
        }
        MyAttackMode += () =>
        {
            RoleData.Targets.Clear();
            List<HeroManager> heroManagerList = GetMyTarget(MyHitType);
            // Null entries are dropped first, for example the null Target that the One shape can
            // return.
            foreach (HeroManager heroManager in heroManagerList.Where(x=>x!=null).ToList())
            {
                AttackEffectCreator.Shot(heroManager);
                RoleData.Targets.Add(heroManager);
            }
        };
        AttackEffectCreator.ArrowLoadCount = 6;
    }
    public void SetAttackMode_WizardHit2(int value1 = 0, int value2 = 1)
    {
        if (MyAttackMode != null)
        {
            MyAttackMode -= MyAttackMode;
        }

        //攻击敌人对象血量最低的目标，如果存在超过1个血量最少的，按削弱后的攻击力计算
        double attack = value1 != 0 ? (int)(RoleData.BaseATK * value1*0.01) : RoleData.BaseATK;
        MyAttackMode += () =>
        {
            RoleData.Targets.Clear();
            if (value2 > 1)
            {
                List<HeroManager> targets = TargetSelect.HpLowOneMore(TargetSelect.Type.enemy, value2);
                foreach (var t in targets)
                {
                    RoleData.ATK = targets.Count > 1 ? attack : RoleData.BaseATK;
                    AttackEffectCreator.Shot(t);
                    RoleData.Targets.Add(t);
                }
            }
            else
            {
                HeroManager target = TargetSelect.HpLowOne(TargetSelect.Type.enemy);
                RoleData.ATK = TargetSelect.AllTargets(1).Count  > 1 ? attack : RoleData.BaseATK;
                AttackEffectCreator.Shot(target);
                RoleData.Targets.Add(target);
            }
        };
        AttackEffectCreator.ArrowLoadCount = 6;
    }

    /// <summary>
    /// Runs whichever handler is installed and does nothing when none is; the handlers read
    /// RoleData.Target or choose their own targets.
    /// </summary>
    public void HitObj(HeroManager target)
    {
        if (MyAttackMode != null)
        {
            MyAttackMode();
        }
    }

    /// <summary>
    /// Melee flow: roll the damage, clamp it to at least 1, add class advantage, fire the critical
    /// hook, run any splash hook, then deal the main hit through the target's Hurt.
    /// </summary>
    private void FighterHit()
    {
        RoleData.PassDamage = CriticalCheck(RoleData.Target, HeroManager);
        // CriticalCheck returns 0 for a dodge or a null target, and this clamp turns that into 1.
        if (RoleData.PassDamage < 1)
        {
            RoleData.PassDamage = 1;
        }
        if (CheckProFessOver())
        {
            RoleData.PassDamage = ProfessionOver(RoleData.PassDamage);
        }
        if (RoleData.IsCritical && CheckCritical != null)
        {
            CheckCritical(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }
        if (CheckBeforePassDamage != null)
        {
            CheckBeforePassDamage(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }
        PassDamage(RoleData.Target, RoleData.PassDamage);
        AttackEffectSystem.GoHurtEffect_Fighter(RoleData.Target);
    }

    private void Fighterhit2(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Deals the stored PassDamage unchanged to every non-null hero of the current hit shape,
        // with no new rolls per target.
        List<HeroManager> heroManagerList = GetMyTarget(MyHitType).Where(x => x != null).ToList();
        foreach (HeroManager t in heroManagerList)
        {
            SkillTool.DamageHp(t, RoleData.PassDamage, HeroManager);
        }
    }

    private void ArcherHit0()
    {
        // Damage is not computed here; it depends on what AttackEffectCreator.Shot does with the
        // target.
        AttackEffectCreator.Shot(RoleData.Target);
        if (CheckShot != null)
        {
            CheckShot(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }
    }
    private void ArcherHit1()
    {
        // Retargets to the lowest-HP enemy before shooting, overwriting RoleData.Target.
        RoleData.Target = TargetSelect.GetSkillTarget(TargetSelect.SkillType.Hplow, TargetSelect.Type.enemy);
        AttackEffectCreator.Shot(RoleData.Target);
        if (CheckShot != null)
        {
            CheckShot(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }
    }

    /// <summary>
    /// Unlike the archer handlers, no CheckShot hook follows.
    /// </summary>
    private void WizardHit0()
    {
        AttackEffectCreator.Shot(RoleData.Target);
    }

    /// <summary>
    /// The shape is read from the MyHitType field; every caller in this class passes that same
    /// field.
    /// </summary>
    public List<HeroManager> GetMyTarget(HitType type)
    {
        List<HeroManager> tNextHeros = new List<HeroManager>();
        List<HeroManager> tTeamNext = RoleData.Team.CurentEnemyTeam.MyHeros;
        switch (MyHitType)
        {
            case HitType.All:
                // TakeWhile keeps indices 0 through TargetNum, so TargetNum 2 takes the first
                // three heroes of the current enemy team.
                tNextHeros.AddRange(tTeamNext.TakeWhile((t, i) => i <= RoleData.TargetNum));
                return tNextHeros;
            case HitType.Conlumn:
                // A column is the target's seat plus the seats three before and after it, so this
                // needs RoleData.Target to be non-null.
                tNextHeros.AddRange(tTeamNext.TakeWhile((t, i) => i <= RoleData.TargetNum).Where(t => t.RoleData.Seat == RoleData.Target.RoleData.Seat + 3 || t.RoleData.Seat == RoleData.Target.RoleData.Seat - 3 || t.RoleData.Seat == RoleData.Target.RoleData.Seat));
                return tNextHeros;
            case HitType.Row:
                // Row matches the attacker's own Row, not the target's.
                tNextHeros.AddRange(tTeamNext.TakeWhile((t, i) => i <= RoleData.TargetNum).Where(t => t.RoleData.Row == RoleData.Row));
                return tNextHeros;
            case HitType.One:
                // May add a null entry when there is no current target.
                tNextHeros.Add(RoleData.Target);
                return tNextHeros;
            default:
                tNextHeros.Add(RoleData.Target);
                return tNextHeros;
        }
    }

    /// <summary>
    /// Reports the dealt amount to the attacker, naming this hero as the one hurt; a missing source
    /// or source RoleData drops the report.
    /// </summary>
    private void SendMsToSource(HeroManager damagesourceObj = null, double damage = 0, bool skillHurt = false)
    {
        if (damagesourceObj == null)
            return;
        RoleData tRoleData = damagesourceObj.RoleData;
        if (tRoleData == null)
            return;
        DataManager tMonoDataManager = damagesourceObj.DataManager;
        tMonoDataManager.GetHurterMs(damage, HeroManager, skillHurt);
    }

    public void GetHurterMs(double damage = 0, HeroManager hurter = null, bool skillhurt = false)
    {
        // MakeDamage keeps only the latest hit while AllDamage keeps the running total, skill
        // damage included.
        RoleData.MakeDamage = damage;
        RoleData.AllDamage = RoleData.AllDamage + damage;

        if (skillhurt)
            return;  //收到来自技能的伤害，将不会触发之后的效果

        if (CheckAfterHitEnemy != null)
        {
            CheckAfterHitEnemy(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }
        // JustXiXue is healed only while HP is below HpMax, then an HP effect buff is added with
        // value 0.
        if (RoleData.JustXiXue > 0 && RoleData.Hp < RoleData.HpMax)
        {
            SkillTool.HpRecover(HeroManager, RoleData.JustXiXue, null);
            BuffSystem.AddBuff_EffectHp(HeroManager, 0);
        }
    }

    /// <summary>
    /// 受到状态的伤害
    /// </summary>
    /// <param name="val"></param>
    public void BuffHurt(int val)
    {
        // The HP loss goes through SubHP, so shields apply, but CheckHp is not run here, so no
        // death state or CheckDie follows from this call.
        if (!RoleData.CanHurt)
            return;
        SubHP(val);
        LabelManager.Hurt_Normal(HeroManager, val);
    }

    /// <summary>
    /// Keeps the boss HP display in sync, and only when this hero is the registered boss in boss or
    /// show mode.
    /// </summary>
    private void BossPassHurt()
    {
        if (GameManager.GAMEMODE == GameManager.GameMODE.BOSS || GameManager.GAMEMODE == GameManager.GameMODE.SHOWGAME)
        {
            if (DataSource.Boss != null && DataSource.Boss == HeroManager)
            {
                HeroManager.GameManager.PlotManagerBoss.HpChange(RoleData.Hp);
            }
        }
    }

    private void BossStoreHurtValue(double val)
    {
        if (GameManager.GAMEMODE == GameManager.GameMODE.BOSS || GameManager.GAMEMODE == GameManager.GameMODE.SHOWGAME)
        {
            if (DataSource.Boss != null && DataSource.Boss == HeroManager)
            {
                // Adds the raw hit value before shields, so the boss damage total counts absorbed
                // damage too.
                DataSource.MakeDamageBoss = DataSource.MakeDamageBoss + val;
            }
        }
    }

    public void RecoverHp(double val)
    {
        //回复量通知给队伍
        SendRecoverValueToTeam((int)val);

        // Healing is scaled by _aRecoveHp and truncated: val 100 with 1.2 raises Hp by 120, while
        // the label shows 100.
        int val2 = (int)(val * RoleData._aRecoveHp);
        RoleData.Hp = RoleData.Hp + val2;
        LabelManager.RecoverHp(HeroManager, Mathf.RoundToInt((float)val));
        BossPassHurt();
    }

    void SendRecoverValueToTeam(int val)
    {
        RoleData.Team.GetHpRecoverValue(val);
    }

    private void SubHP(double val)
    {
        // Loss is whatever passes the shield, and any result of 1 or less counts as 0: val 50 with
        // Shield 20 loses 30, val 21 with Shield 20 loses 0.
        double loss = ((val - RoleData.Shield) > 1 ? (val - RoleData.Shield) : 0);

        // Callers read HurtDamage after this call, so from here on it holds the post-shield loss,
        // not the incoming value.
        RoleData.HurtDamage = loss;
        RoleData.HurtDamageAll +=  loss;

        // The shield is reduced by the full hit; the Shield setter stores a negative result as 0.
        RoleData.Shield = RoleData.Shield - (int)val;

        RoleData.Hp = RoleData.Hp - (int)loss;
        // The shield label shows only while some shield is left after the hit.
        if (RoleData.Shield > 0)
        {
            Shield();
        }
        BossPassHurt();
        BossStoreHurtValue(val);
        // Enemies have no low-HP seat indicator, so the UI update is skipped for them.
        if (this.tag == "Enemy")
            return;

        // At exactly 30 percent of HpMax both checks pass and the second wins, so the indicator
        // ends off.
        if (RoleData.Hp <= RoleData.HpMax*0.3f)
        {
            RoleData.UiSeat.BloodIsLow(true);
        }
        if (RoleData.Hp >= RoleData.HpMax * 0.3f)
        {
            RoleData.UiSeat.BloodIsLow(false);
        }
    }

    void DoHurt(bool critical = false, bool professover = false, double damage = 1)
    {

        // Range with ints excludes the upper bound, so the roll is 0 to 100: HurtRate 30 plays the
        // hurt animation on 30 of 101 outcomes, and a critical always plays it.
        int randomInt = UnityEngine.Random.Range(0, 101);
        if (RoleData.CanHurtAnimation)
        {
            if (randomInt < HurtRate || critical)
            {
                HeroManager.State = HeroManager.MyState.Hurt;
            }
        }
        // Small criticals of 10 or less show the normal label.
        if (((critical))&&damage>10)
        {
            LabelManager.Hurt_Critical(HeroManager, RoleData.HurtDamage);
        }
        else
        {
            LabelManager.Hurt_Normal(HeroManager, RoleData.HurtDamage);
        }
    }

    private void CheckHp()
    {
        if (RoleData.Hp <= 0)
        {
            // CanDie gates only the Die state; CheckDie fires for any HP at or below zero.
            if (RoleData.CanDie)
            {
                HeroManager.State = HeroManager.MyState.Die;
            }
            if (CheckDie != null)
            {
                CheckDie(HeroManager, this, RoleData, HeroManager.SkillTargets);
            }
        }
    }

    public bool TryMiss(HeroManager damage)
    {
        // Roll is 0 to 99 and a dodge happens when it is not above the DodgeInFight value, so
        // value 0 still dodges on a roll of 0, and value 99 or more always dodges.
        int randomInt = UnityEngine.Random.Range(0, 100);
        int value = RoleData.DodgeInFight(damage);
        if (randomInt > value)
        {
            return false;
        }
        else
        {
            if (CheckDodge != null)
            {
                CheckDodge(HeroManager, this, RoleData, HeroManager.SkillTargets);
            }
            // Zeroes the recorded hit so later readers of HurtDamage see no damage.
            RoleData.HurtDamage = 0;
            return true;
        }
    }

    public void UseJueXingSkillImmediate()
    {
        // Returns at once when IsBeiDongSkill is 0; otherwise the skill hit runs before the seat
        // bar is touched.
        if (RoleData.IsBeiDongSkill == 0)
        {
            return;
        }
        SkillManager.MySkillHit();
        // Enemy seats get no bar change, only an error log when their seat is missing.
        if (this.tag == "Enemy")
        {
            if (RoleData.UiSeat == null)
            {
                Debug.LogError("位置是空的");
            }
            return;
        }
        RoleData.UiSeat.ChangeAngryBar(1);
    }

    /// <summary>
    /// Sets the Die state directly, with no CanDie check and no CheckDie hook.
    /// </summary>
    public void MakeDie(HeroManager damgeSource)
    {
        RoleData.DamageSource = damgeSource;
        HeroManager.State = HeroManager.MyState.Die;
    }

    /// <summary>
    /// Called on the dodging hero's own manager, so it clears that hero's IsCritical flag.
    /// </summary>
    public void Miss()
    {
        RoleData.IsCritical = false;
        LabelManager.Hurt_Miss(HeroManager);
    }

    public void Shield()
    {
        LabelManager.Hurt_Shield(HeroManager);
    }

    /// <summary>
    /// Order matters: a null target returns false without touching IsProfessOver, an immune target
    /// clears the flag, AllProOver sets it, and only then the triangle applies, with Fighter over
    /// Archer, Archer over Wizard and Wizard over Fighter.
    /// </summary>
    public bool CheckProFessOver()
    {
        if (RoleData.Target == null)
        {
            return false;
        }
        if (!RoleData.Target.RoleData.CanBeProOver)
        {
            RoleData.IsProfessOver = false;
            return RoleData.IsProfessOver;
        }
        if (RoleData.AllProOver)
        {
            RoleData.IsProfessOver = true;
            return RoleData.IsProfessOver;
        }
        switch (RoleData.Character)
        {
            case (int)HeroManager.HeroCharacter.Fighter:
                if (RoleData.Target.RoleData.Character == (int)HeroManager.HeroCharacter.Archer)
                {
                    RoleData.IsProfessOver = true;
                    return RoleData.IsProfessOver;
                }
                break;
            case (int)HeroManager.HeroCharacter.Archer:
                if (RoleData.Target.RoleData.Character == (int)HeroManager.HeroCharacter.Wizard)
                {
                    RoleData.IsProfessOver = true;
                    return RoleData.IsProfessOver;
                }
                break;
            case (int)HeroManager.HeroCharacter.Wizard:
                if (RoleData.Target.RoleData.Character == (int)HeroManager.HeroCharacter.Fighter)
                {
                    RoleData.IsProfessOver = true;
                    return RoleData.IsProfessOver;
                }
                break;
        }
        RoleData.IsProfessOver = false;
        return RoleData.IsProfessOver;
    }

    public void BeAddBuff()
    {
        if (CheckAddBuff != null)
        {
            CheckAddBuff(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }
    }

    public void BeClearBuff()
    {
        if (CheckClearBuff != null)
        {
            CheckClearBuff(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }
    }

    /// <summary>
    /// Adds ProfessionOverValue percent on top: 200 with 30 gives 260.
    /// </summary>
    public double ProfessionOver(double damage)
    {
        damage = damage + damage*RoleData.ProfessionOverValue*0.01f;
        return damage;
    }

    private void PassDamage(HeroManager target, double value)
    {
        // Passes this attacker's critical and class flags, so they must be set for this target
        // before the call.
        target.DataManager.Hurt(value, HeroManager, RoleData.IsCritical, RoleData.IsProfessOver);
    }

    public void KillOne(HeroManager o)
    {
        // KillTarget is stored even when no hook is set.
        RoleData.KillTarget = o;
        if (CheckKillTargetNormal == null)
            return;
        CheckKillTargetNormal(HeroManager, this, RoleData, HeroManager.SkillTargets);
    }

    /// <summary>
    /// 直接受到伤害
    /// </summary>
    /// <param name="getDamage"> 伤害数值。</param>
    /// <param name="sourceObj">攻击的源头对象。</param>
    public void HurtImmediate(int getDamage, HeroManager sourceObj)
    {
        //攻击方接收受击方的讯息
        RoleData.DamageSource = sourceObj;
        // No dodge, no CanHurt check and no critical or class hooks on this path.
        RoleData.HurtDamage = getDamage;

        if (RoleData.HurtDamage == 0)
            return;
        // getDamage is an int, so after the zero check this only catches negatives, which become
        // 1.
        if (RoleData.HurtDamage < 1)
        {
            RoleData.HurtDamage = 1;
        }

        //自身的属性改变  不可以闪避
        SubHP(RoleData.HurtDamage);

        //受击方为攻击对象发来它的讯息
        SendMsToSource(sourceObj, RoleData.HurtDamage, false);

        //触发受击的表现
        DoHurt();

        CheckHp();
    }

    public void ReflactionHurt(int getDamage, HeroManager sourceObj)
    {
        //攻击方接收受击方的讯息
        RoleData.DamageSource = sourceObj;

        // The amount is credited to sourceObj's reflection and total damage counters directly,
        // without SendMsToSource.
        sourceObj.RoleData.ReflcationDamage = sourceObj.RoleData.ReflcationDamage + getDamage;

        sourceObj.RoleData.AllDamage = sourceObj.RoleData.AllDamage + getDamage;
        //自身的属性改变  不可以闪避
        SubHP(getDamage);

        // Shows HurtDamage as SubHP left it, the post-shield loss.
        LabelManager.Hurt_Skill(HeroManager, RoleData.HurtDamage);

        CheckHp();
    }

    /// <summary>
    /// 收到的普通伤害。
    /// </summary>
    /// <param name="getDamage">收到的伤害数值。</param>
    /// <param name="sourceObj">打击的源头对象。</param>
    /// <param name="critical">本次攻击是否暴击。</param>
    /// <param name="professionOver">本次攻击是否职业克制。</param>
    public void Hurt(double getDamage, HeroManager sourceObj, bool critical = false, bool professionOver = false)
    {
        //攻击方接收受击方的讯息
        RoleData.DamageSource = sourceObj;
        // The be-critical and be-class hooks below run before the CanHurt check, so they fire even
        // when the hit is then ignored.
        RoleData.HurtDamage = getDamage;

        if (critical)
        {
            if (CheckBeCritical != null)
            {
                CheckBeCritical(HeroManager, this, RoleData, HeroManager.SkillTargets);
            }
        }
        if (professionOver)
        {
            if (CheckBeProfessionOver != null)
            {
                CheckBeProfessionOver(HeroManager, this, RoleData, HeroManager.SkillTargets);
            }
        }
        if (!RoleData.CanHurt || !DataSource.AnimationTimeNor )
            return;

        // A dodged hit arrives as 0 and stops here; positive values below 1 are raised to 1.
        if (RoleData.HurtDamage == 0)
            return;
        if (RoleData.HurtDamage < 1)
        {
            RoleData.HurtDamage = 1;
        }

        // SubHP reads RoleData.HurtDamage after this hook, so the hook can change the damage
        // taken.
        if (CheckDFstart != null)
        {
            CheckDFstart(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }

        //自身的属性改变
        SubHP(RoleData.HurtDamage);

        //受击方为攻击对象发来它的讯息
        SendMsToSource(sourceObj, RoleData.HurtDamage, false);

        //触发受击的表现
        DoHurt(critical, professionOver, RoleData.HurtDamage);

        if (CheckDF != null)
        {
            CheckDF(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }

        CheckHp();
    }

    /// <summary>
    /// 收到的技能伤害。
    /// </summary>
    /// <param name="GetDamage">收到的伤害数值。</param>
    /// <param name="sourceObj">打击的源头对象。</param>
    public void SkillHurt(int GetDamage, HeroManager sourceObj)
    {
        if (!RoleData.CanHurt || !RoleData.CanSkillHurt)
            return;

        // Zero and negative values are ignored before any roll or hook.
        if (GetDamage < 1)
            return;

        RoleData.DamageSource = sourceObj;
        // For a skill, a critical adds CriticalAdd directly to the multiplier rather than as a
        // percentage. Class advantage then adds its percentage on top.
        double a = sourceObj.RoleData._aSkillDamageValue; //技能造成的伤害倍率。
        IsBeSkillCritical = CheckSkillCritical(sourceObj);
        if (IsBeSkillCritical)
        {
            double b = sourceObj.RoleData.CriticalAdd;
            b = Math.Max(0, b);
            a = a + b;
        }
        // Worked: GetDamage 100, multiplier 1.5 and CriticalAdd 0.5 on a critical give 200; class
        // advantage at 30 then gives 260.
        double damage = GetDamage * a;
        if (CheckProFessOver())
        {
            damage = ProfessionOver(damage);
        }
        // Rounds to the nearest int, and any result of 0 or below becomes 1.
        GetDamage = Mathf.RoundToInt((float)damage);
        if (GetDamage <= 0)
        {
            GetDamage = 1;
        }
        RoleData.HurtSkillDamage = GetDamage;

        RoleData.HurtDamageAll = RoleData.HurtDamageAll + GetDamage;

        if (CheckSkillDFstart != null)
        {
            CheckSkillDFstart(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }

        SubHP(RoleData.HurtSkillDamage);
        // Sent as skill damage, so the attacker's GetHurterMs records it but runs no after-hit
        // effects; HurtDamage here is the post-shield loss from SubHP.
        SendMsToSource(sourceObj, RoleData.HurtDamage, true);

        if (IsBeSkillCritical)
            LabelManager.Hurt_CriticalSkill(HeroManager, RoleData.HurtDamage);
        else
            LabelManager.Hurt_Skill(HeroManager, RoleData.HurtDamage);

        if (CheckSkillDF != null)
        {
            CheckSkillDF(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }
        // With HP at or below zero but CanDie false, the hero takes the hurt branch below instead.
        if (RoleData.Hp <= 0 && RoleData.CanDie)
        {
            if (CheckDie != null)
            {
                CheckDie(HeroManager, this, RoleData, HeroManager.SkillTargets);
            }
            // CheckDie runs before the Die state, then the attacker is told it killed with a
            // skill.
            HeroManager.State = HeroManager.MyState.Die;
            RoleData.DamageSource.DataManager.MySkillKillOne(gameObject);
        }
        else
        {
            if (RoleData.CanHurtAnimation)
            {
                // Skill hits play the hurt animation whenever allowed, with no HurtRate roll.
                HeroManager.State = HeroManager.MyState.Hurt;
            }
        }
    }

    private bool CheckSkillCritical(HeroManager sourceObj)
    {
        // Roll is 0 to 100, so CriticalSkill 20 crits on 20 of 101 outcomes.
        int randomInt = UnityEngine.Random.Range(0, 101);
        return randomInt < sourceObj.RoleData.CriticalSkill;
    }

    public double CriticalCheck(HeroManager target, HeroManager owner)
    {
        // Cleared first so a dodge or null target always leaves the attacker non-critical.
        RoleData.IsCritical = false;
        double damegeValue = 0;

        if (target == null)//配合技能自动使用如果目标为空，直接伤害为0
        {
            return 0;
        }
        if (target.DataManager.TryMiss(owner))//闪避判断，如果触发闪避，直接返回
        {
            target.DataManager.Miss();
            return damegeValue;
        }

        if (CheckAttack != null)
        {
            CheckAttack(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }

        RoleData tProperty = target.RoleData;
        // Base damage is ATK minus the target's DF net of BreakGuard: ATK 500, DF 200, BreakGuard
        // 50 gives 350.
        damegeValue = RoleData.ATK*1 - (tProperty.DF - RoleData.BreakGuard);

        int randomInt = UnityEngine.Random.Range(0, 101);
        if (randomInt < RoleData.CriticalInFight(target))
        {
            RoleData.IsCritical = true;
            // CriticalAdd is a percentage here: 350 with 50 adds 175 for 525; a negative bonus is
            // clamped to 0 and the bonus is truncated.
            double f = damegeValue*RoleData.CriticalAdd*0.01f;
            f = Math.Max(0, f);
            damegeValue += (int)f;
        }
        if (damegeValue <= 0)
        {
            return 1;
        }

        // Cuts the _aSubPhyDamage share and truncates: 525 with 0.2 gives 420; a result of 0 or
        // less becomes 1.
        int h = (int)(damegeValue * (1 - tProperty._aSubPhyDamage));

        damegeValue = h > 0 ? h : 1;

        if (damegeValue <= 0)
        {
            return 1;
        }
        return damegeValue;
    }

    public void CheckSkillUes()
    {
        if (CheckMyTeamHeroUseSkill != null)
        {
            CheckMyTeamHeroUseSkill(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }
    }

    /// <summary>
    /// The dead partner is stored before the hook runs so the hook can read it from RoleData.
    /// </summary>
    public void GetPartnerDieMs(HeroManager hero)
    {
        RoleData.LasetPartnerDie = hero;
        if (CheckPartnerDie != null)
        {
            CheckPartnerDie(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }
    }

    /// <summary>
    /// Same pattern for a dead enemy, stored in LasetEnemyDie.
    /// </summary>
    public void GetEnemyDieMs(HeroManager hero)
    {
        RoleData.LasetEnemyDie = hero;
        if (CheckEnemyDie != null)
        {
            CheckEnemyDie(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }
    }

    public void MySkillKillOne(GameObject one)
    {
        if (CheckKillTargetSkill != null)
        {
            CheckKillTargetSkill(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }
    }

    /// <summary>
    /// The hook runs before the state switches to Skill.
    /// </summary>
    public void UseSkill()
    {
        if (CheckUseSkill != null)
        {
            CheckUseSkill(HeroManager, this, RoleData, HeroManager.SkillTargets);
        }
        HeroManager.State = HeroManager.MyState.Skill;
    }

    private void SetSpecialSkill()
    {
        // An empty list is replaced by a fixed three-entry default and logged, so the setup
        // delegate always sees data.
        if (RoleData.SkillDataSpecial.Count == 0)//如果技能为0说明在显示英雄皮归需要给默认技能
        {
            RoleData.SkillDataSpecial = new List<int> { 10, 10, 10 };
            Debug.Log(RoleData.Name + "的特殊技能数据出错");
        }
        if (MySpeciaSkill == null)
            return;
        // Special skill setup gets no target list.
        MySpeciaSkill(HeroManager, this, RoleData, null);
    }

    private void SetLianXie()
    {
        // Same fixed default when LianXieData is empty; the delegate gets the hero's own team.
        if (RoleData.LianXieData.Count == 0)//说明队伍中只有自己
        {
            RoleData.LianXieData = new List<int> {10, 10, 10};
        }
        if (MyLianXieSkill == null)
            return;
        MyLianXieSkill(HeroManager, this, RoleData, RoleData.Team.MyHeros);
    }

    private void SetLeaderSkill()
    {
        // Monster types and heroes with no leader data get no leader skill.
        if (RoleData.Type == (int)HeroManager.BossType.Monster || RoleData.SkillDataLeader.Count == 0)
            return;
        if (MySkillLeader == null)
            return;
        MySkillLeader(HeroManager, this, RoleData, RoleData.Team.MyHeros);
    }
}
