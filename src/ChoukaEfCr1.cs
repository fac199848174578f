/*
 * Chains Spine animations. Each time a track completes, the slots return to the setup pose. Clip
 * 01 is then followed by looping 02, and 03 by looping 04; other clips are left as they are.
 */
using UnityEngine;
using System.Collections.Generic;


public class ChoukaEfCr1 : MonoBehaviour {

    public SkeletonAnimation MyAnimation;

    static Dictionary<string, int> acg;


    // Use this for initialization
    void Start () {
        MyAnimation.state.Complete += OnFinishAni;
    }

    void OnFinishAni(Spine.AnimationState state, int trackindex, int loopcount)
    {
        MyAnimation.skeleton.SetSlotsToSetupPose();
        switch (MyAnimation.AnimationName)
        {
            case "01":
                MyAnimation.state.SetAnimation(0, "02", true);
                break;
            case "03":
                MyAnimation.state.SetAnimation(0, "04", true);
                break;
            default:
                break;
        }

    }

}
