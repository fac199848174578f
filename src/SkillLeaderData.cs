/*
 * Turns a hero's leader skill configuration into stat changes and event handlers on a chosen group
 * of allied heroes. A caller takes the delegate from GetLeaderSkill and invokes it with an owner.
 * LeaderAllInOne then reads the owner's SkillLeader config, picks the effect method by SkillViceId
 * through GetMyLeaderSkill, and picks the target group by SkillTargetType through TargetHeros. The
 * effect runs with the first two SkillDataLeader values; some effects change RoleData fields
 * directly, while others subscribe handlers to the targets' DataManager events or start coroutines
 * on this component. Target groups are lazy LINQ queries over the owner's team list, so they are
 * evaluated only when the effect enumerates them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 统帅技能管理类
/// </summary>
public class SkillLeaderData : MonoBehaviour
{

    /// <summary>
    /// Supplies the handler methods (AtkXiXue and the AddAttackBuff family) that several effects
    /// subscribe to the targets' CheckAfterHitEnemy event.
    /// </summary>
    public SkillItem SkillItem;
    /// <summary>
    /// Holds the delegate last handed out by GetLeaderSkill; it is always LeaderAllInOne bound to
    /// this instance.
    /// </summary>
    private Action<HeroManager, DataManager, RoleData, List<HeroManager>> Skill;

    /// <summary>
    /// Shared state between GetMyLeaderSkill, which writes it, and LeaderAllInOne, which invokes it
    /// right after, so the two calls must stay in that order.
    /// </summary>
    private Action<HeroManager, int, int, IEnumerable<HeroManager>> MyLeaderSkill;

    public SkillLeaderData()
    {

    }

    public void Setup()
    {
        
    }

    /// <summary>
    /// 获取统帅技能
    /// </summary>
    /// <param name="o">自己</param>
    public Action<HeroManager, DataManager, RoleData, List<HeroManager>> GetLeaderSkill(HeroManager o)
    {
        // The returned delegate is bound to this component, so coroutines started by the effects
        // run on this MonoBehaviour; the parameter o is not read.
        Skill = LeaderAllInOne;
        return Skill;
    }

    /// <summary>
    /// 根据统帅类型，选择目标英雄，然后将技能赋予
    /// </summary>
    /// <param name="owner">自己</param>
    /// <param name="roleData">英雄类别</param>
    /// <param name="target">目标类别</param>
    private void LeaderAllInOne(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> target)
    {

        // The config comes from the owner's RoleData, not from the roleData argument; the
        // dataManager and target arguments are not read either.
        SkillConfig sc = owner.RoleData.SkillLeader;
        // Must run before the invocation below, since it sets the MyLeaderSkill field that is then
        // called.
        GetMyLeaderSkill(sc.SkillViceId);


        // For a target type outside 0 to 12 this is null. Otherwise it is a deferred query, so no
        // team entry is read until the effect's foreach runs.
        IEnumerable<HeroManager> Hero = TargetHeros(owner, sc.SkillTargetType);

        if (MyLeaderSkill != null)
        {
           
            // SkillDataLeader needs at least two entries. Index 0 becomes value1 and index 1
            // becomes value2 of the effect, and many effects ignore value2.
            MyLeaderSkill(owner, owner.RoleData.SkillDataLeader[0], owner.RoleData.SkillDataLeader[1], Hero);
        }
        // Records which effect and which target group were applied, after the effect has already
        // run.
        owner.RoleData.LeaderNum = sc.SkillViceId;
        owner.RoleData.LeaderTargetNum = sc.SkillTargetType;
    }


    /// <summary>
    /// 搜集技能目标的英雄
    /// </summary>
    /// <param name="owner">自己</param>
    /// <param name="num">目标类别编号</param>
    private IEnumerable<HeroManager> TargetHeros(HeroManager owner, int num)
    {
        // Maps target type numbers 0 to 12 to a team subset; for example, 3 selects the column
        // around the owner's seat and 8 selects team entries whose Character is 2.
        switch (num)
        {
            case 0:
                return GetMyHero(owner);
            case 1:
                return GetMyHeros(owner);
            case 2:
                return GetRowHeros(owner);
            case 3:
                return GetColumnHeros(owner);
            case 4:
                return GetFrontHeros(owner);
            case 5:
                return GetMyHerosInFemale(owner);
            case 6:
                return GetMyHerosInWarrior(owner);
            case 7:
                return GetMyHerosInAncher(owner);
            case 8:
                return GetMyHerosInMage(owner);
            case 9:
                return GetMyHerosInShu(owner);
            case 10:
                return GetMyHerosInWei(owner);
            case 11:
                return GetMyHerosInWu(owner);
            case 12:
                return GetMyHerosInQun(owner);
        }
        // Reached for any number not handled in the switch.
        return null;
    }

    /// <summary>
    /// 目标为自己
    /// </summary>
    /// <param name="owner">自己</param>
    private IEnumerable<HeroManager> GetMyHero(HeroManager owner)
    {
        // A single-element list, so the effect applies to the owner alone, whatever TargetNum is.
        List<HeroManager> list = new List<HeroManager>() { owner };
        return list;
    }

    /// <summary>
    /// 目标为竖排英雄
    /// </summary>
    /// <param name="owner">自己</param>
    private IEnumerable<HeroManager> GetColumnHeros(HeroManager owner)
    {
        List<HeroManager> myHeros = owner.RoleData.Team.MyHeros;
        // Keeps only entries whose index is at most TargetNum, stopping at the first index past
        // it, then the owner's seat and the seats three higher and lower. With Seat 1, seats 1 and 4 are
        // kept. The query is lazy, so TargetNum and seats are read when the caller enumerates, not
        // here.
        var enumerable = myHeros.TakeWhile((hero, index) => index <= owner.RoleData.TargetNum).Where(x => x.RoleData.Seat == (owner.RoleData.Seat + 3) || x.RoleData.Seat == (owner.RoleData.Seat - 3) || x.RoleData.Seat == owner.RoleData.Seat);

        return enumerable;
    }

    /// <summary>
    /// 目标为横排英雄
    /// </summary>
    /// <param name="owner">自己</param>
    private IEnumerable<HeroManager> GetRowHeros(HeroManager owner)
    {
        // Keeps the first TargetNum + 1 team entries that share the owner's Row, the owner
        // included when it falls in that range. For example, with TargetNum 2 only indexes 0 to 2
        // are checked.
        List<HeroManager> myHeros = owner.RoleData.Team.MyHeros;
        var enumerable = myHeros.TakeWhile((hero, index) => index <= owner.RoleData.TargetNum).Where(x => x.RoleData.Row == owner.RoleData.Row);

        return enumerable;
    }

    /// <summary>
    /// 目标为前排英雄
    /// </summary>
    /// <param name="owner">自己</param>
    private IEnumerable<HeroManager> GetFrontHeros(HeroManager owner)
    {
        // Keeps entries within the first TargetNum + 1 indexes whose Seat is 1 or 4, whatever the
        // owner's own seat.
        List<HeroManager> myHeros = owner.RoleData.Team.MyHeros;
        var enumerable = myHeros.TakeWhile((hero, i) => i <= owner.RoleData.TargetNum).Where(x => x.RoleData.Seat == 1 || x.RoleData.Seat == 4);
        
        return enumerable;
    }

    /// <summary>
    /// 目标为全体英雄
    /// </summary>
    /// <param name="owner">自己</param>
    private IEnumerable<HeroManager> GetMyHeros(HeroManager owner)
    {
        // The index predicate makes this the first TargetNum + 1 entries. For example, TargetNum 4
        // on a team of 6 yields indexes 0 to 4, and a negative TargetNum yields nothing.
        List<HeroManager> myHeros = owner.RoleData.Team.MyHeros;
        var enumerable = myHeros.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum);

        return enumerable;
    }

        private IEnumerable<HeroManager> GetMyHerosInShu(HeroManager owner)
    {
        // Same index window as GetMyHeros, then filtered to Country 1.
        List<HeroManager> list = owner.RoleData.Team.MyHeros;
        var enumerable = list.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x => x.RoleData.Country == 1);

        return enumerable;
    }

    private IEnumerable<HeroManager> GetMyHerosInWei(HeroManager owner)
    {
        // Same index window, filtered to Country 3.
        List<HeroManager> list = owner.RoleData.Team.MyHeros;
        var enumerable = list.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x => x.RoleData.Country == 3);

        return enumerable;
    }

    private IEnumerable<HeroManager> GetMyHerosInWu(HeroManager owner)
    {
        // Same index window, filtered to Country 2.
        List<HeroManager> list = owner.RoleData.Team.MyHeros;
        var enumerable = list.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x => x.RoleData.Country == 2);

        return enumerable;
    }

    private IEnumerable<HeroManager> GetMyHerosInQun(HeroManager owner)
    {
        // Same index window, filtered to Country 4.
        List<HeroManager> list = owner.RoleData.Team.MyHeros;
        var enumerable = list.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x => x.RoleData.Country == 4);

        return enumerable;
    }

    private IEnumerable<HeroManager> GetMyHerosInFemale(HeroManager owner)
    {
        // Same index window, filtered to Sex 1.
        List<HeroManager> list = owner.RoleData.Team.MyHeros;
        var enumerable = list.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x => x.RoleData.Sex == 1);

        return enumerable;
    }

    private IEnumerable<HeroManager> GetMyHerosInAncher(HeroManager owner)
    {
        // Same index window, filtered to Character 1.
        List<HeroManager> list = owner.RoleData.Team.MyHeros;
        var enumerable = list.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x => x.RoleData.Character == 1);

        return enumerable;
    }

    private IEnumerable<HeroManager> GetMyHerosInMage(HeroManager owner)
    {
        // Same index window, filtered to Character 2.
        List<HeroManager> list = owner.RoleData.Team.MyHeros;
        var enumerable = list.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x => x.RoleData.Character == 2);

        return enumerable;
    }

    private IEnumerable<HeroManager> GetMyHerosInWarrior(HeroManager owner)
    {
        // Same index window, filtered to Character 0.
        List<HeroManager> list = owner.RoleData.Team.MyHeros;
        var enumerable = list.TakeWhile((heroManager, index) => index <= owner.RoleData.TargetNum).Where(x => x.RoleData.Character == 0);

        return enumerable;
    }

    //=============================================================统帅技能，数据类
    //=============================================================
    //=============================================================
    /// <summary>
    /// 统帅技能1：全体护佑生命上限上限
    /// </summary>
    /// <param name="value1">value1为攻击力提升百分比</param>
    /// <param name="value2">value2为生命值提升百分比</param>
    private void AtkHpUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        // Each target gets both changes, value1 through ATK_ChangePoint and value2 through
        // HpMax_Change, in that order.
        foreach (HeroManager h in target)
        {
            SkillTool.ATK_ChangePoint(h, value1);
            SkillTool.HpMax_Change(h, value2);
        }
        
    }

    /// <summary>
    /// 统帅技能2：全体防御增加
    /// </summary>
    /// <param name="value1">value1为防御增加值</param>
    /// <param name="value2">value2无</param>
    private void DefUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Adds the raw value1 to DF. There is no percentage step, and a negative value lowers
            // defence.
            h.RoleData.DF = h.RoleData.DF + value1;
        }
    }

    /// <summary>
    /// 统帅技能3：全体技能攻击增加
    /// </summary>
    /// <param name="value1">value1为技能攻击增加值</param>
    /// <param name="value2">value2无</param>
    private void SkillPowerUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Adds value1 straight to SkillPower.
            h.RoleData.SkillPower = h.RoleData.SkillPower + value1;
        }
    }

    /// <summary>
    /// 统帅技能4：全体免暴增加
    /// </summary>
    /// <param name="value1">value1为免暴增加值</param>
    /// <param name="value2">value2无</param>
    private void AntiCritUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Adds value1 straight to AntiCritical.
            h.RoleData.AntiCritical = h.RoleData.AntiCritical + value1;
        }
    }

    /// <summary>
    /// 统帅技能5：全体物理命中增加
    /// </summary>
    /// <param name="value1">value1为命中增加值</param>
    /// <param name="value2">value2无</param>
    private void HitUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Adds value1 straight to Hit.
            h.RoleData.Hit = h.RoleData.Hit + value1;
        }
    }

    /// <summary>
    /// 统帅技能6：全体技能CD降低
    /// </summary>
    /// <param name="value1">value1为CD降低值</param>
    /// <param name="value2">value2无</param>
    private void SubCd(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // The cooldown reduction amount is passed through unchanged; value2 is not used.
            SkillTool.SubCD_Point(h, value1);
        }
    }

    /// <summary>
    /// 统帅技能7：全体反弹伤害
    /// </summary>
    /// <param name="value1">value1无</param>
    /// <param name="value2">value2无</param>
    private void GiveBack(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // The same handler is attached to both CheckDF and CheckSkillDF, so the reflection
            // logic in SGiveBackAtk runs on either event; value1 and value2 play no part.
            h.DataManager.CheckDF += SGiveBackAtk;
            h.DataManager.CheckSkillDF += SGiveBackAtk;
        }
    }

    public  void SGiveBackAtk(HeroManager owner, DataManager dataManager, RoleData roleData, List<HeroManager> targetList)
    {
        // Returns early when the defender's RoleData holds no damage source.
        HeroManager target = owner.RoleData.DamageSource;
        if (target == null)
        {
            return;
        }
        // The reflected amount is a percentage of the attacker's MakeDamage. For example,
        // SkillDataSpecial[0] of 30 and MakeDamage of 200 give 60. The (int) cast below truncates
        // any fraction.
        double num = roleData.SkillDataSpecial[0] * 0.01f * roleData.DamageSource.RoleData.MakeDamage;

        // The reflection is delayed through a coroutine on this component, so it only happens
        // while this component's GameObject stays active.
        StartCoroutine(ISGiveBackAtk(owner, target, (int)num));
    }

    IEnumerator ISGiveBackAtk(HeroManager owner, HeroManager target, int value)
    {
        // A fixed 0.2 second wait before the reflected damage is applied.
        yield return new WaitForSeconds(0.2f);
        // Target is the hero that dealt the damage, and owner is passed as the source of the
        // reflected amount.
        SkillTool.ReflactionHp(target, value, owner);
    }
    /// <summary>
    /// 统帅技能8：全体技能攻击速度加成
    /// </summary>
    /// <param name="value1">value1为技能攻击速度加成</param>
    /// <param name="value2">value2无</param>
    private void AtksUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Passes value1 to the attack speed change unchanged.
            SkillTool.ATKS_Change(h, value1);
        }
    }

    /// <summary>
    /// 统帅技能9：全体物理攻击吸血效果
    /// </summary>
    /// <param name="value1">百分之</param>
    private void XiXue(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // value1 is a whole percentage turned into a fraction and added on. For example, 20
            // adds 0.2 to _aXiXue, and it stacks with earlier amounts.
            h.RoleData._aXiXue = h.RoleData._aXiXue + ((float)value1 * 0.01f);
            // The lifesteal itself happens in SkillItem.AtkXiXue on every CheckAfterHitEnemy
            // event; the field above only sets the rate.
            h.DataManager.CheckAfterHitEnemy += SkillItem.AtkXiXue;
        }
    }

    /// <summary>
    /// 统帅技能10：全体闪避提升
    /// </summary>
    /// <param name="value1">value1为闪避百分比</param>
    /// <param name="value2">value2为无</param>
    private void DodgeUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // value1 goes to Dodge_Change as is.
            SkillTool.Dodge_Change(h, value1);
        }
    }

    /// <summary>
    /// 统帅技能11：全体不会中毒
    /// </summary>
    /// <param name="value1">value1无</param>
    /// <param name="value2">value2无</param>
    private void CantPosioned(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Sets the flag to false only; nothing here sets it back to true.
            h.RoleData.CanPoisoned = false;
        }
    }

    /// <summary>
    /// 统帅技能12：不会冰冻
    /// </summary>
    /// <param name="value1">value1无</param>
    /// <param name="value2">value2无</param>
    private void CantFrozen(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Same pattern as CantPosioned, for CanFrozen.
            h.RoleData.CanFrozen= false;
        }
    }

    /// <summary>
    /// 统帅技能13：不会雷击
    /// </summary>
    /// <param name="value1">value1无</param>
    /// <param name="value2">value2无</param>
    private void CantThundered(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Same pattern, for CanThundered.
            h.RoleData.CanThundered = false;
        }
    }

    /// <summary>
    /// 统帅技能14：不会灼烧
    /// </summary>
    /// <param name="value1">value1无</param>
    /// <param name="value2">value2无</param>
    private void CantFired(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Same pattern, for CanFired.
            h.RoleData.CanFired = false;
        }
    }

    /// <summary>
    /// 统帅技能15：击杀目标回复已损失生命值
    /// </summary>
    /// <param name="value1">value1为回血比例</param>
    /// <param name="value2">value2无</param>
    private void KillCure(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // The lambda captures value1, so each subscriber keeps the value from the call that
            // attached it. myowner is the hero raising the event, not the leader.
            h.DataManager.CheckKillTargetNormal += (myowner, y, z, u) =>
            {
                // Skips healing when the killer itself is already dead at the moment of the kill
                // event.
                if (SkillTool.CheckHeroDie(myowner))
                {
                    return;
                }
                // value1 goes to HpRecoverHpMAXPoint.
                SkillTool.HpRecoverHpMAXPoint(myowner, value1);
            };
        }
    }

    /// <summary>
    /// 统帅技能16：增加攻击者中毒状态
    /// </summary>
    /// <param name="value1">value1为中毒率</param>
    /// <param name="value2">value2无</param>
    private void AtkAddPosion(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Raises the poison odds by value1. The handler attached next reads OddsPoison when a
            // hit lands.
            h.RoleData.OddsPoison = h.RoleData.OddsPoison + value1;
            h.DataManager.CheckAfterHitEnemy += SkillItem.AddAttackBuffPoison;
        }
    }
    
    /// <summary>
    /// 统帅技能17：增加攻击者雷击状态
    /// </summary>
    /// <param name="value1">value1为雷击率</param>
    /// <param name="value2">value2无</param>
    private void AtkAddThunder(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Raises OddsThunder by value1 for use by AddAttackBuffThunder after each hit.
            h.RoleData.OddsThunder = h.RoleData.OddsThunder + value1;
            h.DataManager.CheckAfterHitEnemy += SkillItem.AddAttackBuffThunder;
        }
    }

    /// <summary>
    /// 统帅技能18：增加攻击者冰冻状态
    /// </summary>
    /// <param name="value1">value1为冰冻率</param>
    /// <param name="value2">value2无</param>
    private void AtkAddIce(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Raises OddsIce by value1 for use by AddAttackBuffIce after each hit.
            h.RoleData.OddsIce = h.RoleData.OddsIce + value1;
            h.DataManager.CheckAfterHitEnemy += SkillItem.AddAttackBuffIce;
        }
    }

    /// <summary>
    /// 统帅技能19：增加攻击者灼烧状态
    /// </summary>
    /// <param name="value1">value1为灼烧率</param>
    /// <param name="value2">value2无</param>
    private void AtkAddFire(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Raises OddsFire by value1 for use by AddAttackBuffFire after each hit.
            h.RoleData.OddsFire = h.RoleData.OddsFire + value1;
            h.DataManager.CheckAfterHitEnemy += SkillItem.AddAttackBuffFire;
        }
    }

    /// <summary>
    /// 统帅技能20：暴击时加成目标当前生命值
    /// </summary>
    /// <param name="value1">value1为当前生命值加成比例</param>
    /// <param name="value2">value2无</param>
    private void CriticalWithTargetCurrentHp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Runs on each critical of the subscribed hero and uses that hero's current Target.
            h.DataManager.CheckCritical += (myowner, y, z, u) =>
            {
                // Adds a share of the target's current Hp to the pending damage. For example,
                // PassDamage 100, target Hp 500 and value1 10 give 100 + 50 = 150.
                double num = myowner.RoleData.PassDamage + myowner.RoleData.Target.RoleData.Hp * value1 * 0.01;
                // The cast truncates, so 150.9 would become 150.
                myowner.RoleData.PassDamage = (int)num;
            };
        }
    }

    /// <summary>
    /// 统帅技能21：暴击时加成目标最大生命值
    /// </summary>
    /// <param name="value1">value1为最大生命值加成比例</param>
    /// <param name="value2">value2无</param>
    private void CriticalWithTargetMaxHp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            h.DataManager.CheckCritical += (myowner, y, z, u) =>
            {
                // Same as the current-Hp version but uses Hp_Max. For example, PassDamage 100,
                // Hp_Max 2000 and value1 5 give 200.
                double num = myowner.RoleData.PassDamage + myowner.RoleData.Target.RoleData.Hp_Max * value1 * 0.01;
                myowner.RoleData.PassDamage = (int)num;
            };
        }
    }

    /// <summary>
    /// 统帅技能22：暴击时增加概率雷击并提升暴击
    /// </summary>
    /// <param name="value1">value1为雷击概率</param>
    /// <param name="value2">value2为暴击率提升</param>
    private void AfterCriticalAddThunderAndCritical(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // One flag per target, captured by that target's lambda, so each hero's first critical
            // triggers the bonus independently of the others.
            bool applied = false;
            // The first critical adds value1 to OddsThunder, the thunder handler and value2 more
            // critical chance; later criticals add nothing more.
            h.DataManager.CheckCritical += (me, y, z, u) =>
            {
                if (applied)
                {
                    return;
                }
                applied = true;
                
                me.RoleData.OddsThunder = me.RoleData.OddsThunder + value1;
                me.DataManager.CheckAfterHitEnemy += SkillItem.AddAttackBuffThunder;
                SkillTool.CriticalAdd_Change(me, value2);
            };
        }
    }

    /// <summary>
    /// 统帅技能23：损血来换取冰冻概率
    /// </summary>
    /// <param name="value1">损血量</param>
    /// <param name="value2">冰冻概率</param>
    private void HpDownAtkAddIce(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // Passes the negated value1, so the hit-point change goes the other way from a heal.
            // The ice odds and handler below are added regardless of the outcome.
            SkillTool.HpRecoverHpMAXPoint(h, -value1);
            h.RoleData.OddsIce = h.RoleData.OddsIce + value2;
            h.DataManager.CheckAfterHitEnemy += SkillItem.AddAttackBuffIce;
        }
    }

    /// <summary>
    /// 统帅技能24：不是武将的话就可以击杀
    /// </summary>
    /// <param name="value1">value1为击杀概率</param>
    /// <param name="value2">value2无</param>
    private void NoWarriorBuffMage(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        // Narrows the chosen targets to Character 2, so heroes the target type picked but with
        // another Character get nothing.
        var enumerable = target.Where(x => x.RoleData.Character == 2);
        foreach (HeroManager h in enumerable)
        {
            // Each matching hero gets CanBeProOver false, and value1 is added to
            // ProfessionOverValue.
            h.RoleData.CanBeProOver = false;
            h.RoleData.ProfessionOverValue = h.RoleData.ProfessionOverValue + value1;
        }
    }

    /// <summary>
    /// 统帅技能25：不是法师的话就可以击杀
    /// </summary>
    /// <param name="value1">value1为击杀概率</param>
    /// <param name="value2">value2无</param>
    private void NoAncherBuffWarrior(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        // Same as the method above, but for Character 0.
        var enumerable = target.Where(x => x.RoleData.Character == 0);
        foreach (HeroManager h in enumerable)
        {
            h.RoleData.CanBeProOver = false;
            h.RoleData.ProfessionOverValue = h.RoleData.ProfessionOverValue + value1;
        }
    }

    /// <summary>
    /// 统帅技能26：不是刺客的话就可以击杀
    /// </summary>
    /// <param name="value1">value1为击杀概率</param>
    /// <param name="value2">value2无</param>
    private void NoMageBuffAncher(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        // Same again, for Character 1.
        var enumerable = target.Where(x => x.RoleData.Character == 1);
        foreach (HeroManager h in enumerable)
        {
            h.RoleData.CanBeProOver = false;
            h.RoleData.ProfessionOverValue = h.RoleData.ProfessionOverValue + value1;
        }
    }

    /// <summary>
    /// 统帅技能27：持续恢复生命值
    /// </summary>
    /// <param name="value1">value1为恢复血量</param>
    /// <param name="value2">value2为时间</param>
    private void CureSomeTime(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {

        foreach (HeroManager h in target)
        {
            // Starts one coroutine per target. The coroutines run on this component and keep going
            // until that hero's State is Die.
            StartCoroutine(SCureSomeTime(h, value1, value2));
        }
    }

    private IEnumerator SCureSomeTime(HeroManager hero, int value, int durtime)
    {
        while (true)
        {
            // value2 is the wait in seconds between ticks; for example, 3 heals at most once every
            // 3 seconds. A value of 0 waits about one frame per tick.
            yield return new WaitForSeconds(durtime);
            // Ends the loop for good once the hero is dead; the checks below only skip a single
            // tick.
            if (hero.State == HeroManager.MyState.Die)
            {
                yield break;
            }
            else if(hero.GameManager.GameWin || hero.GameManager.GameOver || !DataSource.AnimationTimeNor)
            {
                // Skips the tick, but keeps looping, while the game is won, over, or
                // DataSource.AnimationTimeNor is false.
                continue;
            }else if(hero.RoleData.Hp <= 0)
            {
                continue;
            }
            else if(hero.RoleData.Hp < hero.RoleData.HpMax - 10)
            {
                SkillTool.HpRecoverHpMAXPoint(hero, value);
                // Shows the heal effect through BuffSystem with a second argument of 0.
                BuffSystem.AddBuff_EffectHp(hero, 0);
            }

        }
    }

    /// <summary>
    /// 统帅技能28：暴击增加
    /// </summary>
    /// <param name="value1">value1为暴击率加成</param>
    /// <param name="value2">value2无</param>
    private void CriticalValueUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // value1 goes to CriticalAdd_Change unchanged.
            SkillTool.CriticalAdd_Change(h, value1);
        }
    }

    /// <summary>
    /// 统帅技能29：伤害降低
    /// </summary>
    /// <param name="value1">value1为伤害降低数值</param>
    /// <param name="value2">value2无</param>
    private void SubDamageUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // The same value1 reduces both physical and skill damage.
            SkillTool.SubPhyDamagePoint(h, value1);
            SkillTool.SubSkillDamagePoint(h, value1);
        }
    }

    /// <summary>
    /// 统帅技能30：加成普攻速度与攻击力
    /// </summary>
    /// <param name="value1">value1为普攻加成</param>
    /// <param name="value2">value2为攻击速度</param>
    private void AtkAndAtksUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // value1 changes attack and value2 changes attack speed, so both SkillDataLeader
            // entries are used.
            SkillTool.ATK_ChangePoint(h, value1);
            SkillTool.ATKS_Change(h, value2);
        }
    }

    /// <summary>
    /// 统帅技能31：击杀后回复生命值
    /// </summary>
    /// <param name="value1">value1为回复比例</param>
    /// <param name="value2">value2无</param>
    private void KillAndHeal(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            h.DataManager.CheckKillTargetNormal += (myowner, y, z, u) =>
            {
                // Reads the victim from the killer's RoleData.KillTarget when the kill event
                // fires.
                HeroManager killTarget = myowner.RoleData.KillTarget;
                // Multiplies three factors. For example, _aRecoveHp 1, BaseHp 1000 and value1 15
                // give 150 hit points.
                double num = myowner.RoleData._aRecoveHp * killTarget.RoleData.BaseHp * value1 * 0.01;
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // neighbour, rather than truncating like the casts elsewhere.
                int num2 = Convert.ToInt32(num);
                SkillTool.HpRecover(myowner, num2, null);
            };
           
        }
    }

    /// <summary>
    /// 统帅技能32：本回合回复生命值加成
    /// </summary>
    /// <param name="value1">value1为加成比例</param>
    /// <param name="value2">value2无</param>
    private void CureUp(HeroManager owner, int value1, int value2, IEnumerable<HeroManager> target)
    {
        foreach (HeroManager h in target)
        {
            // value1 goes to a_RecoverHp unchanged.
            SkillTool.a_RecoverHp(h, value1);
        }
    }
    //=============================================================辅助函数
     //=============================================================
    //=============================================================

    private void GetMyLeaderSkill(int num)
    {
        // Maps SkillViceId to an effect method. The ids do not follow the numbers in the methods'
        // summaries: for example, id 2 picks SubCd and id 29 picks DefUp.
        switch (num)
        {
            case 1:
                MyLeaderSkill = this.AtkHpUp;
                break;
            case 2:
                MyLeaderSkill = this.SubCd;
                break;
            case 3:
                MyLeaderSkill = this.GiveBack;
                break;
            case 4:
                MyLeaderSkill = this.AtksUp;
                break;
            case 5:
                MyLeaderSkill = this.XiXue;
                break;
            case 6:
                MyLeaderSkill = this.DodgeUp;
                break;
            case 7:
                MyLeaderSkill = this.CantPosioned;
                break;
            case 8:
                MyLeaderSkill = this.CantFrozen;
                break;
            case 9:
                MyLeaderSkill = this.CantThundered;
                break;
            case 10:
                MyLeaderSkill = this.CantFired;
                break;
            case 11:
                MyLeaderSkill = this.KillCure;
                break;
            case 12:
                MyLeaderSkill = this.AtkAddPosion;
                break;
            case 13:
                MyLeaderSkill = this.AtkAddThunder;
                break;
            case 14:
                MyLeaderSkill = this.AtkAddIce;
                break;
            case 15:
                MyLeaderSkill = this.AtkAddFire;
                break;
            case 16:
                MyLeaderSkill = this.CriticalWithTargetCurrentHp;
                break;
            case 17:
                MyLeaderSkill = this.CriticalWithTargetMaxHp;
                break;
            case 18:
                MyLeaderSkill = this.AfterCriticalAddThunderAndCritical;
                break;
            case 19:
                MyLeaderSkill = this.HpDownAtkAddIce;
                break;
            case 20:
                MyLeaderSkill = this.NoWarriorBuffMage;
                break;
            case 21:
                MyLeaderSkill = this.NoAncherBuffWarrior;
                break;
            case 22:
                MyLeaderSkill = this.NoMageBuffAncher;
                break;
            case 23:
                MyLeaderSkill = this.CureSomeTime;
                break;
            case 24:
                MyLeaderSkill = this.CriticalValueUp;
                break;
            case 25:
                MyLeaderSkill = this.SubDamageUp;
                break;
            case 26:
                MyLeaderSkill = this.AtkAndAtksUp;
                break;
            case 27:
                MyLeaderSkill = this.KillAndHeal;
                break;
            case 28:
                MyLeaderSkill = this.CureUp;
                break;
            case 29:
                MyLeaderSkill = this.DefUp;
                break;
            case 30:
                MyLeaderSkill = this.SkillPowerUp;
                break;
            case 31:
                MyLeaderSkill = this.HitUp;
                break;
            case 32:
                MyLeaderSkill = this.AntiCritUp;
                break;
            default:
                // Any other id gets a lambda that only logs, so MyLeaderSkill is never left null
                // and the invocation still runs without changing any hero.
                MyLeaderSkill = (a, b, c, d) => Debug.Log("统帅空空空");
                break;
        }
    }
}
