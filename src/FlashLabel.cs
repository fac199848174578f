/*
 * Shows one floating battle number. A StarAni method sets the gradient colours and scales the
 * object with LeanTween over TimePunch; on completion FRise starts Rise, which waits 0.1 seconds,
 * fades alpha from 1 to 0 over TimeDisapper along the Disappear curve, and moves the label up each
 * frame. When the fade ends, DestroySelf stops the rise, restores scale and alpha and returns the
 * object to the "FlashLabel" pool. Text is set separately through SetValue.
 */
using UnityEngine;
using System.Collections;

public class FlashLabel : MonoBehaviour
{
    public UILabel MyLabel;                 //文本信息
    public Color WhiteColor;                //白色 配合forward
    public Color NorColorTop;               //常规色-上梯度
    public Color NorColorBottom;            //常规色-下梯度
    public Color ProColorBottom;            //反击色-下梯度
    public Color CriColorBottom;            //暴击色-下梯度
    public Color CriColorTop;               //暴击色-上梯度
    public Color CriOutColor;              //暴击色-描边 
    public Color ReColor;                   //回复色

    public Color SkillColor;                //技能文字颜色
    public Vector3 PunchScaleNormal;              //常规缩放大小
    public Vector3 PunchScaleCri;                 //暴击缩放大小
    public Vector3 PunchScaleCriLabel;            //暴击文字缩放大小
    public float TimePunch;                       //弹跳时间
    public float SpeedRise;                       //最高点
    public float TimeDisapper;                    //逐渐消失的时间
    public Transform Transform;
    public GameObject GameObject;

    public AnimationCurve Disappear;


    private void Awake()
    {
        // Cached here because Rise uses them every frame.
        Transform = transform;
        GameObject = gameObject;
    }

    void Reset()
    {
                            // Restores the resting scale the punch tween starts from and full
                            // alpha, so a pooled label starts the same each reuse.
                            Transform.localScale = new Vector3(0.069f, 0.069f, 1);
        MyLabel.alpha = 1;
    }
    /// <summary>
    /// Called by name from the fade tween, so renaming it stops the fade.
    /// </summary>
    void AValue(float v)
    {
        //颜色透明度调整
        MyLabel.alpha = v;
    }

    void FRise()
    {
        StartCoroutine(Rise());
    }


    IEnumerator Rise()
    {
        //等待弹跳结束
        yield return new WaitForSeconds(0.1f);
        // "AValue" and "DestroySelf" are passed as method names on this object; the completion
        // call is what ends the label's life.
        LeanTween.value(GameObject, "AValue", 1, 0, TimeDisapper,
                 new object[] { "ease", Disappear, "onCompleteTarget", GameObject, "onComplete", "DestroySelf" });
        
        // The loop never ends by itself; StopAllCoroutines in DestroySelf stops it.
        while (true)
        {
            //开始上升
            Transform.Translate(0, SpeedRise * Time.deltaTime, 0);
            yield return null;
        }

    }


    #region Animation
    void SetNorData()//常规
    {
        MyLabel.gradientTop = NorColorTop;
        MyLabel.gradientBottom = NorColorBottom;
    }
    /// <summary>
    /// Only this setter changes effectColor; the others leave it as it was.
    /// </summary>
    void SetCriData()//暴击
    {
        MyLabel.gradientTop = CriColorTop;
        MyLabel.gradientBottom = CriColorBottom;
        MyLabel.effectColor = CriOutColor;

    }
    /// <summary>
    /// Applies the same colours as SetProData.
    /// </summary>
    void SetCriAndProData()//暴击 + 反击以及其他
    {
        MyLabel.gradientTop = WhiteColor;
        MyLabel.gradientBottom = ProColorBottom;
    }
    void SetProData()//反击以及其他
    {
        MyLabel.gradientTop = WhiteColor;
        MyLabel.gradientBottom = ProColorBottom;
    }
    void SetSkillData()//技能伤害
    {
        MyLabel.gradientTop = WhiteColor;
        MyLabel.gradientBottom = SkillColor;
    }
    void SetRecoverData()//治疗
    {
        MyLabel.gradientTop = WhiteColor;
        MyLabel.gradientBottom = ReColor;

    }

    #endregion

    /// <summary>
    /// Cache
    /// </summary>
    void DestroySelf()
    {
        StopAllCoroutines();
        Reset();
        // Returned to the pool rather than destroyed, so the object can be spawned again.
        Breed.Instance().Get("FlashLabel").Unspawn(GameObject);
    }

    #region 伤害飘字段

    public void StarAni_Nor()
    {
        SetNorData();
        LeanTween.scale(GameObject, PunchScaleNormal, TimePunch)
         .setOnComplete(FRise);
    }

    public void StarAni_Pro()
    {
        SetProData();
        LeanTween.scale(GameObject, PunchScaleNormal, TimePunch)
                 .setOnComplete(FRise);
    }

    public void StarAni_Cri()
    {
        SetCriData();
        LeanTween.scale(GameObject, PunchScaleCri, TimePunch)
                 .setOnComplete(FRise);
    }

    public void StarAni_CriAndPro()
    {
        SetCriAndProData();
        LeanTween.scale(GameObject, PunchScaleCri, TimePunch)
                 .setOnComplete(FRise);

    }
    public void StarAni_Skill()
    {
        SetSkillData();
        LeanTween.scale(GameObject, PunchScaleNormal, TimePunch)
                 .setOnComplete(FRise);
    }
    public void StarAni_SkillCri()
    {
        SetSkillData();
        LeanTween.scale(GameObject, PunchScaleCri, TimePunch)
                 .setOnComplete(FRise);
    }

    public void StarAni_RecoverHp()
    {
        SetRecoverData();
        LeanTween.scale(GameObject, PunchScaleNormal, TimePunch)
                 .setOnComplete(FRise);
    }

    /// <summary>
    /// Sets no colours, so the label keeps whatever gradient it already has.
    /// </summary>
    public void StarAni_SkillBuff()
    {
        LeanTween.scale(GameObject, PunchScaleCri, TimePunch)
                 .setOnComplete(FRise);
    }

    #endregion

    public void SetValue(string val)
    {
        MyLabel.text = val;
    }

    /// <summary>
    /// Runs the full animation with placeholder text, ending with the object back in the pool.
    /// </summary>
    public void PreLoad()
    {
        MyLabel.text = "PreLoad";
        LeanTween.scale(GameObject, PunchScaleNormal, TimePunch)
                 .setOnComplete(FRise);
    }
}
