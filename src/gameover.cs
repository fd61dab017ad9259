using UnityEngine;

/// <summary>
/// Sits on obstacles. gm is set once the car touches one and loses the level; GameManagerr.Start
/// clears it.
/// </summary>
public class gameover : MonoBehaviour
{
    public static bool gm;

    void OnTriggerEnter(Collider other)
    {
        gm = true;
    }
}
