using UnityEngine;

/// <summary>
/// Attaching this script to a collider will allow you to rotate similarly to Diablo 3's inventory sphere.
/// Make sure to add a rigidbody in there somewhere.
/// Note that it's expected for this to be attached to a 3D object.
/// </summary>

public class DragRotation : MonoBehaviour
{
	public DragRotationObject rotationObject;
	Transform mTrans;
	GameObject mGO;
	
	void Start () { mTrans = transform; mGO = gameObject; }
	
	/// <summary>
	/// Forwarded only while this object is active so hidden colliders do not start rotation.
	/// </summary>
	void OnPress (bool pressed)
	{
		if (rotationObject && NGUITools.GetActive(this))
		{
			rotationObject.Press(pressed);
		}
	}
	
	void OnDrag (Vector2 delta)
	{
		if (rotationObject && NGUITools.GetActive(this))
		{
			rotationObject.Drag();
		}
	}
}
