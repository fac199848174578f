// Stands in for the NGUI kit: UIWidget, a drawn rectangle that keeps its colour, size and depth.
using UnityEngine;

public class UIWidget : UIRect
{
	public delegate void OnRenderCallback(Material mat);

	public OnRenderCallback onRender;

	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;
	int mDepth;
	Material mMat;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }

	public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	// Drawn with the kit's transparent colored shader until given another material.
	public virtual Material material
	{
		get { if (mMat == null) mMat = new Material(Shader.Find("Unlit/Transparent Colored")); return mMat; }
		set { mMat = value; }
	}

	// The draw call this widget would be batched into: its panel's first queue.
	public UIDrawCall drawCall
	{
		get
		{
			UIPanel panel = NGUITools.Seek<UIPanel>(transform);
			UIDrawCall dc = new UIDrawCall();
			dc.renderQueue = panel != null ? panel.startingRenderQueue : 3000;
			return dc;
		}
	}

	public virtual void MakePixelPerfect() { }
}
