// Stands in for the NGUI kit: UIRoot, the top of the UI that sets its virtual screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	// Height of the UI in virtual pixels (fixed size: the screen is scaled to manualHeight).
	public int activeHeight { get { return manualHeight; } }

	// Virtual pixels per screen pixel.
	public float pixelSizeAdjustment { get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; } }
}
