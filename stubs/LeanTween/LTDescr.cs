// Stand-in for LeanTween's LTDescr: one running tween (target, time, delay, easing, loops, completion callbacks).
using System;
using UnityEngine;

public class LTDescr
{
    public Action onComplete;
    private Action<object> onCompleteObject;
    private string onCompleteMessage;
    private GameObject onCompleteTarget;

    internal readonly GameObject target;
    internal readonly bool hasTarget;
    private readonly float time;
    private readonly Func<Action<float>> begin;
    private Action<float> apply;
    private float delay;
    private float passed;
    private LeanTweenType ease = LeanTweenType.linear;
    private AnimationCurve curve;
    private int loopsLeft = 1;  // passes still to run; below 0 runs forever
    private bool pingPong;
    private bool backwards;

    internal LTDescr(GameObject target, float time, Func<Action<float>> begin)
    {
        this.target = target;
        hasTarget = target != null;
        this.time = time;
        this.begin = begin;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        onCompleteObject = null;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete)
    {
        onCompleteObject = onComplete;
        this.onComplete = null;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        curve = null;
        return this;
    }

    public LTDescr setEase(AnimationCurve easeCurve)
    {
        curve = easeCurve;
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        loopsLeft = -1;
        return this;
    }

    public LTDescr setLoopCount(int loopCount)
    {
        loopsLeft = loopCount == 0 ? -1 : loopCount;
        return this;
    }

    public LTDescr setLoopType(LeanTweenType loopType)
    {
        pingPong = loopType == LeanTweenType.pingPong;
        return this;
    }

    // The legacy options array: "ease", "onComplete" (a method name or a delegate), "onCompleteTarget".
    internal LTDescr setOptions(object[] options)
    {
        // Only "ease", "onComplete" and "onCompleteTarget" are read here, and any other key, such
        // as "delay", is skipped without effect, unlike LeanTween's legacy options, which honour
        // more keys.
        for (int i = 0; i + 1 < options.Length; i += 2)
        {
            object v = options[i + 1];
            switch (options[i] as string)
            {
                case "ease":
                    if (v is AnimationCurve c) setEase(c);
                    else if (v is LeanTweenType t) setEase(t);
                    break;
                case "onComplete":
                    if (v is string s) onCompleteMessage = s;
                    else if (v is Action a) setOnComplete(a);
                    break;
                case "onCompleteTarget":
                    onCompleteTarget = v as GameObject;
                    break;
            }
        }
        return this;
    }

    // Runs dt seconds of the tween; true once its last pass has ended.
    internal bool Advance(float dt)
    {
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0) return false;
            dt = -delay;
        }
        if (apply == null) apply = begin();
        passed += dt;
        while (true)
        {
            float ratio = time > 0 ? Math.Min(passed / time, 1f) : 1f;
            apply(Ease(backwards ? 1f - ratio : ratio));
            if (ratio < 1f) return false;
            if (loopsLeft > 0 && --loopsLeft == 0) return true;
            passed -= time;
            if (pingPong) backwards = !backwards;
            if (time <= 0 || passed <= 0) return false;
        }
    }

    internal void Complete()
    {
        if (onComplete != null) onComplete();
        if (onCompleteObject != null) onCompleteObject(null);
        if (onCompleteMessage != null)
        {
            GameObject to = onCompleteTarget != null ? onCompleteTarget : target;
            if (to != null) to.SendMessage(onCompleteMessage);
        }
    }

    private float Ease(float t)
    {
        if (curve != null) return curve.Evaluate(t);
        // Only these five ease types and an AnimationCurve are worked out here, and any other
        // LeanTweenType runs linearly (t unchanged), unlike LeanTween, which gives each of its
        // ease types its own curve.
        switch (ease)
        {
            case LeanTweenType.easeInCirc:
                return 1f - (float)Math.Sqrt(1f - t * t);
            case LeanTweenType.easeInOutQuart:
                return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (1f - t) * (1f - t) * (1f - t) * (1f - t);
            case LeanTweenType.easeInBounce:
                return 1f - BounceOut(1f - t);
            case LeanTweenType.easeInExpo:
                return t <= 0f ? 0f : (float)Math.Pow(2, 10 * t - 10);
            case LeanTweenType.punch:
                // Shoots to the target and swings back to the start, dying out.
                return (float)Math.Sin(t * Math.PI * 3) * (1f - t);
            default:
                return t;
        }
    }

    private static float BounceOut(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
