// Stand-in for spine-unity's SkeletonRenderer: holds the skeleton data asset and the skeleton; renders nothing.
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
    private SkeletonDataAsset dataAsset;
    private Spine.Skeleton _skeleton;

    // A model whose data asset is not here gets a blank one, as its prefab would have wired one.
    public SkeletonDataAsset skeletonDataAsset
    {
        get
        {
            if (dataAsset == null) dataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            return dataAsset;
        }
        set { dataAsset = value; }
    }

    public Spine.Skeleton skeleton
    {
        get
        {
            if (_skeleton == null) Reset();
            return _skeleton;
        }
    }

    public virtual void Reset()
    {
        _skeleton = new Spine.Skeleton();
    }

    public virtual void Awake()
    {
        Reset();
    }
}
