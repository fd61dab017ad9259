/*
 * Declares a component whose Start and Update do nothing.
 */
using UnityEngine;

public class RCCCockpitCamera : MonoBehaviour {

	void Start () {
	}
	
	void Update () {

	}
}
