/*
 * Turns touch swipes into rotation calls on the current path object and toggles the vehicle's
 * hydraulics. A swipe ending on the right half of the screen calls RotUp or RotDown on the path's
 * test component. The path object changes whenever this object enters a trigger whose root is
 * tagged "path".
 */
using UnityEngine;
using UnityEngine.UI;

public class GetTouchInput : MonoBehaviour {

    public Animator hydrolics;
	public GameObject path;
	public Text onScreenText;
	public float resistence;
	private float speed=300;

	private float inPut;
	bool isUp;
	bool isDown;
	bool isDoubleTab;
	Quaternion rot;
	bool isRotateable;
	// Use this for initialization
	void Start () {
        hydrolics = GameObject.Find("_parent").GetComponent<Animator>();
        isDoubleTab = false;
    }
	
	// Update is called once per frame
	void Update () {
		// Touches are read every rendered frame, so no Began or Ended phase is missed; not while
		// time is stopped.
		if (Time.timeScale > 0) {
			ReadTouches ();
		}
		}
	void ReadTouches () {
	
		foreach (Touch touch in Input.touches) {

			switch (touch.phase) {
			case TouchPhase.Began:
				inPut = 0;
				break;
			case TouchPhase.Moved:
				// Only the last Moved delta is kept, so its sign alone decides the direction at
				// Ended; a tap with no movement leaves 0 and rotates nothing.
				inPut = touch.deltaPosition.y;
				onScreenText.text = Mathf.Abs (inPut).ToString ();
				break;
			case TouchPhase.Ended:
				if (inPut > 0) {

					if (touch.position.x > Screen.width / 2) {
						path.GetComponent<test>().RotUp ();
					}
				} 
					
				 if (inPut < 0) {
					if (touch.position.x > Screen.width / 2) {
						path.GetComponent<test>().RotDown();
					}
				}
				inPut=0;
				break;
			}
		}
	}
	void OnTriggerEnter(Collider trigger){
		// Taking the root lets a trigger on any child select the whole path hierarchy.
		if (trigger.transform.root.gameObject.tag == "path") {
			path = trigger.transform.root.gameObject;
		}
	}

    public void VanHydrolics()
    {

        inPut = 0;
        // Successive calls alternate, with the first raising the van and the next lowering it.
        if (!isDoubleTab==true)
        {
            FindObjectOfType<Hydrolics>().VanUp();
            isDoubleTab = true;
        }
        else if(isDoubleTab == true)
        {
            FindObjectOfType<Hydrolics>().VanDown();
            isDoubleTab = false;
        }

    }
}
