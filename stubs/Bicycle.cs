// Stand-in for the bicycle physics asset: plain, with no bike physics.
using UnityEngine;

public class controlHub : MonoBehaviour
{
    public static bool isGrounded;
}

public class bicycle_code : MonoBehaviour
{
}

public class pedalControls : MonoBehaviour
{
    public void Stunt360() => Debug.Log("bike: stunt 360");
}
