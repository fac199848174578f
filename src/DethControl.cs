/*
 * Sets the render queue of this renderer's shared material to 3000 plus Deth on Start, or whenever
 * Set is called.
 */
using UnityEngine;

public class DethControl : MonoBehaviour {

    public int Deth;
    public void Set()
    {
        if (renderer.sharedMaterial != null)
        {
            // Deth 5 gives queue 3005, an offset from Unity's transparent queue. Because the
            // material is shared, every renderer using it is affected.
            renderer.sharedMaterial.renderQueue = Deth + 3000;
        } 
    }

    void Start()
    {
        Set();
    }
}
