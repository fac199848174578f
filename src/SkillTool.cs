/*
 * Static helpers that skills and buffs call to change a hero's combat state. Damage and healing
 * pass through to the target's DataManager, and stat changes write straight into its RoleData.
 * Cooldown changes go to the enemy AI manager or to the player's UI seat, depending on the tag.
 * Percentage inputs are whole-number percents multiplied by 0.01, so 20 means 20%. Most stat
 * helpers add to the current value, so repeated calls stack. Only some helpers return early on a
 * null target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public static class SkillTool
{

    //闪避计算
    public static bool TargetMiss(HeroManager damage, HeroManager target)
    {

        // Delegates entirely to the target's DataManager, passing the attacker along.
        bool isMiss = target.DataManager.TryMiss(damage);

        return isMiss;
    }

    //持续技伤害
    public static void DamageHpSkill(HeroManager target, int val, HeroManager sourceObj)
    {
        if (target == null)
        {
            return;
        }
        // Adds the source's third BiSha value as a flat bonus only when that list has at least
        // three entries: 100 with [5, 8, 30] becomes 130. sourceObj is dereferenced here even
        // though only target is null-checked.
        if (sourceObj.RoleData.SkillDataBiSha.Count>=3)
        {
            val = val + sourceObj.RoleData.SkillDataBiSha[2];
        }

        target.DataManager.SkillHurt(val, sourceObj);
    }

    public static void DamagerHpSkillValue(HeroManager target, int val, HeroManager sourceObj)
    {
        if (target == null)
        {
            return;
        }
        // Defense left after the attacker's BreakGuard, truncated to int: DF 50 and BreakGuard 20
        // give 30.
        int shouldDf = (int)(target.RoleData.DF - sourceObj.RoleData.BreakGuard);
        // Subtracts the remaining defense, then scales by one minus the target's skill damage
        // reduction and rounds: val 200, shouldDf 30 and reduction 0.2 give 170 * 0.8 = 136. If
        // defense exceeds val, the negative result is passed on as is.
        val = UnityEngine.Mathf.RoundToInt((val - shouldDf) * (1f - (float)target.RoleData._aSubSkillDamage));
        target.DataManager.SkillHurt(val, sourceObj);
    }

    //立刻伤害
    public static void DamageHpImmediatet(HeroManager target, int val, HeroManager sourceObj)
    {
        // Forwards the amount unchanged; unlike DamagerHpSkillValue, no defense or reduction step
        // is applied in this class.
        target.DataManager.HurtImmediate(val, sourceObj);
    }

    //持续特殊效果伤害
    public static void DamageBuff(HeroManager target, int val)
    {
        // Buff damage carries no source hero, unlike the other damage paths here.
        target.DataManager.BuffHurt(val);
    }

    //技能伤害
    public static void DamageHp(HeroManager target, double val, HeroManager sourceObj)
    {

        // Takes a double, so fractional damage reaches DataManager.Hurt without rounding in this
        // class.
        target.DataManager.Hurt(val, sourceObj);

    }


    //反射伤害
    public static void ReflactionHp(HeroManager target, int val, HeroManager sourceObj)
    {
        if (target == null) return;
        // Reflected damage aimed at a null target is dropped without effect.
        target.DataManager.ReflactionHurt(val, sourceObj);
    }


    //回复血量
    public static void HpRecover(HeroManager target, double val = 0, HeroManager sourcehero = null)
    {
        // With a source hero, val is scaled by that hero's _aRecoveHp, so 200 * 1.1 = 220. Without
        // one, val is used as given.
        if (sourcehero != null)
        {
            val = sourcehero.RoleData._aRecoveHp * val;
        }
        target.DataManager.RecoverHp(val);
    }


    public static void HpRecoverHpMAXPoint(HeroManager target, double val = 0)
    {
        // Heals val percent of BaseHp, scaled by the target's own _aRecoveHp: BaseHp 1000, factor
        // 1.2 and val 10 give 120.
        double heal = target.RoleData._aRecoveHp * target.RoleData.BaseHp * val * 0.01;
        int Heal = System.Convert.ToInt32(heal);
        // No source hero is passed, so HpRecover does not apply a healing factor a second time.
        HpRecover(target, Heal);
    }

    //自身攻击速度变化
    public static float ATKS_Change(HeroManager target, float val)
    {
        if (target == null)
        {
            return 0;
        }
        // val is a percent: 20 adds 20% of AttackCount_Base to the current AttackCount_Use, so
        // base 1.0 and use 1.0 become 1.2.
        float change = val * 0.01f;
        target.RoleData.AttackCount_Use = target.RoleData.AttackCount_Use + target.RoleData.AttackCount_Base * change;
        // The attack interval is the reciprocal rounded to two places: 1 / 1.2 gives 0.83. A count
        // of zero would give infinity.
        double _attackRate_Use = System.Math.Round(1 / target.RoleData.AttackCount_Use, 2);
        target.RoleData.AttackRate_Use = _attackRate_Use;
        ModelManager modelManager = target.ModelManager;
        // Animation speed moves by half the percentage, so val 20 adds 0.1.
        target.RoleData.AnimationSpeed_Use = target.RoleData.AnimationSpeed_Use + change * 0.5f;
        // While a debuff is active the model's time scale is left alone and the new speed is only
        // stored in AnimationSpeed_Use.
        if (!target.RoleData.HasDebuff)
        {
            modelManager.TimeScale = target.RoleData.AnimationSpeed_Use;
        }
        // Returns the input percent unchanged, not the applied change.
        return val;
    }

    public static float ATKS_SetModleValue(HeroManager target, float val = 100)
    {
        if (target == null)
        {
            return 0;
        }
        // Sets the model time scale to val percent, so 100 gives 1.0, and returns the scale it
        // replaced.
        float initModel = target.ModelManager.TimeScale;
        float ChangeVal = val * 0.01f;
        ModelManager modelManager = target.ModelManager;
        modelManager.TimeScale = ChangeVal;
        return initModel;
    }

    //获取自己技能伤害（无攻击加成）
    public static int GetMySkillDamage(HeroManager owner, double factor)
    {
        if (owner == null)
        {
            return 0;
        }

        RoleData MyData = owner.RoleData;
        // ATK times factor percent, truncated: ATK 333 with factor 50 gives 166.5, so 166.
        double Sum = MyData.ATK * factor * 0.01;
        int val = (int)Sum;

        return val;
    }

    //获取目标当前生命百分之X的伤害
    public static int GetMakeHpCurrentDamage(HeroManager target, double factor)
    {
        if (target == null)
        {
            return 0;
        }

        RoleData targetdata = target.RoleData;

        // Uses current Hp, so the same factor yields less as the target loses health: Hp 801 at
        // factor 10 gives 80.
        double Sum = targetdata.Hp * factor * 0.01;
        int val = (int)Sum;

        return val;

    }
    //获取目标最大生命百分之X的伤害
    public static int GetMakeHpMaxDamage(HeroManager target, double factor)
    {
        if (target == null)
        {
            return 0;
        }

        RoleData targetdata = target.RoleData;

        // Based on HpMax, so the result does not shrink as the target is hurt.
        double Sum = targetdata.HpMax * factor * 0.01;
        int val = (int)Sum;

        return val;

    }

    public static void Freeze(HeroManager target)
    {
        // Ice is applied and cleared through HeroManager rather than through RoleData flags.
        target.BuffAffect_AddIce();
    }

    public static void RecoverFreeze(HeroManager target)
    {
        target.BuffAffect_ClearIce();
    }

    //目标攻击力发生百分比变化（无端取整）
    public static int ATK_ChangePoint(HeroManager target, double val)
    {

        RoleData roledata = target.RoleData;
        // The change is a percent of BaseATK, not current ATK, so repeated calls move ATK by equal
        // steps: BaseATK 200 with val -15 gives -30.
        double ATKChange = roledata.BaseATK * val * 0.01;

        // Both terms are truncated before adding and the sum is floored at 0, so ATK 20 with a
        // change of -30 becomes 0. The returned change can differ from what was actually applied
        // after the floor.
        roledata.ATK = Mathf.Max(0, (int)roledata.ATK + (int)ATKChange);
        Debug.Log(target.RoleData.ATK);
        return (int)ATKChange;
    }

    //目标攻击力发生定值变化
    public static void ATK_ChangValue(HeroManager target, int val)
    {
        if (target == null)
        {
            return;
        }
        RoleData roledata = target.RoleData;

        roledata.ATK = roledata.ATK + val;
    }

    public static void FaQiangAdd(HeroManager target, int val)
    {
        if (target == null)
        {
            return;
        }
        RoleData roledata = target.RoleData;

        roledata.SkillPower = roledata.SkillPower + val;

    }

    public static int FaQiangAddPoint(HeroManager target, int val)
    {
        RoleData roledata = target.RoleData;
        // Unlike ATK_ChangePoint, the percent is taken of current SkillPower, so two +10 calls go
        // 100, 110, 121.
        double FaQiangChange = roledata.SkillPower * val * 0.01;

        roledata.SkillPower = Mathf.Max(0, (int)roledata.SkillPower + (int)FaQiangChange);

        return (int)FaQiangChange;
    }

    //目标技伤加成发生百分比变化
    public static void ASkill_Change(HeroManager target, float val)
    {

        // The percent becomes a fraction added to the multiplier, so 15 adds 0.15.
        float ASkillChange = val * 0.01f;
        RoleData roledata = target.RoleData;
        roledata._aSkillDamageValue = roledata._aSkillDamageValue + ASkillChange;

    }

    //目标吸血发生百分比变化
    public static void XiXue(HeroManager target, float val)
    {

        float ASkillChange = val * 0.01f;
        RoleData roledata = target.RoleData;
        roledata._aXiXue = roledata._aXiXue + ASkillChange;

    }

    //目标物理防御百分比变化
    public static void DF_ChangePoint(HeroManager target, int val)
    {
        RoleData roledata = target.RoleData;
        // Percent of current DF, truncated toward zero: DF 55 with val 10 gives 5, and with val
        // -10 gives -5.
        int ShouldDFChange = (int)(roledata.DF * val * 0.01);
        roledata.DF = roledata.DF + ShouldDFChange;
    }

    public static void DF_ChangeValue(HeroManager target, int val)
    {
        RoleData roledata = target.RoleData;
        roledata.DF = roledata.DF + val;
    }

    //目标技能CD百分比变化(增加aka减少)
    public static void SubCD_Point(HeroManager target, float val)
    {

        float CDSpeedUp = val * 0.01f;
        RoleData roledata = target.RoleData;

        // A positive val shortens the cooldown by that percent of its current value, truncated: CD
        // 95 with val 10 removes 9, leaving 86. A negative val lengthens it.
        roledata.SkillCD_Use = roledata.SkillCD_Use - (int)(roledata.SkillCD_Use * CDSpeedUp);
    }


    public static void Dodge_Change(HeroManager target, int val)
    {
        RoleData roledata = target.RoleData;
        roledata.Dodge = roledata.Dodge + val;
    }

    public static void Critical_Change(HeroManager target, int val)
    {
        RoleData roledata = target.RoleData;
        // These flat changes apply no upper or lower bound in this class.
        roledata.Critical = roledata.Critical + val;
    }

    public static void CriticalSkill_Change(HeroManager target, int val)
    {
        RoleData roledata = target.RoleData;
        roledata.CriticalSkill = roledata.CriticalSkill + val;
    }
    public static void CriticalAdd_Change(HeroManager target, int val)
    {
        RoleData roledata = target.RoleData;
        roledata.CriticalAdd = roledata.CriticalAdd + val;
    }
    public static void a_RecoverHp(HeroManager target, float val)
    {
        RoleData roledata = target.RoleData;
        // Adds val percent as a fraction to the healing multiplier that HpRecover and
        // HpRecoverHpMAXPoint read.
        float a_ChangeHp = val * 0.01f;
        roledata._aRecoveHp = roledata._aRecoveHp + a_ChangeHp;
    }
    public static void HpMax_Change(HeroManager target, double val)
    {
        RoleData roledata = target.RoleData;

        // Percent of BaseHp, truncated before adding. Only HpMax changes; current Hp is not
        // touched here.
        double HpMaxChange = roledata.BaseHp * val * 0.01;

        roledata.HpMax = roledata.HpMax + (int)HpMaxChange;
	}
	public static void HpMax_ChangeValue(HeroManager target,int value)
	{
		target.RoleData.HpMax += value;
	}
	//对方物理伤害百分比衰减
	public static void SubPhyDamagePoint(HeroManager target, float val)
    {
        float SubMyPhyHurt = val * 0.01f;
        RoleData roledata = target.RoleData;
        // This is the physical reduction fraction. _aSubSkillDamage below is the one that
        // DamagerHpSkillValue applies.
        roledata._aSubPhyDamage = roledata._aSubPhyDamage + SubMyPhyHurt;
    }
    //对方技能伤害百分比衰减
    public static void SubSkillDamagePoint(HeroManager target, float val)
    {
        float SubMySkillHurt = val * 0.01f;
        RoleData roledata = target.RoleData;
        roledata._aSubSkillDamage = roledata._aSubSkillDamage + SubMySkillHurt;
    }

    public static void MakeProEf(HeroManager target, string pro, bool buff)
    {
    }

    public static List<HeroManager> GetMyTeam(HeroManager owner)
    {
        List<HeroManager> HerosRet = owner.RoleData.Team.MyHeros;

        return HerosRet;
    }

    public static int GetMyCriticalDamage(HeroManager owner)
    {
        RoleData DataMy = owner.RoleData;
        // The crit bonus is ATK times CriticalAdd percent, truncated: ATK 300 with CriticalAdd 50
        // gives 150.
        int CriticalDamage = (int)(DataMy.ATK * DataMy.CriticalAdd * 0.01f);
        return CriticalDamage;
    }


    public static void SetAddOddsIce(HeroManager target, int value)
    {
        RoleData data = target.RoleData;
        // The odds helpers add to the current chance rather than replacing it.
        data.OddsIce = data.OddsIce + value;
    }

    public static void SetAddOddsFire(HeroManager target, int value)
    {
        RoleData data = target.RoleData;
        data.OddsFire = data.OddsFire + value;
    }

    public static void SetAddOddsThunder(HeroManager target, int value)
    {
        RoleData data = target.RoleData;
        data.OddsThunder = data.OddsThunder + value;
    }

    public static void SetAddOddsPoison(HeroManager target, int value)
    {
        RoleData data = target.RoleData;
        data.OddsPoison = data.OddsPoison + value;
    }


    public static void ClearBuff(HeroManager target)
    {

    }

    public static bool CheckDebuff_Ice(HeroManager target)
    {
        return target.RoleData.HasDebuffIce;
    }

    public static bool CheckDebuff_Fire(HeroManager target)
    {
        return target.RoleData.HasDebuffFire;
    }

    public static bool CheckDebuff_Poinson(HeroManager target)
    {
        return target.RoleData.HasDebuffPoinson;
    }

    public static bool CheckDebuff_Thunder(HeroManager target)
    {
        return target.RoleData.HasDebuffThnder;
    }


    public static void ImmuneBuff(HeroManager target, bool b)
    {
        // true clears all four can-be-affected flags and false sets all four back, without keeping
        // any earlier individual values.
        if (b)
        {
            target.RoleData.CanFired = false;
            target.RoleData.CanFrozen = false;
            target.RoleData.CanPoisoned = false;
            target.RoleData.CanThundered = false;
        }
        else
        {
            target.RoleData.CanFired = true;
            target.RoleData.CanFrozen = true;
            target.RoleData.CanPoisoned = true;
            target.RoleData.CanThundered = true;
        }
    }

    public static bool CheckHeroDie(HeroManager target)
    {
        // A null target is reported as not dead.
        if (target == null)
        {
            return false;
        }

        return target.GetComponent<HeroManager>().State == HeroManager.MyState.Die;
    }

    public static void CdFightUp(HeroManager target, int val)
    {

        // Enemies send the raw value to their AI manager. Heroes whose IsBeiDongSkill is 1 are
        // skipped, and all others go through their UI seat.
        if (target.tag == "Enemy")
        {
            target.HeroAiManager.AiCdUp(val);
            return;
        }

        RoleData data = target.RoleData;

        if (data.IsBeiDongSkill == 1)
        {
            return;
        }

        data.UiSeat.SkillCdUpSpeed(val);
    }

    public static void CdFightUpMiao(HeroManager target, int val)
    {

        // Routed the same way as CdFightUp; only the UI seat call differs.
        if (target.tag == "Enemy")
        {
            target.HeroAiManager.AiCdUp(val);
            return;
        }

        RoleData data = target.RoleData;

        if (data.IsBeiDongSkill == 1)
        {
            return;
        }

        data.UiSeat.SkillCdUpSpeedMiao(val);
    }

    public static void CdFightDelay(HeroManager target, int val)
    {
        if (target.tag == "Enemy")
        {
            target.HeroAiManager.AiCdDown(val);
            return;
        }

        RoleData data = target.RoleData;

        if (data.IsBeiDongSkill == 1)
        {
            return;
        }

        // For non-enemies the delay is val percent of SkillCD_Use, rounded: CD 90 with val 30
        // gives 27. Enemies get the raw val.
        float DelayValue = data.SkillCD_Use * val * 0.01f;
        DelayValue = Mathf.Round(DelayValue);

        // Objects tagged neither Enemy nor Player reach this point but receive no delay.
        if (target.tag == "Player")
        {
            data.UiSeat.SkillCdDelay((int)DelayValue);
        }



    }

    public static void AddFireTime(HeroManager target, int val)
    {
        // Extra duration is val percent of the shared SkillBuffDuration, truncated and added to
        // the hero's stored extra time: duration 10 with val 25 gives 2.
        float addTime = DataSource.SkillBuffDuration * val * 0.01f;
        target.RoleData.FireAddTime = target.RoleData.FireAddTime + (int)addTime;
    }

    public static void AddIceTime(HeroManager target, int val)
    {
        float addTime = DataSource.SkillBuffDuration * val * 0.01f;
        target.RoleData.IceAddTime = target.RoleData.IceAddTime + (int)addTime;
    }

    public static void AddThunderTime(HeroManager target, int val)
    {
        float addTime = DataSource.SkillBuffDuration * val * 0.01f;
        target.RoleData.ThunderAddTime = target.RoleData.ThunderAddTime + (int)addTime;
    }

    public static void AddPoisonTime(HeroManager target, int val)
    {
        float addTime = DataSource.SkillBuffDuration * val * 0.01f;
        target.RoleData.PoisonAddTime = target.RoleData.PoisonAddTime + (int)addTime;
    }

    public static int GetIceTime(HeroManager target)
    {
        // These getters return only the accumulated extra time, not a full buff duration.
        return target.RoleData.IceAddTime;
    }

    public static int GetThunderTime(HeroManager target)
    {
        return target.RoleData.ThunderAddTime;
    }

    public static int GetPoisonTime(HeroManager target)
    {
        return target.RoleData.PoisonAddTime;
    }

    public static int GetFireTime(HeroManager target)
    {
        return target.RoleData.FireAddTime;
    }
}
