using UnityEngine;

/// <summary>
/// Carries no behaviour beyond an empty Start.
/// </summary>
public class SelectTarget : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	

}
