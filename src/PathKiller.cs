/*
 * Destroys the whole root hierarchy of any path-tagged trigger entering this object.
 */
using UnityEngine;

public class PathKiller : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider trigger){
		if (trigger.transform.tag == "path") {
			Destroy (trigger.transform.root.gameObject);
		}
	}
}
