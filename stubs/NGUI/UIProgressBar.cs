// Stands in for the NGUI kit: UIProgressBar, UISlider and UIScrollBar, a 0..1 value with its onChange list.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;
	float mAlpha = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			UIProgressBar prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}

	// Shown or faded out as a whole: the alpha of the bar's own widget, if it has one.
	public float alpha
	{
		get { return mAlpha; }
		set
		{
			mAlpha = value;
			UIWidget w = NGUITools.Peek<UIWidget>(gameObject);
			if (w != null) w.alpha = value;
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
	float mSize = 1f;

	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}
