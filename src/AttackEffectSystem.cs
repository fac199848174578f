/*
 * Spawns the pooled Hurt1 spark just in front of a living target and returns it half a second
 * later through a coroutine run on the target; nothing is spawned when the target is dead or the
 * pool is missing.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 受击表现: the hit spark on a hero struck by a fighter
/// </summary>
public static class AttackEffectSystem
{
    public static void GoHurtEffect_Fighter(HeroManager target)
    {
        if (BuffSystem.IsDead(target))
        {
            return;
        }
        BreedPool pool = Breed.Instance().Get("Hurt1");
        if (pool == null)
        {
            return;
        }
        GameObject effect = pool.Spawn(target.Transform.position + new Vector3(0, 0, -1), Quaternion.Euler(Vector3.zero), null, false);
        if (effect != null)
        {
            target.StartCoroutine(Back(pool, effect, 0.5f));
        }
    }

    static IEnumerator Back(BreedPool pool, GameObject effect, float time)
    {
        yield return new WaitForSeconds(time);
        pool.Unspawn(effect);
    }
}
