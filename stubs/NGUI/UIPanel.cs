// Stands in for the NGUI kit: UIPanel, the clipping area that its widgets are drawn through.
using UnityEngine;

public class UIPanel : UIRect
{
	public enum RenderQueue { Automatic, StartAt, Explicit }

	public delegate void OnClippingMoved(UIPanel panel);

	public OnClippingMoved onClipMove;
	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
	// Size of the clipped area; zero means no clipping, so the panel shows the whole screen.
	public Vector2 clipSize;

	Vector2 mClipOffset;
	int mDepth;

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset == value) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	// The visible area in local units: centred on the clip offset.
	internal Vector2 viewSize
	{
		get
		{
			if (clipSize.x > 0f && clipSize.y > 0f) return clipSize;
			UIRoot root = NGUITools.Seek<UIRoot>(transform);
			float adj = root != null ? root.pixelSizeAdjustment : 1f;
			return new Vector2(Screen.width * adj, Screen.height * adj);
		}
	}

	// Bottom-left, top-left, top-right and bottom-right corners of the visible area, in world space.
	public Vector3[] worldCorners
	{
		get
		{
			Vector2 size = viewSize;
			float x0 = mClipOffset.x - size.x * 0.5f, y0 = mClipOffset.y - size.y * 0.5f;
			float x1 = x0 + size.x, y1 = y0 + size.y;
			Transform t = transform;
			return new Vector3[] {
				t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)) };
		}
	}

	// Nothing is drawn headless, so there are no draw calls to rebuild.
	public void Refresh() { }

	// Moves target so that its origin lies inside the visible area.
	public void ConstrainTargetToBounds(Transform target, bool immediate)
	{
		if (target == null) return;
		Vector2 size = viewSize;
		Vector3 p = transform.InverseTransformPoint(target.position);
		float x = Mathf.Clamp(p.x, mClipOffset.x - size.x * 0.5f, mClipOffset.x + size.x * 0.5f);
		float y = Mathf.Clamp(p.y, mClipOffset.y - size.y * 0.5f, mClipOffset.y + size.y * 0.5f);
		if (x == p.x && y == p.y) return;
		target.position = transform.TransformPoint(new Vector3(x, y, p.z));
	}
}
