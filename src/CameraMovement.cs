/*
 * Keeps the camera at a fixed height offset below the player car and switches its pitch between
 * two modes. While grounded it tilts down toward 0 degrees. Once controlHub.isGrounded goes false
 * it sets isFalling, which raises the camera 10 units and tilts it up toward 48.5 degrees until
 * ResetBool clears the flag.
 */
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using GameAnalyticsSDK;

public class CameraMovement : MonoBehaviour
{

    public Transform playerCar;
    public float amountToMove;
    public Camera mainCam;
    bool isFalling;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (controlHub.isGrounded)
        {

        }

        if (!isFalling)
        {
            Vector3 v = transform.position;
            v.y = v.y - 5f;
            transform.position = v;

            Vector3 r = transform.eulerAngles;
            // Pitch moves down 120 degrees per second, about 2 degrees per frame at 60 fps, and is
            // held within 0 to 40.
            r.x = Mathf.Clamp(transform.eulerAngles.x - 120 * Time.deltaTime, 0, 40);
            transform.eulerAngles = r;

            float playerYPosition = playerCar.transform.position.y - amountToMove;
            transform.position = new Vector3(transform.position.x, playerYPosition, transform.position.z);
        }
        else if (isFalling)
        {
            Vector3 r = transform.eulerAngles;
            // Falling mode tilts faster, 150 degrees per second, up to 48.5.
            r.x = Mathf.Clamp(transform.eulerAngles.x + 150 * Time.deltaTime, 0, 48.5f);
            transform.eulerAngles = r;
            float playerYPosition = playerCar.transform.position.y - amountToMove;
            transform.position = new Vector3(transform.position.x, playerYPosition + 10, transform.position.z);
        }

        if (!controlHub.isGrounded)
        {
            isFalling = true;
            // Every airborne frame restarts the ResetBool delay, so isFalling clears 3 seconds after
            // the last of them.
            CancelInvoke("ResetBool");
            Invoke("ResetBool", 3);
        }


    }

    public void ResetBool()
    {
        isFalling = false;
    }
}
