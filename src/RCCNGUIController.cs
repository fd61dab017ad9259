using UnityEngine;

/// <summary>
/// input ramps between 0 and 1 while held or released. With sensitivity 3, a full swing takes about
/// a third of a second.
/// </summary>
public class RCCNGUIController : MonoBehaviour {

    // This script is used for single button controllers.

    // Sensitivity
    public float sensitivity = 3f;

    // This var uses when using NGUI as controller.
    public float input;
    bool pressing = false;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Called with the press state. It only records that state; Update does the ramping.
    /// </summary>
    void OnPress(bool isPressed)
    {
        // If pressing.
        if (isPressed)
            pressing = true;
        else
            pressing = false;

    }
	
	// Update is called once per frame
	void Update () {

        // Acceleration.
        if (pressing)
            input += Time.deltaTime * sensitivity;
        else
            input -= Time.deltaTime * sensitivity;

        // If input is below 0, set it 0.
        if (input < 0)
            input = 0;

        // Set input to 1 if it's more than 1.
        if (input > 1)
            input = 1;
	}
}
