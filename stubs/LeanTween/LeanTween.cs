// Stand-in for LeanTween (the LeanTween class): tweens on simulated time, ticked by a hidden updater object.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    private static LeanTween instance;
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static void init(int maxSimultaneousTweens)
    {
        // maxSimultaneousTweens is ignored in this stub, so the tween list has no cap, unlike
        // LeanTween, which sizes its fixed tween pool from this argument and will not run more
        // tweens at once than that.
        Updater();
    }

    public static void reset()
    {
        tweens.Clear();
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(t => t.hasTarget && t.target == gameObject);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        return Add(gameObject, time, () => { Vector3 from = tr.position; return r => tr.position = from + (to - from) * r; });
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        return Add(gameObject, time, () => { float from = tr.position.x; return r => { Vector3 p = tr.position; p.x = from + (to - from) * r; tr.position = p; }; });
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        return Add(gameObject, time, () => { float from = tr.position.y; return r => { Vector3 p = tr.position; p.y = from + (to - from) * r; tr.position = p; }; });
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        return Add(gameObject, time, () => { Vector3 from = tr.localPosition; return r => tr.localPosition = from + (to - from) * r; });
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        return Add(gameObject, time, () => { float from = tr.localPosition.x; return r => { Vector3 p = tr.localPosition; p.x = from + (to - from) * r; tr.localPosition = p; }; });
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time, object[] optional)
    {
        return moveLocalX(gameObject, to, time).setOptions(optional);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        return Add(gameObject, time, () => { float from = tr.localPosition.y; return r => { Vector3 p = tr.localPosition; p.y = from + (to - from) * r; tr.localPosition = p; }; });
    }

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        return Add(gameObject, time, () => { float from = tr.localPosition.z; return r => { Vector3 p = tr.localPosition; p.z = from + (to - from) * r; tr.localPosition = p; }; });
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        return Add(gameObject, time, () => { Vector3 from = tr.localScale; return r => tr.localScale = from + (to - from) * r; });
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        return Add(gameObject, time, () => { float from = tr.eulerAngles.y; return r => { Vector3 e = tr.eulerAngles; e.y = from + (to - from) * r; tr.eulerAngles = e; }; });
    }

    public static LTDescr rotateZ(GameObject gameObject, float to, float time)
    {
        Transform tr = gameObject.transform;
        return Add(gameObject, time, () => { float from = tr.eulerAngles.z; return r => { Vector3 e = tr.eulerAngles; e.z = from + (to - from) * r; tr.eulerAngles = e; }; });
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform tr = gameObject.transform;
        return Add(gameObject, time, () => { Vector3 from = tr.localEulerAngles; return r => tr.localEulerAngles = from + (to - from) * r; });
    }

    // Tints the object's renderer material; an object without a renderer only keeps the timing.
    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        Renderer renderer = gameObject.GetComponent<Renderer>();
        return Add(gameObject, time, () =>
        {
            if (renderer == null) return r => { };
            Color from = renderer.material.color;
            return r => renderer.material.color = new Color(from.r + (to.r - from.r) * r, from.g + (to.g - from.g) * r,
                from.b + (to.b - from.b) * r, from.a + (to.a - from.a) * r);
        });
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, () => r => callOnUpdate(from + (to - from) * r));
    }

    // The legacy form: the value is sent each frame to the named method of the object's components.
    public static LTDescr value(GameObject gameObject, string callOnUpdate, float from, float to, float time)
    {
        return Add(gameObject, time, () => r => gameObject.SendMessage(callOnUpdate, from + (to - from) * r));
    }

    public static LTDescr value(GameObject gameObject, string callOnUpdate, float from, float to, float time, object[] optional)
    {
        return value(gameObject, callOnUpdate, from, to, time).setOptions(optional);
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Add(null, delayTime, () => r => { }).setOnComplete(callback);
    }

    public static LTDescr delayedCall(float delayTime, Action<object> callback)
    {
        return Add(null, delayTime, () => r => { }).setOnComplete(callback);
    }

    private static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
    {
        Updater();
        LTDescr tween = new LTDescr(target, time, begin);
        tweens.Add(tween);
        return tween;
    }

    private static void Updater()
    {
        if (instance != null) return;
        GameObject go = new GameObject("~LeanTween");
        DontDestroyOnLoad(go);
        instance = go.AddComponent<LeanTween>();
    }

    void Update()
    {
        if (instance != this) return;
        float dt = Time.deltaTime;
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween)) continue;
            if (tween.hasTarget && tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            if (tween.Advance(dt))
            {
                tweens.Remove(tween);
                tween.Complete();
            }
        }
    }
}
