using UnityEngine;

/// <summary>
/// Sits on the level's reverse parking spot. bw is set once the car enters its trigger and wins the
/// level; GameManagerr.Start clears it.
/// </summary>
public class backwin : MonoBehaviour
{
    public static bool bw;

    void OnTriggerEnter(Collider other)
    {
        bw = true;
    }
}
