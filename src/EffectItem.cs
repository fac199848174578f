using System.Collections;
using UnityEngine;

/// <summary>
/// 技能特效: a pooled skill effect. EffectGo plays it in place, EffectShot flies it at the target;
/// either goes back to the pool named MyPoolName when done.
/// </summary>
public class EffectItem : MonoBehaviour
{
    public string MyPoolName;
    public HeroManager SourceObj;
    public HeroManager Target;
    public float LifeTime = 2f;
    public float ShotSpeed = 40f;

    /// <summary>
    /// recycle: the effect returns to its pool after LifeTime; otherwise its caller returns it.
    /// </summary>
    public void EffectGo(HeroManager source, bool recycle, HeroManager target)
    {
        SourceObj = source;
        Target = target;
        StopAllCoroutines();
        if (recycle)
        {
            StartCoroutine(BackLater(LifeTime));
        }
    }

    /// <summary>
    /// hit: on arrival the source's skill lands on the target.
    /// </summary>
    public void EffectShot(HeroManager source, bool hit, HeroManager target)
    {
        if (source != null)
        {
            SourceObj = source;
        }
        if (target != null)
        {
            Target = target;
        }
        StopAllCoroutines();
        StartCoroutine(Fly(hit));
    }

    IEnumerator Fly(bool hit)
    {
        Vector3 pos = transform.position;
        transform.parent = null;
        transform.position = pos;
        while (!BuffSystem.IsDead(Target))
        {
            Vector3 to = Target.Transform.position;
            to.z = pos.z;
            if (Vector3.Distance(pos, to) < 0.5f)
            {
                break;
            }
            if (DataSource.AnimationTimeNor)
            {
                pos = Vector3.MoveTowards(pos, to, ShotSpeed * Time.deltaTime);
                transform.position = pos;
            }
            yield return null;
        }
        if (hit && SourceObj != null && !BuffSystem.IsDead(Target))
        {
            SourceObj.SkillManager.MySkillHit(Target);
        }
        Back();
    }

    IEnumerator BackLater(float time)
    {
        yield return new WaitForSeconds(time);
        Back();
    }

    void Back()
    {
        BreedPool pool = string.IsNullOrEmpty(MyPoolName) ? null : Breed.Instance().Get(MyPoolName);
        if (pool != null)
        {
            pool.Unspawn(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
