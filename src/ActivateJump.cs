/*
 * Raises the shared static activeJump flag when anything enters this trigger while this object is
 * tagged "activeJump".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActivateJump : MonoBehaviour
{

    public static bool activeJump;

    void Update()
    {

    }

    void OnTriggerEnter(Collider trigger)
    {
        if (transform.tag == "activeJump")
        {
            activeJump = true;
        }

    }
}
