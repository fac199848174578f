/*
 * Selects a Spine skeleton animation for a card background glow by number.
 */
using UnityEngine;


/// <summary>
/// 卡牌背景光
/// </summary>
public class KaPaiBeiJing : MonoBehaviour {

    public int Country;

    public SkeletonAnimation SkeletonAnimation;

    public void Play(int num)
    {
        // Numbers 1 to 4 map to animation names "0" to "3"; anything else, including 0 or 5, plays
        // "0" just like 1.
        switch (num)
        {
            case 1:
                SkeletonAnimation.AnimationName = "0";
                break;
            case 2:
                SkeletonAnimation.AnimationName = "1";
                break;
            case 3:
                SkeletonAnimation.AnimationName = "2";
                break;
            case 4:
                SkeletonAnimation.AnimationName = "3";
                break;
            default :
                SkeletonAnimation.AnimationName = "0";
                break;
        }
    }
    
}
