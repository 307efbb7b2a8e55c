/*
 * Ends the run 0.1 seconds after the "cycle" object enters this trigger, at most once per scene,
 * since the static guard resets in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class GameEnd : MonoBehaviour
{

    static bool gameFailed;

    // Use this for initialization
    void Start()
    {
        gameFailed = false;
    }

    void OnTriggerEnter(Collider trigger)
    {
        if (trigger.transform.tag == ("cycle"))
        {
            if (!gameFailed)
            {
                Debug.Log("Kill");
                Invoke("CallGameFail", 0.1f);
                gameFailed = true;
            }
        }
    }
    void Update()
    {
        // While ChecKGrounded.setLose holds, it detaches each frame, faces 89 degrees of yaw and
        // moves to z 0.
        if (ChecKGrounded.setLose)
        {
            transform.parent = null;
            transform.rotation = Quaternion.Euler(0, 89, 0);

            transform.position = new Vector3(transform.position.x, transform.position.y, 0);

        }
    }
    void CallGameFail()
    {
        FindObjectOfType<GamePlayHandler>().GameFail();
    }
}
