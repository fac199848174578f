/*
 * Shows the boss warning at full alpha with a sound, starts its fade-out after DisTime seconds,
 * and hides it 2 seconds later.
 */
using UnityEngine;

public class PlotManagerNormal : MonoBehaviour
{
    
	
	public GameObject LabelTips;
	public GameObject CutScenceTip;
	public UISprite LabelCurrentFightNum;
	public GameObject BossTip;

	public float DisTime;

	public void Go_ShowBossTip() {
		AudioController.Play("boss", AudioTool.soundVolume);
		BossTip.gameObject.SetActive(true);
		BossTip.GetComponent<TweenAlpha>().value = 1;
		Invoke("Disappear", DisTime);
	}

	public void Disappear() {
		TweenAlpha tweenA = BossTip.GetComponent<TweenAlpha>();
	    // Reset first so each fade runs from 1 to 0.
	    tweenA.ResetToBeginning();
	    tweenA.from = 1;
	    tweenA.to = 0;
	    tweenA.Play(true);
		Invoke("SetFalse",2);
	}

	private void SetFalse() {
		BossTip.SetActive(false);
	}
}
