/*
 * Shows a pooled critical-hit label above a hero. Both entry points place it at a fixed offset,
 * choose the sprite and punch-scale it over TimePunch. When that tween ends, a coroutine waits 0.1
 * seconds, then fades alpha from 1 to 0 over TimeDisapper while rising SpeedRise units per second.
 * Finally it restores alpha and returns the object to the CriLabel pool.
 */
using UnityEngine;
using System.Collections;

public class CriticalLabelManager : MonoBehaviour
{
    public float TimePunch;
    public float TimeDisapper;
    public float SpeedRise;
    public Vector3 PunchScaleCri;
    public AnimationCurve Disappear;
   
    public UISprite UiSprite;

    private Transform mTransform;
    private GameObject mGameObject;

    void Awake()
    {
        mTransform = transform;
        mGameObject = gameObject;
    }

    public void GoCritical(HeroManager target)
    {
        SetPos(target);
        UiSprite.spriteName = "普通暴击";
        GoAni();
    }

    public void GoCriticalSkill(HeroManager target)
    {
       
        SetPos(target);
        UiSprite.spriteName = "技能暴击";
        GoAni();
    }

    void SetPos(HeroManager target)
    {
        mTransform.localScale = new Vector3( 0.045f, 0.045f, 1);
        mTransform.position = target.Transform.position + new Vector3(-1.37f, 7.5f, 0);
    }

    void GoAni()
    {
        LeanTween.scale(mGameObject, PunchScaleCri, TimePunch).setOnComplete(FRise);
    }
    void FRise()
    {
        StartCoroutine(Rise());
    }

    IEnumerator Rise()
    {
        yield return new WaitForSeconds(0.1f);
    
        // AValue and DestroySelf are reached only through these string names, so renaming either
        // one breaks the fade or the pool return.
        LeanTween.value(mGameObject, "AValue", 1, 0, TimeDisapper, new object[] { "ease", Disappear, "onCompleteTarget", mGameObject, "onComplete", "DestroySelf" });
        while (true)
        {
            mTransform.Translate(0, SpeedRise * Time.deltaTime, 0);
            yield return null;
        }
    }

    void AValue(float v)
    {
        UiSprite.alpha = v;
    }
    void DestroySelf()
    {
        Reset();
        Breed.Instance().Get("CriLabel").Unspawn(mGameObject);
    }

    void Reset()
    {
        UiSprite.alpha = 1;
    }
}
