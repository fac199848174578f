/*
 * Empty component; its Start and Update callbacks do nothing.
 */
using UnityEngine;

public class SelectTip : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {

	}
}
