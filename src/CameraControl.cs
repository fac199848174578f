/*
 * Eases this object's local X with LeanTween's ease-in-out-quart curve to 10480 or 20960 over
 * `duration`, or back to 0 over a fixed 4 seconds.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {


    public float duration;


	// Use this for initialization
	void Start () {
	
	}

    public void MoveToFight2()
    {
        LeanTween.moveLocalX(gameObject, 10480, duration, new object[] { "ease", LeanTweenType.easeInOutQuart });
        
    }

    public void MoveToFight3()
    {
        LeanTween.moveLocalX(gameObject, 20960, duration, new object[] { "ease", LeanTweenType.easeInOutQuart });
    }

    public void MoveBack()
    {
        // The options array also names an onComplete message, "FinishMoveBack", sent when the move
        // back ends.
        LeanTween.moveLocalX(gameObject, 0, 4.0f, new object[] { "ease", LeanTweenType.easeInOutQuart, "onComplete", "FinishMoveBack" });
    }
}
