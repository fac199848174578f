using UnityEngine;

public class CircleTrailPS : MonoBehaviour {
	public GameObject trail_go;
	public Vector3 vecPoint;
	public Vector3 vecAxis;
	// Use this for initialization
	void Start () {
	 
	}
	
	// Update is called once per frame
	void Update () {
		// Turns trail_go 5 degrees around vecAxis through vecPoint each frame, so speed follows
		// frame rate.
		trail_go.transform.RotateAround(vecPoint,vecAxis,5f);
	 
	}
}
