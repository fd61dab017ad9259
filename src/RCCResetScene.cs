/*
 * Reloads the current scene when the R key is released.
 */
using UnityEngine;

public class RCCResetScene : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {

        if (Input.GetKeyUp(KeyCode.R))
            Application.LoadLevel(Application.loadedLevel);

	}
}
