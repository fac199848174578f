// Stand-in for spine-unity's SkeletonAnimation: runs the animation state on simulated time, scaled by timeScale.
using UnityEngine;

public class SkeletonAnimation : SkeletonRenderer
{
    public float timeScale = 1;
    public bool loop;
    private Spine.AnimationState _state;

    public Spine.AnimationState state
    {
        get
        {
            if (_state == null) Reset();
            return _state;
        }
    }

    // The name of the animation playing on track 0; setting another name plays it there with `loop`.
    public string AnimationName
    {
        get
        {
            Spine.TrackEntry entry = state.GetCurrent(0);
            return entry == null ? null : entry.Name;
        }
        set
        {
            if (value == AnimationName) return;
            if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
            else state.SetAnimation(0, value, loop);
        }
    }

    public override void Reset()
    {
        base.Reset();
        _state = new Spine.AnimationState(skeletonDataAsset.GetAnimationStateData());
    }

    public virtual void Update()
    {
        state.Update(Time.deltaTime * timeScale);
    }
}
