/*
 * Plays feima once when AnimationGo is called; the Complete handler hooked in Start then switches
 * to looping feima2.
 */
using UnityEngine;
using Spine;

public class QiangDiChuXian : MonoBehaviour {

	public SkeletonAnimation SkeletonAnimation;
	// Use this for initialization
	void Start () {
		SkeletonAnimation.state.Complete += Complete;
	}

	public void AnimationGo() {
		SkeletonAnimation.loop = false;
		SkeletonAnimation.AnimationName = "feima";
	}

	public void Complete(Spine.AnimationState state, int trackindex, int loopcount) {
		if (SkeletonAnimation.AnimationName == "feima") {
			SkeletonAnimation.AnimationName = "feima2";
			SkeletonAnimation.loop = true;
		}
	}
}
