/*
 * Wraps this object's SkeletonAnimation so its playback speed can be read and set through
 * TimeScale. Setup must run first, or TimeScale throws on a null reference.
 */
using UnityEngine;

public class ModelManager : MonoBehaviour
{
    public GameObject Hero;
    public HeroManager HeroManager;
    SkeletonAnimation _skeletonAnimation;

    public float TimeScale
    {
        get
        {
            return _skeletonAnimation.timeScale;
        }
        set
        {
            _skeletonAnimation.timeScale = value;
        }
    }



    public void Setup()
    {
        _skeletonAnimation = GetComponent<SkeletonAnimation>();
        // Writes the current value back through the property, so the speed is unchanged.
        TimeScale = _skeletonAnimation.timeScale;
    }



}
