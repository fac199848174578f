// Stands in for the NGUI kit: UIScrollView, a panel moved by scrolling; with no finger to drag it,
// momentum settles at once.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }
	public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits;
	public float momentumAmount = 35f;
	public float scrollWheelFactor = 0.25f;
	public Vector3 currentMomentum = Vector3.zero;

	UIProgressBar mHorizontalScrollBar;
	UIProgressBar mVerticalScrollBar;

	public UIProgressBar horizontalScrollBar { get { return mHorizontalScrollBar; } set { mHorizontalScrollBar = value; } }

	public UIProgressBar verticalScrollBar { get { return mVerticalScrollBar; } set { mVerticalScrollBar = value; } }

	// Nothing drags headless.
	public bool isDragging { get { return false; } }

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void DisableSpring()
	{
		SpringPanel sp = NGUITools.Peek<SpringPanel>(gameObject);
		if (sp != null) sp.enabled = false;
	}

	// A mouse wheel turn: moves the content along the scroll direction.
	public void Scroll(float delta)
	{
		if (!enabled || !NGUITools.GetActive(gameObject) || delta == 0f) return;
		DisableSpring();
		float d = delta * scrollWheelFactor * momentumAmount;
		MoveRelative(movement == Movement.Horizontal ? new Vector3(d, 0f, 0f) : new Vector3(0f, d, 0f));
	}

	// Moves the panel and its clipping the opposite way, so the content slides under a still window.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}

	protected void LateUpdate()
	{
		if (currentMomentum == Vector3.zero) return;
		Vector3 m = currentMomentum;
		currentMomentum = Vector3.zero;
		MoveRelative(m);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	UIScrollView mScrollView;

	public UIScrollView scrollView { get { return mScrollView; } set { mScrollView = value; } }
}

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;

	// Springs the panel so that target sits at the centre of its visible area.
	public void CenterOn(Transform target)
	{
		UIPanel panel = NGUITools.Seek<UIPanel>(transform);
		if (panel == null || target == null) return;
		Transform pt = panel.cachedTransform;
		Vector3[] corners = panel.worldCorners;
		Vector3 centre = pt.InverseTransformPoint((corners[0] + corners[2]) * 0.5f);
		Vector3 offset = pt.InverseTransformPoint(target.position) - centre;
		UIScrollView sv = NGUITools.Peek<UIScrollView>(panel.gameObject);
		if (sv != null && sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
		if (sv != null && sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
		offset.z = 0f;
		SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
	}
}
