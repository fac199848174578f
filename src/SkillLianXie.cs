/*
 * Applies LianXie partner bonuses to a hero. LianxieAllInOne, handed out through GetLianXieJiNeng,
 * loads the hero's config list by name and drops entries that name the hero itself. For each
 * remaining entry it checks whether the named partner is on the same team. When the partner is
 * there, GetDelegate picks a coroutine by effect type, and that coroutine is started on this
 * component against the owner with the config's two values. Effects change a stat at once, and may
 * also show a delayed label, subscribe DataManager events or heal in a loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class SkillLianXie : MonoBehaviour
{
    /// <summary>
    /// Shared shape of every effect coroutine: value carries the config's first value and value2
    /// its second, as a float. The show flag asks for a label after a delay, and not every effect
    /// reads every argument.
    /// </summary>
    private delegate IEnumerator BuffDelegate(HeroManager owner, int value, bool show = false, float value2 = 0);

    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> Skill;
    //士兵的技能事件控制块
    public SkillItem SkillItem;

    /// <summary>
    /// Runs the effect only if some teammate's name equals hero1; the loop keeps scanning after a
    /// match, so duplicate names just set the flag again. The effect always targets owner, not the
    /// matched teammate, and show is always passed as true.
    /// </summary>
    private void SetLianXieHero(HeroManager owner,string hero1, BuffDelegate buff,int value,int value2)
    {
        var heros = owner.RoleData.Team.MyHeros;
        bool isExist = false;
        for (int i = 0; i < heros.Count; i++)
        {
            if (heros[i].RoleData.Name == hero1)
            {
                isExist = true;
            }

        }
        if (isExist)
        {
            // StartCoroutine runs the iterator up to its first yield right away, so effects that
            // only change a stat and then yield break are applied before this call returns.
            StartCoroutine(buff(owner, value, true, value2));
        }
    }  

    /// <summary>
    /// Only owner is read; the other three arguments exist to match the skill action signature. A
    /// hero with no config list gets no bonuses.
    /// </summary>
    private void LianxieAllInOne(HeroManager owner, DataManager dataManager, RoleData roleData,List<HeroManager> targetList)
    {
        var cfg = DataReader.GetLianXieSkillConfig(owner.RoleData.Name);
        if (cfg == null)
        {
            return;
        }
        var hero = cfg;
        LianxieAllInOneSetSkill(owner, hero);
    }

    /// <summary>
    /// Entries naming the owner are dropped first, so LianXieCount counts only other heroes. Each
    /// kept entry needs at least two Values.
    /// </summary>
    private void LianxieAllInOneSetSkill(HeroManager owner, List<LianXieSkillConfig> target)
    {
        if (target == null)
        {
            return;
        }


        var ktest = new List<LianXieSkillConfig>();
        for (int i = 0; i < target.Count; i++)
        {
            if (target[i].TargetHeroNameSt != owner.RoleData.Name)
            {
                ktest.Add(target[i]);
            }
        }
        // Set before any effect starts, and counts entries whether or not their partner is on the
        // team.
        owner.RoleData.LianXieCount = ktest.Count;
        // Walks the kept list from last to first, so the text lists fill in reverse and the index
        // in each target label counts down: three entries give labels 2, 1, 0. The three lists are
        // only appended to, so a second call adds duplicate text.
        for (int i = ktest.Count - 1; i >= 0; i--)
        {
            SetLianXieHero(owner, ktest[i].TargetHeroNameSt, GetDelegate(ktest[i].EffectType), ktest[i].Values[0], ktest[i].Values[1]);
            owner.RoleData.LianXieTarget.Add("第" + i + "个连携目标： " + ktest[i].TargetHeroNameSt);
            owner.RoleData.LianXieBuff.Add("效果为：" + ktest[i].EffectType);
            owner.RoleData.LianXieBuffValue.Add("效果值1：" + ktest[i].Values[0] + "效果值2：" + ktest[i].Values[1]);

        }
    }

    /// <summary>
    /// Pattern shared by the labelled buffs: the stat changes immediately, and with show a label
    /// appears 1.5 seconds later, chosen by the sign of value, where zero counts as an increase
    /// here.
    /// </summary>
    private IEnumerator Dodge_Change(HeroManager target, int value, bool show = false, float value2 = 0)
    {
        SkillTool.Dodge_Change(target, value);
        if (!show)
        {
            yield break;
        }
        yield return new WaitForSeconds(1.5f);
        if (value >= 0)
        {
            LabelManager.Dodge_up(target);
        }
        else
        {
            LabelManager.Dodge_down(target);
        }
    }

    /// <summary>
    /// Lowers physical and skill damage taken by the same value; a label appears only for
    /// non-negative values.
    /// </summary>
    private IEnumerator SubDamage(HeroManager target, int value, bool show = false, float value2 = 0)
    {
        SkillTool.SubPhyDamagePoint(target, value);
        SkillTool.SubSkillDamagePoint(target, value);
        if (!show)
        {
            yield break;
        }
        yield return new WaitForSeconds(1.5f);
        if (value >= 0)
        {
            LabelManager.SubDamage(target);
        }
    }

    private IEnumerator Atks_Change(HeroManager target, int value, bool show = false, float value2 = 0)
    {
        SkillTool.ATKS_Change(target, value);
        if (!show)
        {
            yield break;
        }
        yield return new WaitForSeconds(1.5f);
        if (value >= 0)
        {
            LabelManager.Atks_up(target);
        }
        else
        {
            LabelManager.Atks_down(target);
        }
    }

    /// <summary>
    /// Unlike Dodge_Change, the test is strictly greater than zero, so a zero value shows the down
    /// label.
    /// </summary>
    private IEnumerator Atk_ChangePoint(HeroManager target, int value, bool show = false, float value2 = 0)
    {
        SkillTool.ATK_ChangePoint(target, value);
        if (!show)
        {
            yield break;
        }
        yield return new WaitForSeconds(1.5f);
        if (value > 0)
        {
            LabelManager.Atk_up(target);
        }
        else
        {
            LabelManager.Atk_down(target);
        }
    }

    /// <summary>
    /// Plain additive stat bonus with no label; show and value2 are not read.
    /// </summary>
    private IEnumerator DefUp(HeroManager target, int value, bool show = false, float value2 = 0)
    {
        target.RoleData.DF += value;
        yield break;
    }

    private IEnumerator SkillPowerUp(HeroManager target, int value, bool show = false, float value2 = 0)
    {
        target.RoleData.SkillPower += value;
        yield break;
    }

    private IEnumerator AntiCritUp(HeroManager target, int value, bool show = false, float value2 = 0)
    {
        target.RoleData.AntiCritical += value;
        yield break;
    }

    private IEnumerator HitUp(HeroManager target, int value, bool show = false, float value2 = 0)
    {
        target.RoleData.Hit += value;
        yield break;
    }

    /// <summary>
    /// Character 1 and 2 each get their own attack mode from value and value2 truncated to int; any
    /// other Character is left unchanged.
    /// </summary>
    private IEnumerator AtkLowHp(HeroManager target, int value, bool show = false, float value2 = 0)
    {
        switch (target.RoleData.Character)
        {
            case 1:
                target.DataManager.SetAttackMode_ArcherHit1(value, (int)value2);
                break;
            case 2:
                target.DataManager.SetAttackMode_WizardHit2(value, (int)value2);
                break;
        }
        yield break;
    }

    private IEnumerator MianYiDebuff(HeroManager target, int value, bool show = false, float value2 = 0)
    {
        target.RoleData.CanFired = false;
        target.RoleData.CanFrozen = false;
        target.RoleData.CanPoisoned = false;
        target.RoleData.CanThundered = false;
        yield break;
    }

    /// <summary>
    /// Adds a handler run before each damage pass: when the hero's current target has the fire
    /// debuff, PassDamage grows by value percent of that target's ATK, truncated to int. Example:
    /// PassDamage 100, target ATK 50, value 20 gives 100 + 50*20*0.01 = 110. Each call subscribes
    /// one more handler, so repeated calls stack.
    /// </summary>
    private IEnumerator AtkFiredDamageUp(HeroManager target, int value, bool show = false, float value2 = 0)
    {

        target.DataManager.CheckBeforePassDamage += (myowner, y, z, u) =>
        {
            if (myowner.RoleData.Target.RoleData.HasDebuffFire)
            {
                double damage = myowner.RoleData.PassDamage + myowner.RoleData.Target.RoleData.ATK*value*0.01;
                myowner.RoleData.PassDamage = (int)damage;
            }
        };
        yield break;
    }

    /// <summary>
    /// Same rule as AtkFiredDamageUp, gated on the poison debuff flag.
    /// </summary>
    private IEnumerator AtkPosionedDamageUp(HeroManager target, int value, bool show = false, float value2 = 0)
    {
        target.DataManager.CheckBeforePassDamage += (myowner, y, z, u) =>
        {
            if (myowner.RoleData.Target.RoleData.HasDebuffPoinson)
            {
                double damage = myowner.RoleData.PassDamage + myowner.RoleData.Target.RoleData.ATK * value * 0.01;
                myowner.RoleData.PassDamage = (int)damage;
            }
        };
        yield break;
    }

    /// <summary>
    /// Same rule again, gated on the thunder debuff flag.
    /// </summary>
    private IEnumerator AtkThunderDamageUp(HeroManager target, int value, bool show = false, float value2 = 0)
    {

        target.DataManager.CheckBeforePassDamage += (myowner, y, z, u) =>
        {
            if (myowner.RoleData.Target.RoleData.HasDebuffThnder)
            {
                double damage = myowner.RoleData.PassDamage + myowner.RoleData.Target.RoleData.ATK * value * 0.01;
                myowner.RoleData.PassDamage = (int)damage;
            }
        };
        yield break;
    }

    private IEnumerator CriticalAdd_Change(HeroManager target, int value, bool show = false, float value2 = 0)
    {
        SkillTool.CriticalAdd_Change(target, value);
        if (!show)
        {
            yield break;
        }
        yield return new WaitForSeconds(1.5f);
        if (value > 0)
        {
            LabelManager.CriticalAdd_down(target);
        }
        else
        {
            LabelManager.CriticalAdd_up(target);
        }
    }

    private IEnumerator Critical_Change(HeroManager target, int value, bool show = false, float value2 = 0)
    {
        SkillTool.Critical_Change(target, value);
        if (!show)
        {
            yield break;
        }
        yield return new WaitForSeconds(1.5f);
        if (value > 0)
        {
            LabelManager.Critical_up(target);
        }
        else
        {
            LabelManager.Critical_down(target);
        }
    }

    private IEnumerator HpMax_Change(HeroManager owner, int value, bool show = false, float value2 = 0)
    {
        SkillTool.HpMax_Change(owner, value);
        if (!show)
        {
            yield break;
        }
        yield return new WaitForSeconds(1.5f);
        if (value >= 0)
        {
            LabelManager.Hp_up(owner);
        }
        else
        {
            LabelManager.Hp_down(owner);
        }
    }

    /// <summary>
    /// Heals on a timer that never ends on its own: every durtime seconds it stops for good once
    /// the owner is dead, and skips the tick while the game is won or over, while
    /// DataSource.AnimationTimeNor is false, or while Hp is not positive. It heals only when Hp is
    /// more than 10 below HpMax, by value1 percent of HpMax: HpMax 1000 and value1 5 give 50 per
    /// tick. Disabling or destroying this GameObject also stops it.
    /// </summary>
    private IEnumerator SHealHp(HeroManager owner, int value1, bool show = false, float durtime = 0)
    {
        while (true)
        {
            yield return new WaitForSeconds(durtime);
            if (owner.State == HeroManager.MyState.Die)
            {
                yield break;
            }
            if (owner.GameManager.GameWin || owner.GameManager.GameOver || !DataSource.AnimationTimeNor)
            {
                continue;
            }
            if (owner.RoleData.Hp <= 0)
            {
                continue;
            }
            if (owner.RoleData.Hp < owner.RoleData.HpMax - 10)
            {
                var value = (int)(owner.RoleData.HpMax * value1 * 0.01f);
                SkillTool.HpRecover(owner, value, null);
                BuffSystem.AddBuff_EffectHp(owner, 0);
            }
        }
    }

    /// <summary>
    /// Adds value as a fraction (value 10 adds 0.1) and hooks SkillItem.AtkXiXue after each hit;
    /// Setup must have set SkillItem, and each call adds the handler again.
    /// </summary>
    private IEnumerator Xixue(HeroManager owner, int value, bool show = false, float time = 0)
    {
        owner.RoleData._aXiXue += value * 0.01f;
        owner.DataManager.CheckAfterHitEnemy += this.SkillItem.AtkXiXue;
        yield break;
    }

    /// <summary>
    /// Raises the poison odds by value and hooks SkillItem's poison handler after each hit; the
    /// ice, fire and thunder versions below follow the same pattern.
    /// </summary>
    private IEnumerator AtkAddPoinson(HeroManager owner, int value, bool show = false, float time = 0)
    {
        owner.GetComponent<RoleData>().OddsPoison += value;
        owner.GetComponent<DataManager>().CheckAfterHitEnemy += this.SkillItem.AddAttackBuffPoison;
        yield break;
    }

    private IEnumerator AtkAddIce(HeroManager owner, int value, bool show = false, float time = 0)
    {
        owner.GetComponent<RoleData>().OddsIce += value;
        owner.GetComponent<DataManager>().CheckAfterHitEnemy += this.SkillItem.AddAttackBuffIce;
        yield break;
    }

    private IEnumerator AtkAddFire(HeroManager owner, int value, bool show = false, float time = 0)
    {
        owner.GetComponent<RoleData>().OddsFire += value;
        owner.GetComponent<DataManager>().CheckAfterHitEnemy += this.SkillItem.AddAttackBuffFire;
        yield break;
    }

    private IEnumerator AtkAddThunder(HeroManager owner, int value, bool show = false, float time = 0)
    {
        owner.GetComponent<RoleData>().OddsThunder += value;
        owner.GetComponent<DataManager>().CheckAfterHitEnemy += this.SkillItem.AddAttackBuffThunder;
        yield break;
    }

    /// <summary>
    /// Maps each config effect type to its coroutine; a type not listed here gives null.
    /// </summary>
    private BuffDelegate GetDelegate(LianXieEffectType type)
    {
        switch (type)
        {
            case LianXieEffectType.Atk:
                    return Atk_ChangePoint;
            case LianXieEffectType.Critical:
                return Critical_Change;

            case LianXieEffectType.CriticalAdd:
                return CriticalAdd_Change;

            case LianXieEffectType.Dodge:
                return Dodge_Change;

            case LianXieEffectType.Hp:
                return HpMax_Change;

            case LianXieEffectType.ArkSpeed:
                return Atks_Change;

            case LianXieEffectType.Burn:
                return AtkAddFire;

            case LianXieEffectType.Frozen:
                return AtkAddIce;

            case LianXieEffectType.Paralysis:
                return AtkAddThunder;

            case LianXieEffectType.Poison:
                return AtkAddPoinson;

            case LianXieEffectType.SubDamageUp:
                return SubDamage;

            case LianXieEffectType.SuckHp:
                return Xixue;

            case LianXieEffectType.HpReturn:
                return SHealHp;

            case LianXieEffectType.DefenseAdd:
                return DefUp;

            case LianXieEffectType.MethodAdd:
                return SkillPowerUp;

            case LianXieEffectType.HitAdd:
                return HitUp;

            case LianXieEffectType.AbnormalState:
                return MianYiDebuff;

            case LianXieEffectType.AttackQiLow:
                return AtkLowHp;

            case LianXieEffectType.PriorityBurning:
                return AtkFiredDamageUp;

            case LianXieEffectType.PriorityPoisoning:
                return AtkPosionedDamageUp;

            case LianXieEffectType.PriorityParalysis:
                return AtkThunderDamageUp;

            case LianXieEffectType.Antiknock:
                return AntiCritUp;
        }
        return null;
    }

    /// <summary>
    /// Returns the same LianxieAllInOne action for any hero; o is not read.
    /// </summary>
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> GetLianXieJiNeng(HeroManager o)
    {
        Action<HeroManager, DataManager, RoleData, List<HeroManager>> action = LianxieAllInOne;
        return action;
    }

    /// <summary>
    /// Must run before any effect that subscribes SkillItem handlers, since those handlers are read
    /// from this field.
    /// </summary>
    public void Setup()
    {
        SkillItem = gameObject.GetComponent<SkillItem>();
    }
}
