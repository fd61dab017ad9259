/*
 * Casts a ray forward up to maxRayDistance each frame. While it hits, a hint label shows, and E
 * sends "Action" to the hit object; DontRequireReceiver means objects without that method raise no
 * error.
 */
using UnityEngine;

public class RCCEnterExitCamera : MonoBehaviour {

    bool showGui;
    public float maxRayDistance = 2f;

	void Update () {

        Vector3 fwd = gameObject.transform.TransformDirection(Vector3.forward);


        RaycastHit hit;
        if (Physics.Raycast(transform.position, fwd, out hit, maxRayDistance))
        {
            showGui = true;
            if (Input.GetKeyDown(KeyCode.E))
            {
                hit.collider.gameObject.SendMessage("Action", SendMessageOptions.DontRequireReceiver);

            }


        }
        else
        {
            showGui = false;

        }

   



	}

    void OnGUI(){


        if (showGui)
            GUI.Label(new Rect(Screen.width - Screen.width/1.7f, Screen.height - Screen.height / 1.4f, 800f, 100f), "Press ''E'' key to Use");

}

}
