/*
 * Toggles an NPC between a Normal and an Angry Spine object. Each click flips b, so the first
 * click plays Normal and the next plays Angry.
 */
using UnityEngine;

public class NpcManager : MonoBehaviour
{

    public GameObject Normal;
    public GameObject Angry;
    private bool b;
    public void PlayNormal()
    {
        Angry.SetActive(false);
        Normal.SetActive(true);
        //spine skeketon动画系统的一个bug，切换动画的时候，需要重置动画插槽才能播出动画
        Normal.GetComponent<SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
        // Integer Random.Range excludes its upper bound, so the result is 0 or 1, choosing go1 or
        // go2 with equal chance.
        switch (Random.Range(0,2))
        {
                case 0:
                Normal.GetComponent<SkeletonAnimation>().AnimationName="go1";
                break;
                case 1:
                Normal.GetComponent<SkeletonAnimation>().AnimationName = "go2";
                break;
        }
        
    }

    public void PlayAngry()
    {

        Normal.SetActive(false);
        Angry.SetActive(true);
        Angry.GetComponent<SkeletonAnimation>().AnimationName="go";
    }
    void OnClick()
    {
        b = !b;
        if (b)
            PlayNormal();
        else
            PlayAngry();
    }
}
