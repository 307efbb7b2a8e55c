/*
 * Runs the tutorial: right-half swipes tilt the current path piece up or down through its test
 * component, and a swipe counter steps the player through three stages. Three up swipes switch the
 * prompt to down swipes. Three down swipes bring the count to 6 and switch to tapping. Taps
 * through VanHydrolics bring it to 10, which saves "demo" as 1 and shows the play button. Entering
 * a trigger whose root is tagged "path" makes that root the piece the swipes act on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class DemoGetTouchInput : MonoBehaviour
{

    public GameObject tutorialImage;
    public Animator hydrolics;
    public Animator demo;
    public GameObject path;
    public Text onScreenText;
    public float resistence;
    float speed = 300f;
    float inPut;
    bool isUp, isDown, isDoubleTab, isRotateable;
    public Text swipeText;
    int swipe;
    bool demoDown;
    bool demoUp;
    bool nowTap = false;
    public GameObject hand1, hand2;

    Quaternion rot;
    public GameObject nowPlayText;
    public GameObject playButton;

    void Awake()
    {

        tutorialImage.SetActive(true);
    }

    public void TutorailOkButton()
    {
        Time.timeScale = 1;
        tutorialImage.SetActive(false);
    }

    void Start()
    {
        nowPlayText.SetActive(false);
        playButton.SetActive(false);
        hand1.SetActive(true);
        hand2.SetActive(false);
        swipeText.text = "Swipe Up";
        swipe = 0;
        demoDown = false;
        nowTap = false;
        demoUp = true;
        demo.SetBool("demo2", false);
        // Replaces any Animator set in the inspector with the one on the object named "_parent".
        hydrolics = GameObject.Find("_parent").GetComponent<Animator>();
        isDoubleTab = false;

    }

    void Update()
    {
        Debug.Log("swipe : " + swipe);
        // Touches are read every rendered frame, so no Began or Ended phase is missed; not while
        // time is stopped.
        if (Time.timeScale > 0)
        {
            ReadTouches();
        }
    }

    void ReadTouches()
    {

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);

            switch (touch.phase)
            {

                case TouchPhase.Began:

                    // Clearing at touch start keeps an earlier touch's movement from deciding this
                    // swipe.
                    inPut = 0;
                    break;


                case TouchPhase.Moved:

                    // Each Moved event overwrites the value, so the direction comes from the last
                    // movement reported before release, not from the total drag.
                    inPut = touch.deltaPosition.y;

                    onScreenText.text = Mathf.Abs(inPut).ToString();
                    break;



                case TouchPhase.Ended:

                    // A release with no movement leaves inPut at 0 and does nothing. Only touches
                    // ending right of the screen's middle count; Screen.width / 2 is integer
                    // division.
                    if (inPut > 0)
                    {
                        if (touch.position.x > (Screen.width / 2))
                        {
                            if (demoUp)
                            {
                                // Up swipes count only in the first stage; the counter goes 1, 2,
                                // 3, and the third one moves on to the down stage.
                                swipe++;
                                if (swipe >= 3)
                                {
                                    demoDown = true;
                                    demoUp = false;
                                    swipeText.text = "Swipe Down";
                                    demo.SetBool("demo2", true);
                                }
                            }
                            path.GetComponent<test>().RotUp();
                        }

                    }
                    if (inPut < 0)
                    {
                        if (touch.position.x > (Screen.width / 2))
                        {
                            if (demoDown)
                            {
                                swipe++;
                                // The counter continues from 3, so three down swipes reach 6.
                                if (swipe >= 6)
                                {

                                    hand1.SetActive(false);
                                    hand2.SetActive(true);
                                    demo.enabled = false;
                                    nowTap = true;
                                    demoDown = false;
                                }
                            }
                            path.GetComponent<test>().RotDown();
                        }


                    }

                    inPut = 0;
                    break;
            }
        }


    }

    void OnTriggerEnter(Collider trigger)
    {
        if (trigger.transform.root.gameObject.tag == "path")
        {
            path = trigger.transform.root.gameObject;
        }
    }

    public void VanHydrolics()
    {
        inPut = 0;

        if (nowTap)
        {
            // Taps continue the same counter, so four taps after the down stage reach 10.
            swipe++;
            if (swipe >= 10)
            {
                PlayerPrefs.SetInt("demo", 1);
                hand2.SetActive(false);
                nowPlayText.SetActive(true);
                playButton.SetActive(true);
            }
        }
        // Each tap alternates between raising and lowering the van, whatever the stage.
        if (!isDoubleTab)
        {
            FindObjectOfType<Hydrolics>().VanUp();
            isDoubleTab = true;
        }
        else if (isDoubleTab)
        {
            FindObjectOfType<Hydrolics>().VanDown();
            isDoubleTab = false;
        }


    }

    public void PlayButtonClicked()
    {
        Debug.Log("hello");
        SceneManager.LoadScene("Game");


    }
}
