/*
 * Drives the vehicle's up and down animation and wrecks it on impact. VanUp and VanDown set
 * opposite animator bools and show or hide the jet. Touching any trigger not tagged "path" or
 * "wheels" sets the static CarMovement.isCollide flag, shows smoke, hides the body, and turns the
 * four tires into free physics bodies. Three seconds later GamePlayHandler.GameFail is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Hydrolics : MonoBehaviour {

	public Animator hydo;
	public GameObject body;
	public GameObject tire1;
	public GameObject tire2;
	public GameObject tire3;
	public GameObject tire4;
    public GameObject jet;
	public GameObject smookeParticle;
	public float force;

	void Awake()
	{
		jet.SetActive (false);
		// Time.timeScale is reset to 1 on load; GetTouchInput reads no touches while it is 0.
		Time.timeScale = 1.0f;
	}
	// Use this for initialization
	void Start () {
		hydo = GetComponent<Animator> ();
	}

    public void VanUp()
    {
        jet.SetActive(true);
       hydo.SetBool("vanUp",true);
       hydo.SetBool("vanDown", false);
    }

    public void VanDown()
    {
        jet.SetActive(false);
        hydo.SetBool("vanDown",true);
        hydo.SetBool("vanUp", false);
    }

    void OnTriggerEnter(Collider trigger)
    {
        if (trigger.transform.tag != "path" && trigger.transform.tag != "wheels")
        {
           
            
            CarMovement.isCollide = true;

			    smookeParticle.SetActive(true);

                body.SetActive(false);
                jet.SetActive(false);
                // Detaching first lets each tire move on its own instead of following the hidden
                // body.
                tire1.transform.parent = null;
                tire2.transform.parent = null;
                tire3.transform.parent = null;
                tire4.transform.parent = null;
                // Turning off the trigger and enabling gravity makes each tire a solid falling
                // body, pushed outward with force 300 from the body's position within radius 30.
                tire1.GetComponent<Collider>().isTrigger = false;
                tire1.GetComponent<Rigidbody>().AddExplosionForce(300, body.transform.position, 30);
                tire1.GetComponent<Rigidbody>().useGravity = true;
                tire2.GetComponent<Collider>().isTrigger = false;
                tire2.GetComponent<Rigidbody>().AddExplosionForce(300, body.transform.position, 30);
                tire2.GetComponent<Rigidbody>().useGravity = true;
                tire3.GetComponent<Collider>().isTrigger = false;
                tire3.GetComponent<Rigidbody>().AddExplosionForce(300, body.transform.position, 30);
                tire3.GetComponent<Rigidbody>().useGravity = true;
                tire4.GetComponent<Collider>().isTrigger = false;
                tire4.GetComponent<Rigidbody>().AddExplosionForce(300, body.transform.position, 30);
                tire4.GetComponent<Rigidbody>().useGravity = true;
                // The 3 second delay leaves time for the wreck to play before GameFail is called.
                Invoke("AfterGameFail", 3f);
            
        }
    }

    void AfterGameFail()
    {
       
        FindObjectOfType<GamePlayHandler>().GameFail();
    }
	
}
