// Stands in for the NGUI kit: RealTime, the engine's unscaled (simulated) clock.
using UnityEngine;

public static class RealTime
{
	public static float time { get { return Time.unscaledTime; } }

	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
