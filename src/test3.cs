/*
 * Rotates this object 90 degrees about Y per horizontal swipe with LeanTween, and every frame
 * turns each MoveGo transform to face Camera.
 */
using UnityEngine;

public class test3 : MonoBehaviour {

    int _i;
    int _j;

    public Transform[] MoveGo;

    float _startPos;
    float _endPos;
    /// <summary>
    /// Blocks new swipes until the running tween completes.
    /// </summary>
    bool _bMove;

    public Transform Camera;
    public AnimationCurve AnimationCurve;
    public float Value;


	void Update () {
        SelectAllToCamera();
	}

    

    void OnEnable()
    {
        EasyTouch.On_SwipeEnd += OnSwipeEnd;
    }

    void OnDisable()
    {
        EasyTouch.On_SwipeEnd -= OnSwipeEnd;
    }

    void OnSwipeEnd(Gesture gesture)
    {
        // A rightward swipe turns toward _endPos - 90 and a leftward one toward + 90; _endPos
        // changes only when the tween completes.
        if (gesture.deltaPosition.x > 0 && !_bMove)
        {
            Go();

        }
        else if (gesture.deltaPosition.x < 0 && !_bMove)
        {
            Go2();
        }

    }

   

    void Go()
    {

            _bMove = true;
        // The target is cast to int; from _endPos 0 it tweens to -90 over 1 second.
        LeanTween.rotateY(gameObject, (int)_endPos - 90, 1.0f).setOnComplete(x => { _endPos -= 90; _bMove = false; });   

    }

    void Go2()
    {    
            _bMove = true;
        LeanTween.rotateY(gameObject, (int)_endPos + 90, 1.0f).setOnComplete(x => { _endPos += 90; _bMove = false; });      
    }

    void SelectAllToCamera()
    {
        foreach (Transform item in MoveGo)
        {
            item.LookAt(Camera);
        }
    }
}
