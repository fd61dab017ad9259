/*
 * Declares a component whose Start and Update do nothing.
 */
using UnityEngine;

public class RCCWheelCamera : MonoBehaviour {



	void Start () {
	
	}
	
	void Update () {
  


	}


}
