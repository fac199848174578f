/*
 * Runs one timed state on a hero from its own effect object. Begin records the state on the
 * target's RoleData and applies its look. Update counts down and deals damage over time. EndBuff
 * undoes what Begin did and returns the object to its pool or destroys it. Ended guards these
 * steps, so a second EndBuff does nothing and a reused object restarts only through Begin.
 */
using UnityEngine;

// 一个Buff: the state's rule while it lasts, on its effect object
public class Buff : MonoBehaviour
{
    public enum BuffType
    {
        Ice,
        Fire,
        Thunder,
        Poinson,
        EffectHp,
        AtkUp,
        Shield,
        Death,
        BossRing,
    }

    public BuffType Type;
    public HeroManager Target;
    /// <summary>
    /// Starts true so an object that has not begun does nothing in Update.
    /// </summary>
    public bool Ended = true;

    float timeLeft;
    float tickTime;
    BreedPool pool;

    public void Begin(BuffType type, HeroManager target, float duration, BreedPool fromPool)
    {
        Type = type;
        Target = target;
        // A negative duration never counts down, so the state lasts until EndBuff or the target's
        // death.
        timeLeft = duration;
        tickTime = 0;
        pool = fromPool;
        Ended = false;
        RoleData rd = target.RoleData;
        switch (type)
        {
            case BuffType.Ice:
                rd.DebuffIce = this;
                rd.HasDebuffIce = true;
                target.BuffAffect_AddIce();
                break;
            // With HpMax 2000 and FireValue 5, the burn is 100 per second; Max keeps it at least
            // 1.
            case BuffType.Fire:
                rd.DebuffFire = this;
                rd.HasDebuffFire = true;
                // 每秒烧掉生命上限的 FireValue%
                rd.StoreValueFire = Mathf.Max(1, rd.HpMax * DataSource.FireValue / 100);
                target.BuffAffect_AddIce_AddFire();
                break;
            case BuffType.Thunder:
                // 震慑: attack speed drops by ThunderValue% while it lasts
                rd.StoreValueThunder = DataSource.ThunderValue;
                // EndBuff gives back the same stored amount, so the cut and its undo match.
                SkillTool.ATKS_Change(target, -rd.StoreValueThunder);
                rd.DebuffThunder = this;
                rd.HasDebuffThnder = true;
                target.BuffAffect_AddThunder();
                break;
            case BuffType.Poinson:
                rd.DebuffPoint = this;
                rd.HasDebuffPoinson = true;
                // 每秒 PoisonValue 点伤害
                rd.StoreValuePoison = DataSource.PoisonValue;
                target.BuffAffect_AddPoinson();
                break;
        }
        UpdateHasDebuff(rd);
    }

    public void Extend(float duration)
    {
        // Extending never shortens the state: 2 seconds left and a new 5 gives 5, while 4 left and
        // a new 3 keeps 4.
        timeLeft = Mathf.Max(timeLeft, duration);
    }

    void Update()
    {
        if (Ended)
        {
            return;
        }
        bool debuff = Type == BuffType.Ice || Type == BuffType.Fire || Type == BuffType.Thunder || Type == BuffType.Poinson;
        // A Death effect outlives its dead hero; every other state ends once its target is dead.
        if (Type != BuffType.Death && BuffSystem.IsDead(Target))
        {
            EndBuff();
            return;
        }
        // States stand still while a big skill holds the fight.
        if (debuff && !DataSource.AnimationTimeNor)
        {
            return;
        }
        if (Type == BuffType.Fire || Type == BuffType.Poinson)
        {
            tickTime += Time.deltaTime;
            // Each whole second pays one tick, so a 2.3-second frame deals two ticks and carries
            // 0.3; a kill sets Ended and stops further ticks.
            while (tickTime >= 1f && !Ended)
            {
                tickTime -= 1f;
                Hurt(Type == BuffType.Fire ? Target.RoleData.StoreValueFire : Target.RoleData.StoreValuePoison);
            }
        }
        if (timeLeft < 0 || Ended)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            EndBuff();
        }
    }

    void Hurt(float val)
    {
        // The tick is truncated to an int, so 100.7 deals 100.
        Target.DataManager.BuffHurt((int)val);
        // The hero is marked dead here only when it can die; otherwise HP may stay at 0 or below
        // while the state runs on.
        if (Target.RoleData.Hp <= 0 && Target.RoleData.CanDie)
        {
            Target.State = HeroManager.MyState.Die;
            EndBuff();
        }
    }

    public void EndBuff_Shield(HeroManager hero)
    {
        if (Ended)
        {
            return;
        }
        EndBuff();
    }

    public void EndBuff()
    {
        if (Ended)
        {
            return;
        }
        Ended = true;
        bool alive = !BuffSystem.IsDead(Target);
        RoleData rd = Target != null ? Target.RoleData : null;
        switch (Type)
        {
            case BuffType.Ice:
                rd.DebuffIce = null;
                rd.HasDebuffIce = false;
                UpdateHasDebuff(rd);
                // The ice look is cleared only on a living hero; the other states clear their look
                // regardless.
                if (alive)
                {
                    Target.BuffAffect_ClearIce();
                }
                break;
            case BuffType.Fire:
                rd.DebuffFire = null;
                rd.HasDebuffFire = false;
                UpdateHasDebuff(rd);
                Target.BuffAffect_ClearIce_AddFire();
                break;
            case BuffType.Thunder:
                rd.DebuffThunder = null;
                rd.HasDebuffThnder = false;
                UpdateHasDebuff(rd);
                SkillTool.ATKS_Change(Target, rd.StoreValueThunder);
                Target.BuffAffect_ClearThunder();
                break;
            case BuffType.Poinson:
                rd.DebuffPoint = null;
                rd.HasDebuffPoinson = false;
                UpdateHasDebuff(rd);
                Target.BuffAffect_ClearPoinson();
                break;
        }
        // The object goes inactive before the shield is cleared, so RoleData.Shield lets it go.
        Release();
        // A shield replaced by a newer one ends without zeroing the shield value, which then
        // belongs to the newer shield.
        if (Type == BuffType.Shield && BuffSystem.EndShield(Target, this) && rd != null)
        {
            rd.Shield = 0;
        }
    }

    void Release()
    {
        // A pooled object goes back inactive for reuse; one made without a pool is destroyed.
        if (pool != null)
        {
            pool.Unspawn(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }

    static void UpdateHasDebuff(RoleData rd)
    {
        rd.HasDebuff = rd.HasDebuffIce || rd.HasDebuffFire || rd.HasDebuffThnder || rd.HasDebuffPoinson;
    }
}
