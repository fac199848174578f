// Stand-in for spine-unity's SkeletonDataAsset: the skeleton's data (no art here: every animation is blank) and its mixes.
using UnityEngine;

public class SkeletonDataAsset : ScriptableObject
{
    public float scale = 1;
    private Spine.AnimationStateData stateData;

    // Drops the loaded data; the next Reset of a SkeletonAnimation loads it afresh.
    public void Clear()
    {
        stateData = null;
    }

    public Spine.AnimationStateData GetAnimationStateData()
    {
        if (stateData == null) stateData = new Spine.AnimationStateData();
        return stateData;
    }
}
