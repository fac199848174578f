/*
 * Holds inspector references and a wave count, with no logic.
 */
using UnityEngine;

public class PlotManagerInfinite : MonoBehaviour {
	public int Wave;
	public GameManager GameManager;
	public GameObject Tip;
	public UISprite value;
}
