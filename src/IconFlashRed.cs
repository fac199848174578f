/*
 * Switches a red sprite's alpha tween on or off, doing nothing while the object is inactive;
 * switching off also zeroes the sprite's alpha. Awake adds a disabled tween when none is assigned.
 */
using UnityEngine;

public class IconFlashRed : MonoBehaviour
{
    public UISprite Red;

    public TweenAlpha MyTweenAlpha;

    void Awake()
    {
        if (MyTweenAlpha == null)
        {
            MyTweenAlpha = gameObject.AddComponent<TweenAlpha>();
            MyTweenAlpha.enabled = false;
        }       
    }

    public void FlashGo()
    {
        if (NGUITools.GetActive(gameObject))
        {
            MyTweenAlpha.enabled = true;
        }
    }

    public void FlashOff()
    {
        if (NGUITools.GetActive(gameObject))
        {
            MyTweenAlpha.enabled = false;
            Red.alpha = 0;
        }
    }
}
