/*
 * Whenever the target widget renders, puts this object's shared material one render queue above
 * the widget's draw call; without a UIWidget nothing is hooked.
 */
using UnityEngine;

public class SetRenderOnNGUI : MonoBehaviour {

	public GameObject Target;
	public int CurrentRendQ;
	// Use this for initialization
	void Start () {

		UIWidget widget = Target.GetComponent<UIWidget>();
		if (widget == null) {
			return;
		}
		widget.onRender += SetRender;
	}

	void SetRender(Material mat) {
		int i = Target.GetComponent<UIWidget>().drawCall.renderQueue;
		gameObject.renderer.sharedMaterial.renderQueue = i + 1;
		CurrentRendQ = i + 1;
	}
}
