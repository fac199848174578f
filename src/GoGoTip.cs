/*
 * Loops a half-second ping-pong scale to ScaleTo while enabled; disabling cancels this object's
 * tweens.
 */
using UnityEngine;

public class GoGoTip : MonoBehaviour
{
    public Vector3 ScaleTo;

    void OnEnable()
    {
        LeanTween.scale(gameObject, ScaleTo, 0.5f).setLoopPingPong();
    }

    void OnDisable()
    {
        LeanTween.cancel(gameObject);
    }
}
