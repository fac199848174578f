/*
 * OpenTreasure resets the skeleton's slots and plays "B" once. It queues "C" to loop with a
 * 1-second delay and disables the collider so the box cannot be triggered again. If Guangquan is
 * assigned, it shows Guangquan after one second.
 */
using UnityEngine;

public class TreasureControl : MonoBehaviour
{
    public BoxCollider BoxCollider;//对应box的碰撞盒
    public SkeletonAnimation SekleSkeletonAnimation;//播放箱子的动画
    public GameObject Guangquan;//箱子底部的光圈
    public void OpenTreasure()
    {
        SekleSkeletonAnimation.skeleton.SetSlotsToSetupPose();
        SekleSkeletonAnimation.state.SetAnimation(0, "B", false);
        SekleSkeletonAnimation.state.AddAnimation(0, "C", true, 1f);
        BoxCollider.enabled = false;

        if (Guangquan != null)
        {
            // Invoke looks the method up by its string name, so renaming ShowGuangquan would
            // silently stop the ring from appearing.
            Invoke("ShowGuangquan", 1f);
        }
    }

    void ShowGuangquan()
    {
        Guangquan.SetActive(true);
    }

}
