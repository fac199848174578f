// Stands in for the NGUI kit: SpringPosition, SpringPanel and SpringRotation, which ease toward a target
// on the simulated clock, then call onFinished.
using UnityEngine;

/// <summary>
/// Each spring moves its transform a SpringLerp fraction closer to target on every Update, snaps to
/// it once near enough, disables itself and calls onFinished, while Begin reuses or adds the
/// component and re-arms it. SpringPanel always runs on unscaled time and shifts the panel's clip
/// offset opposite to each step.
/// </summary>
public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPosition current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool ignoreTimeScale;
	public OnFinished onFinished;

	float mThreshold;

	protected void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		Transform t = transform;
		if (mThreshold == 0f) mThreshold = Sqr((target - t.localPosition).magnitude) * 0.00001f;
		t.localPosition = NGUIMath.SpringLerp(t.localPosition, target, strength, delta);
		if (mThreshold >= Sqr((target - t.localPosition).magnitude))
		{
			t.localPosition = target;
			enabled = false;
			SpringPosition prev = current;
			current = this;
			try { if (onFinished != null) onFinished(); }
			finally { current = prev; }
		}
	}

	static float Sqr(float f) { return f * f; }

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = NGUITools.Peek<SpringPosition>(go);
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.mThreshold = 0f;
		sp.enabled = true;
		return sp;
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	// Moves the panel toward target and its clipping the opposite way, on unscaled time.
	protected void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
		bool done = (target - after).magnitude < 0.1f;
		if (done) after = target;
		t.localPosition = after;
		Vector3 offset = after - before;
		UIPanel panel = NGUITools.Peek<UIPanel>(gameObject);
		if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - offset.x, panel.clipOffset.y - offset.y);
		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUITools.Peek<SpringPanel>(go);
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

public class SpringRotation : MonoBehaviour
{
	public delegate void OnFinished();

	public Quaternion target = Quaternion.identity;
	public float strength = 10f;
	public bool ignoreTimeScale;
	public OnFinished onFinished;

	protected void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		Transform t = transform;
		t.localRotation = Quaternion.Slerp(t.localRotation, target, NGUIMath.SpringLerp(strength, delta));
		Quaternion q = t.localRotation;
		float dot = Mathf.Abs(q.x * target.x + q.y * target.y + q.z * target.z + q.w * target.w);
		// Within about a degree of the target.
		if (dot > 0.99996f)
		{
			t.localRotation = target;
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	// The game passes the target as euler angles, with a finishing callback as fourth argument.
	public static SpringRotation Begin(GameObject go, Vector3 eulerAngles, float strength, OnFinished onFinished)
	{
		SpringRotation sp = NGUITools.Peek<SpringRotation>(go);
		if (sp == null) sp = go.AddComponent<SpringRotation>();
		sp.target = Quaternion.Euler(eulerAngles);
		sp.strength = strength;
		sp.onFinished = onFinished;
		sp.enabled = true;
		return sp;
	}
}
