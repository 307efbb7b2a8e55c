/*
 * Spawns path pieces ahead: whenever this marker falls behind the object named "Thrushold" along
 * x, it places a copy of patch beyond the prefab's own position and jumps forward by
 * spawnDistance.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class DemoPathMaker : MonoBehaviour
{

    public GameObject patch;
    public Transform thrushold;
    public float spawnDistance;
    float distance = 4;
    GameObject patchObj;

    void Awake()
    {

    }

    void Start()
    {

        thrushold = GameObject.Find("Thrushold").transform;
        distance = 4;

        transform.position = new Vector3(transform.position.x + spawnDistance, transform.position.y, transform.position.z);
    }

    void FixedUpdate()
    {
        if (transform.position.x < thrushold.position.x)
        {

            Instantiate(patch, new Vector3(patch.transform.position.x + distance, patch.transform.position.y, patch.transform.position.z), Quaternion.identity);
            transform.position = new Vector3(transform.position.x + spawnDistance, transform.position.y, transform.position.z);

            // Offsets grow 4, 8, 12 and so on, one step per spawned piece.
            distance = distance + 4;
        }
    }
}
