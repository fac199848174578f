// Stands in for the NGUI kit: NGUIMath.SpringLerp, the damped approach used by springs.
using UnityEngine;

public static class NGUIMath
{
	// Fraction of the remaining distance covered in deltaTime: each millisecond closes strength/1000 of it.
	public static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		return 1f - Mathf.Pow(1f - Mathf.Clamp01(0.001f * strength), ms);
	}

	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
	}
}
