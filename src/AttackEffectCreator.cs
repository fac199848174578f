/*
 * Fires a pooled arrow from a ranged hero and deals the hit when the arrow arrives. Setup must run
 * before PreLoardArrow and Shot, because it sets the shot point and a pool name made unique by the
 * instance id. Shot settles damage, crit and the profession bonus at once. Fly then moves the
 * arrow each frame and hurts the target only if it is still alive on arrival.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 远程攻击: an archer's or mage's normal hit. Shot works the hit out at once, as the fighter's hit
/// does, and lands it when the arrow reaches the target.
/// </summary>
public class AttackEffectCreator : MonoBehaviour
{
    public GameObject PreArrow;
    public GameObject ShotPoint;
    public int ArrowLoadCount = 6;
    public float ArrowSpeed = 60f;

    private HeroManager _hero;
    private string _poolName;

    void Awake()
    {
        _hero = GetComponent<HeroManager>();
    }

    public void Setup()
    {
        if (ShotPoint == null)
        {
            Transform point = transform.Find("ShotPoint");
            if (point != null)
            {
                ShotPoint = point.gameObject;
            }
        }
        _poolName = "Arrow" + GetInstanceID();
    }

    /// <summary>
    /// 预加载箭矢
    /// </summary>
    public void PreLoardArrow()
    {
        if (PreArrow == null)
        {
            return;
        }
        Breed.Instance().Create(_poolName, PreArrow);
        BreedPool pool = Breed.Instance().Get(_poolName);
        // Create keeps an existing pool, so Clear first destroys copies from an earlier preload
        // before ArrowLoadCount fresh copies are made.
        pool.Clear();
        pool.Preload(ArrowLoadCount, DataSource.PoolTransform != null ? DataSource.PoolTransform.gameObject : null, Vector3.zero);
    }

    public void RemoveAllPrePool()
    {
        StopAllCoroutines();
        BreedPool pool = _poolName != null ? Breed.Instance().Get(_poolName) : null;
        if (pool != null)
        {
            pool.Clear();
        }
    }

    public void Shot(HeroManager target)
    {
        if (target == null)
        {
            return;
        }
        DataManager dm = _hero.DataManager;
        RoleData rd = _hero.RoleData;
        rd.PassDamage = dm.CriticalCheck(target, _hero);
        // A hit that resolves to 0 or less still deals 1.
        if (rd.PassDamage < 1)
        {
            rd.PassDamage = 1;
        }
        if (dm.CheckProFessOver())
        {
            rd.PassDamage = dm.ProfessionOver(rd.PassDamage);
        }
        if (rd.IsCritical && dm.CheckCritical != null)
        {
            dm.CheckCritical(_hero, dm, rd, _hero.SkillTargets);
        }
        if (dm.CheckBeforePassDamage != null)
        {
            dm.CheckBeforePassDamage(_hero, dm, rd, _hero.SkillTargets);
        }
        // The damage and flags are passed by value, so later writes to rd.PassDamage do not change
        // this arrow.
        StartCoroutine(Fly(target, rd.PassDamage, rd.IsCritical, rd.IsProfessOver));
    }

    IEnumerator Fly(HeroManager target, double damage, bool critical, bool professOver)
    {
        Vector3 from = ShotPoint != null ? ShotPoint.transform.position : transform.position;
        BreedPool pool = Breed.Instance().Get(_poolName);
        // Without a pool the flight still runs as an invisible timer, and the hit still lands.
        GameObject arrow = pool != null ? pool.Spawn(from, Quaternion.Euler(Vector3.zero), null, false) : null;
        Vector3 pos = from;
        // If the target dies in flight, the loop ends, the arrow goes back to the pool and no
        // damage is dealt.
        while (!BuffSystem.IsDead(target))
        {
            Vector3 to = target.Transform.position;
            to.z = pos.z;
            // Because z was matched to the arrow's, only planar distance decides arrival.
            if (Vector3.Distance(pos, to) < 0.5f)
            {
                break;
            }
            // The arrow stands still while a big skill holds the fight.
            if (DataSource.AnimationTimeNor)
            {
                pos = Vector3.MoveTowards(pos, to, ArrowSpeed * Time.deltaTime);
                if (arrow != null)
                {
                    arrow.transform.position = pos;
                }
            }
            yield return null;
        }
        if (arrow != null)
        {
            pool.Unspawn(arrow);
        }
        if (!BuffSystem.IsDead(target))
        {
            target.DataManager.Hurt(damage, _hero, critical, professOver);
        }
    }
}
