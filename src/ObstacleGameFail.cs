/*
 * Calls GamePlayHandler.GameFail when a collider tagged "cycle" hits this object, logging every
 * collision.
 */
using UnityEngine;


public class ObstacleGameFail : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter (Collision col) {

        Debug.Log("outside++" + col.transform.tag + "Name : "+ col.transform.name);

        if (col.transform.tag == "cycle")
        {
            Debug.Log("Obs Game Fail");
            FindObjectOfType<GamePlayHandler>().GameFail();
        }
	}
}
