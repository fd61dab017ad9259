/*
 * Turns this object toward the first non-null entry of Target, checked from index 0 to 9. The turn
 * is either eased by damping or done at once.
 */
using UnityEngine;

public class LookAtTargetController : MonoBehaviour {

    public Transform[] Target;
    Transform tarObj;
    public bool smooth = true;
    public float damping = 6.0f;


	void Start () {

    }
	
	void LateUpdate () {


        // Entries are read only up to the first non-null one, so the array must be long enough to
        // reach it; if all are null, tarObj keeps its earlier value.
        if (Target[0] != null)
        {
            tarObj = Target[0];
        }
        else if (Target[1] != null)
        {
            tarObj = Target[1];
        }
        else if (Target[2] != null)
        {
            tarObj = Target[2];
        }
        else if (Target[3] != null)
        {
            tarObj = Target[3];
        }
        else if (Target[4] != null)
        {
            tarObj = Target[4];
        }
        else if (Target[5] != null)
        {
            tarObj = Target[5];
        }
        else if (Target[6] != null)
        {
            tarObj = Target[6];
        }
        else if (Target[7] != null)
        {
            tarObj = Target[7];
        }
        else if (Target[8] != null)
        {
            tarObj = Target[8];
        }
        else if (Target[9] != null)
        {
            tarObj = Target[9];
        }

          if (tarObj != null)
	    {
	        if (smooth)
	         {
	             Quaternion rotation = Quaternion.LookRotation(tarObj.position - transform.position);
	             // The step is a fraction of the remaining angle; at 60 frames per second with
	             // damping 6 it is about 0.1 per frame.
	             transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
	        }
	        else
	        { 
                  transform.LookAt(tarObj); 
            }
	    }


	}
}
