/*
 * Context-menu helpers: GetRendQ prints the renderer's material queue, SetRendQ sets the shared
 * material's queue for every object using it, and Set only logs RenderQu.
 */
using UnityEngine;

public class SetRenderQu : MonoBehaviour {

	public int RenderQu;
	// Use this for initialization
	void Start () {
	
	}

	[ContextMenu("GetRendQ")]
	public void GetRendQ() {
		Material mat = GetComponent<Renderer>().material;
		print(mat.renderQueue);
	}

	[ContextMenu("SetRendQ")]
	public void SetRendQ() {
		Material mat = GetComponent<Renderer>().sharedMaterial;
		mat.renderQueue = 4110;
	}

	public void Set() {
		if (renderer != null && renderer.sharedMaterial != null) {
			Log.Cly("RenderQu:::" + RenderQu);


		}
	}
}
