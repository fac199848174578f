/*
 * Elemental debuff and lifesteal effects live on a scene singleton, and every effect is a handler
 * with the same parameters (owner, DataManager, RoleData, target list). Awake publishes the
 * component through the static Instance, so callers can reach it only after Unity has woken it.
 * The attack handlers use the owner's stored percentage odds and roll once for the single target
 * or once for each eligible entry in roleData.Targets. The skill handlers apply their debuff to
 * every hero in the passed list without a roll or an eligibility check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 可以被调用的所有技能、buff
/// </summary>
public class SkillItem : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so it is null until the component wakes, and if several copies exist the
    /// last one to wake replaces the others.
    /// </summary>
    public static SkillItem Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Matches the shared handler signature and has no effect.
    /// </summary>
    private void DoNone(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        
    }

    public void AtkXiXue(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Lifesteal is skipped when less than 20 HP is missing: with HpMax 100 and Hp 85 the gap
        // is 15, so nothing heals.
        if (owner.RoleData.HpMax - owner.RoleData.Hp < 20)
        {
            return;
        }
        SkillTool.HpRecover(owner, roleData.XiXue, null);
        // Runs after the heal, with 0 as its argument.
        BuffSystem.AddBuff_EffectHp(owner, 0);
    }

    public void AddAttackBuffIce(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList) {
        // The gate checks only the primary target: if it has no RoleData, cannot be frozen or is
        // already frozen, the method returns before any entry in Targets is considered.
        var target = roleData.Target.RoleData;
        if (target == null) return;
        if (!target.CanFrozen || target.HasDebuffIce) return;

        int odds = owner.RoleData.OddsIce;
        if (owner.RoleData.Character == 2 && owner.RoleData.Mode == 1)
        {
            // Integer division rounds down, so odds of 30 become 7 and odds below 4 become 0.
            odds = odds / 4;
        }
        // With no extra targets, a single roll decides for the primary target only.
        if (roleData.Targets.Count == 0)
        {
            // The integer Range excludes its upper bound and yields 0 to 99, so odds act as a
            // percent: 0 never applies and 100 or more always applies.
            int rate = UnityEngine.Random.Range(0, 100);
            if (rate < odds)
            {
                BuffSystem.AddBuff_Ice(owner.RoleData.Target, SkillTool.GetIceTime(owner));
            }
        }
        else
        {
            // Each eligible target gets its own independent roll, so several, one or none may be
            // frozen.
            foreach (var li in roleData.Targets.Where(x => x.RoleData.CanFrozen && !x.RoleData.HasDebuffIce))
            {
                if (UnityEngine.Random.Range(0, 100) < odds)
                {
                   BuffSystem.AddBuff_Ice(li, SkillTool.GetIceTime(owner));
                }
            }
        }
    }

    public void AddAttackBuffFire(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // This method finds the target's RoleData with GetComponent instead of the RoleData
        // property that the other three attack handlers read.
        var target = roleData.Target.GetComponent<RoleData>();
        if (target == null) return;
        if (!target.CanFired || target.HasDebuffFire) return;

        int odds = owner.RoleData.OddsFire;
        if (owner.RoleData.Character == 2 && owner.RoleData.Mode == 1)
        {
            odds = odds / 4;
        }
        if (roleData.Targets.Count == 0)
        {
            if (UnityEngine.Random.Range(0, 100) < odds)
            {
                BuffSystem.AddBuff_Fire(owner.RoleData.Target, SkillTool.GetFireTime(owner));
            }
        }
        else
        {
            foreach (var li in roleData.Targets.Where(x => x.RoleData.CanFired && !x.RoleData.HasDebuffFire))
            {
                if (UnityEngine.Random.Range(0, 100) < odds)
                {
                   BuffSystem.AddBuff_Fire(li, SkillTool.GetFireTime(owner));
                }
            }
        }
    }

    public void AddAttackBuffThunder(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        var target = roleData.Target.RoleData;
        if (target == null) return;
        // Same gate as ice, using the thunder flags HasDebuffThnder and CanThundered.
        if (!target.CanThundered || target.HasDebuffThnder) return;

        int odds = owner.RoleData.OddsThunder;
        if (owner.RoleData.Character == 2 && owner.RoleData.Mode == 1)
        {
            odds = odds / 4;
        }
        if (roleData.Targets.Count == 0)
        {
            
            if (UnityEngine.Random.Range(0, 100) < odds)
            {
                BuffSystem.AddBuff_Thunder(owner.RoleData.Target, SkillTool.GetThunderTime(owner));
            }
        }
        else
        {
            foreach (var li in roleData.Targets.Where(x => x.RoleData.CanThundered && !x.RoleData.HasDebuffThnder))
            {
                if (UnityEngine.Random.Range(0, 100) < odds)
                {
                   BuffSystem.AddBuff_Thunder(li, SkillTool.GetThunderTime(owner));
                }
            }
        }
    }

    public void AddAttackBuffPoison(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        var target = roleData.Target.RoleData;
        if (target == null) return;
        // Same gate, using the poison flags CanPoisoned and HasDebuffPoinson.
        if (!target.CanPoisoned || target.HasDebuffPoinson) return;

        int odds = owner.RoleData.OddsPoison;
        if (owner.RoleData.Character == 2 && owner.RoleData.Mode == 1)
        {
            odds = odds / 4;
        }
        if (roleData.Targets.Count == 0)
        {
            if (UnityEngine.Random.Range(0, 100) < odds)
            {
                BuffSystem.AddBuff_Poinson(owner.RoleData.Target, SkillTool.GetPoisonTime(owner));
                
            }
        }
        else
        {
            foreach (var li in roleData.Targets.Where(x => x.RoleData.CanPoisoned && !x.RoleData.HasDebuffPoinson))
            {
                if (UnityEngine.Random.Range(0, 100) < odds)
                {
                   BuffSystem.AddBuff_Poinson(li, SkillTool.GetPoisonTime(owner));
                }
            }
        }
    }


    // ========= 技能回合触发一次的火球结冰落雷中毒 ============

    /// <summary>
    /// 结冰Gem技能效果
    /// </summary>
    public void AddSkillBuffIce(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Walks from the last index down to 0, and an empty list does nothing. Targets are frozen
        // even if CanFrozen is false or they are already frozen, because this loop checks neither.
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            BuffSystem.AddBuff_Ice(targetList[i], SkillTool.GetIceTime(owner));
        }
    }

    public void AddSkillBuffPoison(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList) {
        // Applies poison to every listed target in reverse order, with no chance roll and no
        // poison eligibility check.
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            BuffSystem.AddBuff_Poinson(targetList[i], SkillTool.GetPoisonTime(owner));
        }
    }

    public void AddSkillBuffThunder(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            BuffSystem.AddBuff_Thunder(targetList[i], SkillTool.GetThunderTime(owner));
        }
    }

    public void AddSkillBuffFire(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        for (int i = targetList.Count - 1; i >= 0; i--)
        {
            BuffSystem.AddBuff_Fire(targetList[i], SkillTool.GetFireTime(owner));
        }
    }

}
