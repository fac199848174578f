/*
 * Snaps a rotating object to the nearest of a list of preset angles once a drag ends, springing it
 * there. The DragRotationObject, set through dragRotationTarget or found in the parents, calls
 * OnDragFinished. Recenter then projects the remaining momentum, picks the page with the closest z
 * angle, and may step to a neighbouring page when the drag passes nextPageThreshold. CenterOn
 * starts the spring and raises onCenter.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// This script will keeps scrollable 3d area centered on elements with colliders which can be centered on.
/// </summary>

public class DragCenterOn : MonoBehaviour
{
	public float springStrength = 8f;
	public List<Vector3>	pageAngles;			// these are the angles to center the dragRotation object on
	public float nextPageThreshold;			// the amount of drag needed to go to the next or previous angle
	public SpringRotation.OnFinished onFinished;
	public delegate void OnCenterCallback ();
	public OnCenterCallback onCenter;

	DragRotationObject dragRotationObj;
	Vector3 mCenteredPage;

	public DragRotationObject dragRotationTarget{
		set{
			if(value!=null){
				dragRotationObj = value;
				dragRotationObj.onDragFinished = OnDragFinished;
			}
		}
	}

	void OnEnable () { Recenter(); }

	public void OnDragFinished () {
		if (enabled) Recenter();
	}

	/// <summary>
	/// Kept non-negative because Recenter compares movement against both plus and minus the
	/// threshold.
	/// </summary>
	void OnValidate () { nextPageThreshold = Mathf.Abs(nextPageThreshold); }

	void FindDragRotationObj (){
		dragRotationObj = NGUITools.FindInParents<DragRotationObject>(gameObject);
		
		if (dragRotationObj == null)
		{
			Debug.LogWarning(GetType() + " requires " + typeof(DragRotationObject) + " on a parent object in order to work", this);
			enabled = false;
			return;
		}
		dragRotationObj.onDragFinished = OnDragFinished;
	}

	public static DragCenterOn Get (GameObject go)
	{
		DragCenterOn comp = go.GetComponent<DragCenterOn>();
		if (comp == null) comp = go.AddComponent<DragCenterOn>();
		return comp;
	}

	/// <summary>
	/// Recenter the draggable list on the closest page.
	/// </summary>
	
	[ContextMenu("Execute")]
	public void Recenter ()
	{
		if (pageAngles == null || pageAngles.Count == 0)
			return;
		
		 if (dragRotationObj == null)FindDragRotationObj();

		// Angle the momentum would carry the object to along its drag axis; angles under 90 get
		// 360 added, e.g. 30 becomes 390, and the page z values are compared against that.
		Vector3 fwd = dragRotationObj.currentMomentum * (dragRotationObj.momentumAmount * 0.1f);
		float angle = dragRotationObj.cachedTrans.localEulerAngles.z - (dragRotationObj.movement == DragRotationObject.Movement.Horizontal ? fwd.x :  fwd.y);
		angle = angle < 90f ? angle + 360f : angle;

		// Momentum is cleared so that only the spring moves the object.
		dragRotationObj.currentMomentum = Vector3.zero;
		
		float min = float.MaxValue;
		Vector3 targetAngle = pageAngles[0];
		int nearestIndex = 0;
		
		for (int i = 0, imax = pageAngles.Count; i < imax; ++i)
		{
			Vector3 angles = pageAngles[i];
			float diff = Mathf.Abs(angles.z - angle);

			if (diff < min)
			{
				min = diff;
				nearestIndex = i;
				targetAngle = pageAngles[i];
			}
		}
		
		// Paging applies only when the nearest page is the one already centred, so a drag that
		// stays near its page can still step once it passes the threshold. Positive movement goes
		// to the lower index and negative movement to the higher index, while the ends of the list
		// stay put.
		if (nextPageThreshold > 0f && UICamera.currentTouch != null && mCenteredPage == pageAngles[nearestIndex])
		{
			Vector2 totalDelta = UICamera.currentTouch.totalDelta;
			float movement = 0f;

			switch(dragRotationObj.movement){
			case DragRotationObject.Movement.Horizontal:
				movement = totalDelta.x;
				break;
			case DragRotationObject.Movement.Vertical:
				movement = totalDelta.y;
				break;
			default:
				movement = totalDelta.magnitude;
				break;
			}
			


			if (movement > nextPageThreshold)
			{
				if (nearestIndex > 0)
					targetAngle = pageAngles[nearestIndex - 1];
			}
			else if (movement < -nextPageThreshold && nearestIndex < pageAngles.Count - 1)
			{
				targetAngle = pageAngles[nearestIndex + 1];
			}
		}
		// 转动
		CenterOn(targetAngle);
	}
	
	/// <summary>
	/// Center the dragRotation object on the specified angles.
	/// </summary>

	public void CenterOn (Vector3 targetEulerAngles)
	{
		if (dragRotationObj != null){
			mCenteredPage = targetEulerAngles;
			// Spring strength is fixed at 13, and onFinished is handed to the spring.
			SpringRotation sp = SpringRotation.Begin(dragRotationObj.cachedGO, targetEulerAngles, 13f, null);
			sp.ignoreTimeScale = true;
			sp.onFinished = onFinished;
		}

		// onCenter runs even when no rotation object is set.
		if(onCenter != null)
			onCenter();
	}
}
