// Stands in for the NGUI kit: UIDragDropRoot and UIDragDropContainer, where dragged items are held and dropped.
using UnityEngine;

public class UIDragDropRoot : MonoBehaviour
{
	public static Transform root;

	protected void OnEnable() { root = transform; }

	protected void OnDisable() { if (root == transform) root = null; }
}

public class UIDragDropContainer : MonoBehaviour
{
	Transform mReparentTarget;

	// Where dropped items are put: the container itself unless set.
	public Transform reparentTarget
	{
		get { return mReparentTarget != null ? mReparentTarget : transform; }
		set { mReparentTarget = value; }
	}
}
