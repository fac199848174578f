// Stands in for the NGUI kit: NGUITools, the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }

	public static void SetActive(GameObject go, bool state, bool compatibilityMode)
	{
		if (go != null) go.SetActive(state);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go != null && go.activeSelf != state) go.SetActive(state);
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T comp = Seek<T>(go.transform);
		// Nothing up the chain: ask the object itself, as a prefab object answers with its own part.
		return comp != null ? comp : go.GetComponent<T>();
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		return trans == null ? null : FindInParents<T>(trans.gameObject);
	}

	// Widgets find their panel again on their own; nothing is cached here.
	public static void MarkParentAsChanged(GameObject go) { }

	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Camera.allCameras)
			if ((cam.cullingMask & mask) != 0) return cam;
		return Camera.main;
	}

	// The nearest T on trans or a parent, without adding one anywhere.
	internal static T Seek<T>(Transform trans) where T : Component
	{
		for (; trans != null; trans = trans.parent)
		{
			T comp = Peek<T>(trans.gameObject);
			if (comp != null) return comp;
		}
		return null;
	}

	// The object's T if it has one, without adding one.
	internal static T Peek<T>(GameObject go) where T : Component
	{
		T[] comps = go.GetComponents<T>();
		return comps.Length > 0 ? comps[0] : null;
	}
}
