/*
 * Moves trail_go clockwise around an fX by fY rectangle centred on this object's local position,
 * at fSpeed units per second. It starts at the top-left corner, and OnEnable puts it back there.
 */
using UnityEngine;

public class CudeTrailPS : MonoBehaviour {
	public GameObject trail_go;
	private Vector3 posLeftTop;
	private Vector3 posRightTop;
	private Vector3 posLeftBottom;
	private Vector3 posRightBottom;
	public float fX =5f;
	public float fY =2f;
	public float fSpeed = 2f;
	// Use this for initialization
	void Start () {
		// The corners are always at z 0. With fX 5, fY 2 and centre (0,0), the start is (-2.5, 1).
		posLeftTop = new Vector3(transform.localPosition.x-fX/2,transform.localPosition.y+fY/2,0);
		posRightTop = new Vector3(transform.localPosition.x+fX/2,transform.localPosition.y+fY/2,0);
		posLeftBottom = new Vector3(transform.localPosition.x-fX/2,transform.localPosition.y-fY/2,0);
		posRightBottom = new Vector3(transform.localPosition.x+fX/2,transform.localPosition.y-fY/2,0);
		trail_go.transform.localPosition = posLeftTop;
	}
	void OnEnable(){

		posLeftTop = new Vector3(transform.localPosition.x-fX/2,transform.localPosition.y+fY/2,0);
		posRightTop = new Vector3(transform.localPosition.x+fX/2,transform.localPosition.y+fY/2,0);
		posLeftBottom = new Vector3(transform.localPosition.x-fX/2,transform.localPosition.y-fY/2,0);
		posRightBottom = new Vector3(transform.localPosition.x+fX/2,transform.localPosition.y-fY/2,0);
		trail_go.transform.localPosition = posLeftTop;

	}
	// Update is called once per frame
	void Update () {
		// On the top edge (y at or above 1 in the example) it moves right until x reaches 2.5.
		// Each branch returns, so only one edge moves per frame.
		if (trail_go.transform.localPosition.x < (transform.localPosition.x + fX/2) )
		{ 
			if (trail_go.transform.localPosition.y >= (transform.localPosition.y + fY/2)) 
			{
				trail_go.transform.localPosition = new Vector3(trail_go.transform.localPosition.x+fSpeed*Time.deltaTime , trail_go.transform.localPosition.y ,0);
				return;
			} 
		}
		// On the right edge it moves down until y drops below the bottom. A step can overshoot a
		// corner by fSpeed times deltaTime.
		if (trail_go.transform.localPosition.x >= (transform.localPosition.x + fX/2)) 
		{
			if (trail_go.transform.localPosition.y >= (transform.localPosition.y - fY/2)) 
			{
				trail_go.transform.localPosition = new Vector3(trail_go.transform.localPosition.x , trail_go.transform.localPosition.y - fSpeed*Time.deltaTime,0);
				return;
			} 
		}
		// On the bottom edge it moves left until x passes the left side.
		if (trail_go.transform.localPosition.x >= (transform.localPosition.x - fX/2)) 
		{
			if (trail_go.transform.localPosition.y <= (transform.localPosition.y - fY/2)) 
			{
				trail_go.transform.localPosition = new Vector3(trail_go.transform.localPosition.x-fSpeed*Time.deltaTime , trail_go.transform.localPosition.y ,0);
				return;
			} 
		}
		// On the left edge it moves up until y passes the top, where the top-edge branch takes
		// over again.
		if (trail_go.transform.localPosition.x <= (transform.localPosition.x - fX/2)) 
		{
			if (trail_go.transform.localPosition.y <= (transform.localPosition.y + fY/2)) 
			{
				trail_go.transform.localPosition = new Vector3(trail_go.transform.localPosition.x , trail_go.transform.localPosition.y + fSpeed*Time.deltaTime,0);
				
			} 
		}
	}
}
