// Stands in for the NGUI kit: UICamera, the UI event sender; Click is the one way a click reaches a GameObject.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
	}

	public delegate void OnScreenResize();

	public static OnScreenResize onScreenResize;
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -100;
	public static GameObject hoveredObject;
	public static GameObject selectedObject;

	// A click as the mouse gives it: OnPress(true), OnPress(false), then OnClick, each sent by SendMessage
	// to every component of go. False when go cannot be hit: inactive, or its colliders are all off.
	public static bool Click(GameObject go)
	{
		if (!NGUITools.GetActive(go) || !ColliderEnabled(go)) return false;
		MouseOrTouch touch = new MouseOrTouch();
		touch.current = go;
		touch.pressed = go;
		currentTouch = touch;
		currentTouchID = -1;
		hoveredObject = go;
		try
		{
			Notify(go, "OnPress", true);
			selectedObject = go;
			Notify(go, "OnPress", false);
			Notify(go, "OnClick", null);
		}
		finally
		{
			currentTouch = null;
			currentTouchID = -100;
		}
		return true;
	}

	static bool ColliderEnabled(GameObject go)
	{
		Collider[] cols = go.GetComponents<Collider>();
		if (cols.Length == 0) return true;
		foreach (Collider c in cols) if (c.enabled) return true;
		return false;
	}

	static void Notify(GameObject go, string funcName, object arg)
	{
		if (!NGUITools.GetActive(go)) return;
		if (arg == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, arg, SendMessageOptions.DontRequireReceiver);
	}
}
