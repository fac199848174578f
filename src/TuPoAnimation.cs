using UnityEngine;

/// <summary>
/// Has no behaviour. Adding it only attaches an empty component.
/// </summary>
public class TuPoAnimation : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
}
