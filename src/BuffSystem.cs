using System.Collections.Generic;
using UnityEngine;

// Buff系统: puts the timed states (冰冻, 灼烧, 震慑, 中毒, 护盾) and the effect shows on a hero.
// Each is a Buff component on an effect object from the pool named after it.
public static class BuffSystem
{
    // the newest shield of each hero: only it clears the hero's shield value when it ends
    static Dictionary<HeroManager, Buff> shields = new Dictionary<HeroManager, Buff>();

    public static void AddBuff_Ice(HeroManager target, int addTime = 0)
    {
        if (!CanTake(target, target != null && target.RoleData.CanFrozen, target != null ? target.RoleData.OddsImmuneIce : 0))
        {
            return;
        }
        AddDebuff(target, Buff.BuffType.Ice, target.RoleData.DebuffIce, DataSource.IceDuration + addTime, "BuffIce");
    }

    public static void AddBuff_Fire(HeroManager target, int addTime = 0)
    {
        if (!CanTake(target, target != null && target.RoleData.CanFired, target != null ? target.RoleData.OddsImmuneFire : 0))
        {
            return;
        }
        AddDebuff(target, Buff.BuffType.Fire, target.RoleData.DebuffFire, DataSource.FireDuration + addTime, "BuffFire");
    }

    public static void AddBuff_Thunder(HeroManager target, int addTime = 0)
    {
        if (!CanTake(target, target != null && target.RoleData.CanThundered, target != null ? target.RoleData.OddsImmuneThunder : 0))
        {
            return;
        }
        AddDebuff(target, Buff.BuffType.Thunder, target.RoleData.DebuffThunder, DataSource.ThunderDaration + addTime, "BuffElectricity");
    }

    public static void AddBuff_Poinson(HeroManager target, int addTime = 0)
    {
        if (!CanTake(target, target != null && target.RoleData.CanPoisoned, target != null ? target.RoleData.OddsImmunePoison : 0))
        {
            return;
        }
        AddDebuff(target, Buff.BuffType.Poinson, target.RoleData.DebuffPoint, DataSource.PosionDuration + addTime, "BuffPoison");
    }

    // 血量回复表现
    public static void AddBuff_EffectHp(HeroManager target, int addTime = 0)
    {
        if (IsDead(target))
        {
            return;
        }
        Make(target, Buff.BuffType.EffectHp, 1f + addTime, "HpRecover", true);
    }

    // 攻击加成表现
    public static void AddBuff_AtkUp(HeroManager target, int durTime)
    {
        if (IsDead(target))
        {
            return;
        }
        Make(target, Buff.BuffType.AtkUp, durTime, "AtkUp", true);
    }

    // 护盾: the shield value sits in RoleData.Shield; it is cleared when the time runs out
    public static GameObject AddBuff_Shield(HeroManager target, int durTime)
    {
        Buff buff = Make(target, Buff.BuffType.Shield, durTime, "Shield", true);
        shields[target] = buff;
        return buff.gameObject;
    }

    // Boss脚下光环, kept while the boss lives
    public static void AddBossRing(HeroManager target)
    {
        Make(target, Buff.BuffType.BossRing, -1f, "BossRing", true);
    }

    // 死亡灵魂: stays where the hero fell
    public static void AddDeath(HeroManager target, int durTime)
    {
        Make(target, Buff.BuffType.Death, durTime, "Death", false);
    }

    public static bool IsDead(HeroManager target)
    {
        return target == null || target.RoleData == null || target.State == HeroManager.MyState.Die || !target.gameObject.activeInHierarchy;
    }

    // true when a shield buff ending now is the hero's newest shield
    public static bool EndShield(HeroManager target, Buff buff)
    {
        Buff last;
        if (target != null && shields.TryGetValue(target, out last) && last == buff)
        {
            shields.Remove(target);
            return true;
        }
        return false;
    }

    static bool CanTake(HeroManager target, bool canTake, int oddsImmune)
    {
        if (IsDead(target) || !canTake)
        {
            return false;
        }
        // 免疫率: a percent chance to shake the state off
        return oddsImmune <= 0 || Random.Range(0, 100) >= oddsImmune;
    }

    static void AddDebuff(HeroManager target, Buff.BuffType type, Buff current, float duration, string poolName)
    {
        // A state already on the hero is not stacked; it only runs on for the longer time.
        if (current != null && !current.Ended)
        {
            current.Extend(duration);
            return;
        }
        Make(target, type, duration, poolName, true);
    }

    static Buff Make(HeroManager target, Buff.BuffType type, float duration, string poolName, bool follow)
    {
        Transform parent = follow ? target.Transform : null;
        Vector3 pos = target.Transform.position + new Vector3(0, 0, -1);
        GameObject go = null;
        BreedPool pool = Breed.Instance().Get(poolName);
        if (pool != null)
        {
            go = pool.Spawn(pos, Quaternion.Euler(Vector3.zero), parent, false);
        }
        if (go == null)
        {
            pool = null;
            go = new GameObject(poolName);
            go.transform.parent = parent;
            go.transform.position = pos;
        }
        Buff buff = go.GetComponent<Buff>();
        if (buff == null)
        {
            buff = go.AddComponent<Buff>();
        }
        buff.Begin(type, target, duration, pool);
        return buff;
    }
}
