/*
 * Turns its object to face player every frame.
 */
using UnityEngine;

public class RCCChildFixedCam : MonoBehaviour {

    [HideInInspector]
    public Transform player;


	void Start () {
	
	}
	
	void Update () {
	    transform.LookAt(player);
	}
}
