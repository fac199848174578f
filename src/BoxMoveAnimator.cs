/*
 * Shows a box-opening effect. On the first call it hides this box's own sprite and shows the
 * sibling "MoveBox" Spine skeleton and the Mask. It plays three chained animations, then after a
 * three-second coroutine it hides MoveBox, restores the sprite as gold or silver, resets the y
 * position and opens the prize view.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class BoxMoveAnimator : MonoBehaviour {
	
	private int curMove;//当前移动次数
	private UISprite icon;
	private float startY;
	public int isGoldBox;
	private bool isMoveing;

    //由box gameobject带动的mask
    public GameObject Mask;
	
	// Use this for initialization
	void Start () {
		startY=this.transform.localPosition.y;
		icon=this.GetComponent<UISprite>();
	}

	private int raotionIndex=-1;
    public int moveTotal = 10;//摇晃的次数.
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Calls made while an animation is already running are ignored; the flag is cleared only at
	/// the end of endMoveY.
	/// </summary>
	public void   startRatoion(){
		if(isMoveing){
			return;
		}
		isMoveing=true;
		moveRoation();
	}

	private void  moveRoation(){
        icon.alpha = 0;
        gameObject.transform.parent.Find("MoveBox").gameObject.SetActive(true);
        Mask.SetActive(true);
        // MoveBox is found by name under the same parent, so the box and its animation object must
        // be siblings.
        var s = gameObject.transform.parent.Find("MoveBox").GetComponent<SkeletonAnimation>();
        s.skeleton.SetSlotsToSetupPose();
        // "A" plays once, then "B" and "C" are queued on track 0 with a one-second delay each, and
        // both loop.
        s.state.SetAnimation(0, "A", false);
        s.state.AddAnimation(0, "B", true, 1);
        s.state.AddAnimation(0, "C", true, 1);
        StartCoroutine(WaitAndPrint(3.0f));
	}

    IEnumerator WaitAndPrint(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        print("WaitAndPrint " + Time.time);
        gameObject.transform.parent.Find("MoveBox").gameObject.SetActive(false);
        endMoveY();
    }

	private void endMoveY(){
		icon.alpha = 1;
		// Only the value 1 counts as gold; any other value, including 0 or 2, selects the silver
		// sprite.
		icon.spriteName=isGoldBox==1 ?  "1_0002_gold3":"1_0003_silver3";
		this.transform.localPosition=new Vector3(this.transform.localPosition.x, startY, this.transform.localPosition.z);
        isMoveing = false;
        Mask.SetActive(false);
        ExperiencePrizeView.Instace.Show(true);
	}
}
