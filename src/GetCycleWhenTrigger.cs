/*
 * When the "cycle" enters an object tagged "obsorver", it keeps that Rigidbody and hides itself;
 * IsKinamaticFalse later turns off kinematic mode on it.
 */
using UnityEngine;

public class GetCycleWhenTrigger : MonoBehaviour
{

    Rigidbody cycleRB;

    void OnTriggerEnter(Collider trigger)
    {
        if (trigger.transform.tag == ("cycle") && gameObject.transform.tag == ("obsorver"))
        {
            cycleRB = trigger.GetComponent<Rigidbody>();
            gameObject.SetActive(false);
        }
    }

    void IsKinamaticFalse()
    {
        if (cycleRB)
        {
            cycleRB.isKinematic = false;
        }

    }
}
